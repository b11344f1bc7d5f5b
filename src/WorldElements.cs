/*
 * Shows one world's lock state on the world menu from the total star count, and forwards clicks on
 * unlocked worlds back to WorldMenu.
 */
using UnityEngine;


public class WorldElements : MonoBehaviour
{
	public GameObject LockedObject;
	public int starsToUnlock;
	public int worldNumber;
	public UILabel requiredStarsLabel;
	
	private WorldMenu worldMenu;

	// Use this for initialization

	void Start ()
	{
	}
	public void SetValues(int _totalStars,WorldMenu _worldMenu,string _worldName)
	{
		worldMenu = _worldMenu;
		// Reaching the threshold writes the unlock flag for the world's first level. Otherwise the
		// label shows the missing stars, for example 18 when 30 are needed and 12 are held.
		if(_totalStars >= starsToUnlock) 
		{
			PlayerPrefs.SetInt(_worldName + "_1" + "_unlock",1);
			LockedObject.SetActive(false);
		}
		else 
		{
			LockedObject.SetActive(true);
			requiredStarsLabel.text = (starsToUnlock - _totalStars).ToString();
		}
	}

	public void OnClick()
	{
		if(LockedObject.activeSelf == false) {
			// worldNumber is 1-based, while WorldMenu indexes its arrays from 0.
			worldMenu.WorldSelected(worldNumber - 1);
		}
	}
}

/*
 * Shows or hides the assigned menu root object on request.
 */
using UnityEngine;

public class SaveScene : MonoBehaviour
{					
	public GameObject MenuUI;
	void Start ()
	{
	}

	public void setMenuRoot(bool isActive)
	{
		MenuUI.SetActive(isActive);
	}
}

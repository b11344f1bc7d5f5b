/*
 * Sets a 60 fps target at startup and loads the "Menu" scene when NextLevel is called.
 */
using UnityEngine;

public class SplashManager : MonoBehaviour {

	public Transform kObject;
	public Transform pObject;

	public Texture2D kRed;
	public Texture2D kGray;
	public Texture2D first;
	public Texture2D second;
	public Texture2D third;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
	}
	
	public void NextLevel()
	{
		// Invoke finds LoadMenu by its string name, so renaming that method silently breaks this
		// call.
		Invoke("LoadMenu", 0f);
    }
	void LoadMenu()
    {
        Application.LoadLevel("Menu");
    }
}

/*
 * Holds the first started instance statically so the static calls can play, pause or stop its
 * audio; playing needs the Music pref at 1, its default.
 */
using UnityEngine;

public class BackgroundSound : MonoBehaviour 
{
	public static BackgroundSound instance;
	void Start ()
	{
		if (instance == null) 
		{
			instance = this;
		} 
		PlayMusic();
	
	}
	
    public static void PlayMusic()
    {
        if (PlayerPrefs.GetInt("Music", 1) == 1)
        {

            instance.audio.Play();
        }
    }

    public static void PauseMusic()
    {
        instance.audio.Pause();
    }

    public static void StopMusic()
    {
        instance.audio.Stop();
    }
}

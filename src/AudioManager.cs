/*
 * Plays music and one-shot sound effects through one shared AudioSource. Static methods reach it
 * through the first AudioManager whose Awake ran. Starting music depends on the "Music" preference
 * and effects depend on "Sound"; both default to on (1).
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class AudioManager : MonoBehaviour {
	static AudioManager instance;
	
	void Awake () {
		if (!instance)
			instance = this;
		instance.audio.playOnAwake = false;
	}
	
	public static void SetClip (AudioClip clip) {
		// If no instance has registered yet, the scene's AudioManager is found and its Awake is
		// run directly so the call can continue.
		if (!instance)
			FindObjectOfType<AudioManager>().Awake();
		
		// When the same clip is already playing, it is left alone so the track does not restart.
		if (instance.audio.isPlaying && instance.audio.clip && instance.audio.clip == clip) {
			return;
		}
		
		instance.audio.clip = clip;
		if(PlayerPrefs.GetInt("Music" , 1) == 1) {
			instance.audio.Play();
		}
	}
	
	public static void PlayMusic(){
		if(PlayerPrefs.GetInt("Music" , 1) == 1) {
			instance.audio.Play();
		}
	}
	
	public static void PlaySingleSound(AudioClip c){
		if(!c) {
			return;
		}
		
		if(PlayerPrefs.GetInt("Sound" , 1) == 1) {
			instance.audio.PlayOneShot (c);
		}
	}
	
	public static void StopMusic(){
		instance.audio.Stop();
	}
	
	public static void PauseMusic(){
		instance.audio.Pause ();
	}
	
	public static void SetVolume (float volume) {
		volume = Mathf.Clamp01 (volume);
		instance.audio.volume = volume;
	}
}

/*
 * Pause menu. ActiaveObject clears GameManager_Zen.isGamePlaying, sets timeScale to 0, pauses the
 * music and syncs the sound, music and control buttons to PlayerPrefs. Because time is frozen,
 * waits use CoroutineUtilities.WaitForRealTime: the box animation starts 0.2 seconds after
 * opening. Closing waits 1 second before restoring play, time scale and music. The toggles flip
 * "Sound", "Music" and "Control_Zen" between 0 and 1 and refresh their buttons.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu_Zen : MonoBehaviour {

	public UIButton soundButton;
	public UIButton musicButton;
	public UIButton swipeButton;
	
	public Texture2D RightUpButton;
	public Texture2D LeftUpButton;
	
	
	public UILabel keysLabel;
	public UILabel swipeLabel;
	public PlayAnimation animationPlay;
	//HeaderAnimationObject
	public PlayAnimation animationPlayForHeader;
	
	// Use this for initialization
	void Start () {
	
	}

	public void ActiaveObject() {
		// Only a running game can be paused, so calling again while paused does nothing.
		if(!GameManager_Zen.isGamePlaying) {
			return ;
		}
		GameManager_Zen.isGamePlaying = false;
		Time.timeScale = 0;
		gameObject.SetActive(true);
		if(animationPlay != null) {
			// Only the header animates immediately; the box follows 0.2 seconds later in
			// BoxAnimationPlay.
			animationPlayForHeader.AnimationPlay(0);
		}
		BackgroundSound.PauseMusic();
		SetMusicButton();
		SetSoundButton();
		SetControlButton();
		StartCoroutine("BoxAnimationPlay");
	}
	
	
	public IEnumerator BoxAnimationPlay() {
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.2f));
		if(animationPlay != null) {
			animationPlay.AnimationPlay(0);
		}
	}
	
	
	public void DeactivateObject() {
		if(animationPlay != null) {
			animationPlay.AnimationPlay(1);
			animationPlayForHeader.AnimationPlay(1);
		}
		StartCoroutine("DisableObject");
	}
	
	public IEnumerator DisableObject() {
		// A real-time wait is needed because scaled-time waits do not advance while timeScale is
		// 0.
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1));
		GameManager_Zen.isGamePlaying = true;
		Time.timeScale = 1;
		gameObject.SetActive(false);
		BackgroundSound.PlayMusic();	
	}
	
	public void ResumeButton() {
		DeactivateObject();
	}
	
	public void RestartButton() {
		// Time scale is restored before reloading so the reloaded level does not start frozen.
		Time.timeScale = 1;
		DeactivateObject();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void SoundButton() {
		if(PlayerPrefs.GetInt("Sound" , 1) == 1) {
			PlayerPrefs.SetInt("Sound" , 0);
		}
		else {
			PlayerPrefs.SetInt("Sound" , 1);
		}
		SetSoundButton();
	}
	
	private void SetSoundButton() {
		if(PlayerPrefs.GetInt("Sound" , 1) == 1) {
			// The button's first child is shown only while the setting is 0.
			soundButton.transform.GetChild(0).gameObject.SetActive(false);
		}
		else {
			soundButton.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	public void MusicButton() {
		if(PlayerPrefs.GetInt("Music" , 1) == 1) {
			PlayerPrefs.SetInt("Music" , 0);
			
		}
		else {
			PlayerPrefs.SetInt("Music" , 1);	
		}
		SetMusicButton();
	}
	
	private void SetMusicButton() {
		if(PlayerPrefs.GetInt("Music" , 1) == 1) {
			musicButton.transform.GetChild(0).gameObject.SetActive(false);
		}
		else {
			musicButton.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	
	
	
	public void ChanageControlButton() {
		if(PlayerPrefs.GetInt("Control_Zen" , 0) == 0) {
			PlayerPrefs.SetInt("Control_Zen" , 1);
			
		}
		else {
			PlayerPrefs.SetInt("Control_Zen" , 0);
		}
		SetControlButton();
	}
	
	private void SetControlButton() {
		// Mode 1 shows RightUpButton and raises keysLabel to y 10. Mode 0 shows LeftUpButton and
		// raises swipeLabel instead.
		if(PlayerPrefs.GetInt("Control_Zen" , 1) == 1) {
			swipeButton.GetComponent<UITexture>().mainTexture = RightUpButton; 
			keysLabel.transform.localPosition = new Vector3(keysLabel.transform.localPosition.x,10,0);
			swipeLabel.transform.localPosition = new Vector3(swipeLabel.transform.localPosition.x,0f,0);
		}
		else {
			swipeButton.GetComponent<UITexture>().mainTexture = LeftUpButton;
			keysLabel.transform.localPosition = new Vector3(keysLabel.transform.localPosition.x,0,0);
			swipeLabel.transform.localPosition = new Vector3(swipeLabel.transform.localPosition.x,10,0);
		}      
	}
	
	public void MainMenuButton() {
		DeactivateObject();
		// Time scale is restored before loading the menu scene.
		Time.timeScale =1;
		Application.LoadLevel("Menu");
	}
	
	public void BackButton() {
		DeactivateObject();
	}
	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			BackButton();
		}
	}
}

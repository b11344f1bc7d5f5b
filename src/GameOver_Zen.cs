/*
 * Zen-mode game-over panel. ActivateObject shows the stored score, best score and coins, sends the
 * score to the leaderboard and stops the music. It then plays the game-over sound if sound is on,
 * reports the 1000-coin achievement and captures a screenshot. DeactivateObject plays the closing
 * animation and hides the panel a second later. The buttons reload the level, load "Menu", show
 * the leaderboard or share text, and Escape goes to the menu.
 */
using UnityEngine;
using System.Collections;

public class GameOver_Zen : MonoBehaviour {

	public UILabel scoreText;
	public UILabel coinText;
	public UILabel bestScoreText;
	public AudioClip gameOverSound;
	public PlayAnimation animationPlay;
	//HeaderAnimationObject
	public PlayAnimation animationPlayForHeader;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void ActivateObject() {
		gameObject.SetActive(true);
		// The header animation plays only when animationPlay is set.
		if(animationPlay != null) {
			animationPlay.AnimationPlay(0);
			animationPlayForHeader.AnimationPlay(0);
		}
		scoreText.text = PlayerPrefs.GetInt("Score_Zen" , 0).ToString();
		bestScoreText.text = PlayerPrefs.GetInt("BestScore_Zen" ).ToString();
		coinText.text = PlayerPrefs.GetInt("Coins" , 0).ToString();
		Leaderboard.SendScoreLeaderboard(PlayerPrefs.GetInt("Score_Zen" , 0) , "arcade_highscore");
		BackgroundSound.StopMusic();
		if(PlayerPrefs.GetInt("Sound" , 1) == 1 && gameOverSound) {
			audio.PlayOneShot(gameOverSound);
		}
		// The screenshot is taken 0.1 seconds after the panel is shown and filled in.
		Invoke("CaptureScreenshot",0.1f);
		if(PlayerPrefs.GetInt("Coins" , 1) >= 1000 ) {
			Leaderboard.ReportAchievement("collect_1000_coins");
		}

	}
	
	private void CaptureScreenshot() {
		Application.CaptureScreenshot("screenshot.png");
		Debug.Log(Application.persistentDataPath);
	}
	
	public void DeactivateObject() {
		if(animationPlay != null) {
			animationPlay.AnimationPlay(1);
			animationPlayForHeader.AnimationPlay(1);
		}
		StartCoroutine("DeactivateObjectAt");
	}
	
	public IEnumerator DeactivateObjectAt() {
		// The one-second wait lets the closing animation play before the object is disabled.
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
		
	}
	
	public void RestartButton() {
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void MenuButton() {
		Application.LoadLevel("Menu");
	}
	
	public void GameCenterButton() {
		Leaderboard.ShowLeaderboard();
	}

	public void ShareButton() {
		Custom_Sharing.Share("I’m enjoying Marve! Come check it out!");
	}
	
	public void BackButton() {
		MenuButton();
	}
	
	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			BackButton();
		}
	}
}

/*
 * In-game HUD: updates the score and coin labels and opens the pause menu. Start shows the tap
 * intro when "Control_Zen" is 0, or the swipe intro for any other value including the default 1,
 * until HowToPlayDisable hides both.
 */
using UnityEngine;

public class GameUI_Zen : MonoBehaviour {
	
	public UILabel scoreText;
	public UILabel coinText;

	public PauseMenu_Zen _pauseMenu;
	public GameObject swipeInto , tapIntro;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("Control_Zen" , 1) == 0) {
			tapIntro.SetActive(true);
		}
		else {
			swipeInto.SetActive(true);
		}
		
	}
	
	public void PauseButton() {
		_pauseMenu.ActiaveObject();
	}
	
	public void UpdateScoreText(int score) {
		scoreText.text = score.ToString();
	}
	
	public void UpdateCoinText(int coin) {
		coinText.text = coin.ToString();
	}
	
	public void HowToPlayDisable() {
		swipeInto.SetActive(false);
		tapIntro.SetActive(false);
	}
}

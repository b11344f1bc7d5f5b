/*
 * Batches coin rewards and, half a second after the first, adds them to the saved "Coins" total
 * and plays a popup showing the gain. Callers use ActivateObject, which schedules
 * RealActivateObject; that method shows the object, updates the saved total and the on-screen
 * counters, replays the tweens and may report an achievement.
 */
using UnityEngine;

public class CoinsEarned : MonoBehaviour {

	public TweenPosition _tweenPosition;
	public TweenAlpha _tweenAlpha;
	
	public AudioClip coinsEarnSound;
	
	public UILabel storeScreenText;
	public UILabel characterScreenText;
	
	private int amount;
	public UILabel coinText;
	
	public static CoinsEarned instance;
	
	void Awake() {
		// Only the first instance becomes the static reference; every instance still hides itself.
		if(!instance) {
			instance = this;
		}
		DeactivateObject();
	}
	
	public void ActivateObject(int _amount) {
		// A second call within 0.5 s adds to the pending amount, credited and shown once.
		amount += _amount;
		if(!IsInvoking("RealActivateObject"))
			Invoke("RealActivateObject", 0.5f);
	}
	
	#region display
	
	public void RealActivateObject() {
		gameObject.SetActive(true);
		if(PlayerPrefs.GetInt("Sound", 1) == 1) {
			audio.PlayOneShot(coinsEarnSound);	
		}
		// With no saved total, 10000 is assumed: a pending 50 stores 10050.
		PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) + amount);
		coinText.text = "+" + amount.ToString();
		// Resetting lets the next batch start from zero.
		amount = 0;
		if(Application.loadedLevelName == "Menu") {
			storeScreenText.text = characterScreenText.text = PlayerPrefs.GetInt("Coins", 10000).ToString();
		} else {
			GameObject.Find("CoinsNumber").GetComponent<UILabel>().text = PlayerPrefs.GetInt("Coins", 10000).ToString();
		}
		// Rewinding both factors to 0 replays the fade and slide from their start on each reward.
		_tweenAlpha.tweenFactor = 0;
		_tweenAlpha.enabled = true;
		_tweenPosition.tweenFactor = 0;
		_tweenPosition.enabled = true;
		
		// This reads the total just saved above.
		if(PlayerPrefs.GetInt("Coins", 1) >= 1000) {
			Leaderboard.ReportAchievement("collect_1000_coins");	
		}
	}
	
	public void DeactivateObject() {
		gameObject.SetActive(false);
	}
	
	#endregion
	
	void OnDestroy () {
		instance = null;
	}
}

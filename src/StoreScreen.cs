using UnityEngine;

/// <summary>
/// Store screen; opens on the power upgrades, and BuyButton swaps them for the coin packs.
/// </summary>
public class StoreScreen : MonoBehaviour {
	public TweenPosition[] allTweenPositions;
	public MainMenu _mainMenu;
	public GameObject powerUpgradeObject;
	public GameObject coinPacksObject;
	public UILabel coinsLabel;

	public void ActiaveObject(){
		// Must match the name MainMenu.EnableDesireScreen reopens after a level.
		MainMenu.ScreenName="StoreMenu";
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].tweenFactor=0.0f;
			allTweenPositions[i].enabled=true;
		}
		UpdateCoinLabel();
		coinPacksObject.SetActive(false);
		// PowerUpgrade refreshes its bars in OnEnable once the screen is active.
		powerUpgradeObject.SetActive(true);
		gameObject.SetActive(true);
	}
	public void DeactivateObject(){
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].transform.localPosition=allTweenPositions[i].from;
		}
		gameObject.SetActive(false);
	}
	public void BuyButton(){
		// The coin pack buttons call InAppPurchase.instance.BuyProducts themselves.
		powerUpgradeObject.SetActive(false);
		coinPacksObject.SetActive(true);
	}
	public void UpdateCoinLabel(){
		coinsLabel.text=PlayerPrefs.GetInt("Coins",10000).ToString();
	}
	public void BackButton(){
		DeactivateObject();
		_mainMenu.ActiaveObject();
	}
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			BackButton();
		}
	}
}

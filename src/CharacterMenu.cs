/*
 * Character-selection screen. It lays out characterParent's children in a row 500 units apart and
 * slides a camera tween between them with the arrow buttons or a horizontal swipe. It shows each
 * character's name, the coin balance and a buy/select label. Buying takes CharacterAmount from
 * "Coins" (default 10000), marks "Player_<index>" owned, stores "SelectedChar" and reports unlock
 * achievements. BuyNowButton acts on the label text, so ChangeCharacterInformation must run after
 * every index or ownership change.
 */
using UnityEngine;

public class CharacterMenu : MonoBehaviour {


	public TweenPosition[] allTweenPositions;
	public Transform[] characters ;
	public Transform characterParent;
	public TweenPosition _cameraTween;
	/// <summary>
	/// Index into characters; CharacterAmount needs at least as many entries as there are
	/// characters.
	/// </summary>
	int currentCharacterNumber = 0;
	public UIButton leftButton , rightButton;
	
	public int[] CharacterAmount;
	
	public UILabel requiredCoinsLabel;
	public UILabel buyNowLabel;
	public UILabel CharacterNameLabel;
	
	public MainMenu _mainMenu;
	
	/// <summary>
	/// Set when a camera slide starts and cleared by TweenOver; only the swipe path in Update
	/// checks it.
	/// </summary>
	private bool isSwipeActive = false;
	
	public AudioClip characterSwipeSound;
	// Use this for initialization
	void Start () {
		// Rebuilds the array from the children; for example the third child (i = 2) is placed at x
		// 1000.
		characters = new Transform[characterParent.childCount];
		for(int i = 0; i < characterParent.childCount; i++) {
			characters[i] = characterParent.GetChild(i).transform;
			characters[i].transform.localPosition = new Vector3(i * 500 ,-140.6f,-230);
			characters[i].gameObject.SetActive(true);
		}
	}
	public void ActiaveObject() {
		// Re-running Start resets every character's position each time the menu opens.
		Start();
		MainMenu.ScreenName = "CharacterMenu";
		for(int i = 0; i < allTweenPositions.Length ; i++ ) {
			allTweenPositions[i].tweenFactor = 0;
			allTweenPositions[i].enabled = true;
		}
		ChangeCharacterInformation();
		DisableEnableLeftRightButtons();
		gameObject.SetActive(true);
	}
	
	public void DeactivateObject() {
		for(int i = 0; i < allTweenPositions.Length ; i++ ) {
			// Snaps each tweened object back to its start so the next ActiaveObject replays the
			// entry tweens from the beginning.
			allTweenPositions[i].transform.localPosition = allTweenPositions[i].from;
		}
		gameObject.SetActive(false);
	}
	
	public void BuyNowButton() {
		// The action follows the label written by ChangeCharacterInformation. "Select" stores the
		// selection, "Selected" does nothing, and the "Unlock : N" text attempts a purchase.
		if(buyNowLabel.text == "Select") {
			PlayerPrefs.SetInt("SelectedChar" , currentCharacterNumber);
		}
		else if(buyNowLabel.text == "Selected") {
			
		}
		else {
			// With 10000 coins and a price of 2500, 7500 coins are stored and the character is
			// owned and selected.
			if(PlayerPrefs.GetInt("Coins" , 10000) >= CharacterAmount[currentCharacterNumber]) {
				PlayerPrefs.SetInt("Coins" , PlayerPrefs.GetInt("Coins" , 10000) - CharacterAmount[currentCharacterNumber])	;
				PlayerPrefs.SetInt("SelectedChar" , currentCharacterNumber);
				PlayerPrefs.SetInt("Player_"+currentCharacterNumber , 1);
				CheckForAchievement();
			}
			else {
				PopUp.instance.ActivateObject("Sorry you don’t have enough coins. Would you like to purchase more?" , 0);
			}
		}	
		ChangeCharacterInformation();
	}
	
	private void CheckForAchievement() {
		int count = 0;
		for(int i = 0 ; i < CharacterAmount.Length ; i++) {
			if(PlayerPrefs.GetInt("Player_"+i , 0) == 1) {
				count++;
			}
		}
		// Counts every owned index in CharacterAmount. More than one owned reports the
		// any-character achievement, and owning all of them reports the all-characters one.
		if(count > 1 ){
			Leaderboard.ReportAchievement("unlock_any_character");
		}
		if(count >= CharacterAmount.Length) {
			Leaderboard.ReportAchievement("unlock_all_characters");
		}
	}
	
	
	public void LeftButton() {
		if(currentCharacterNumber <= 0) {
			return ;
		}
		isSwipeActive = true;
		currentCharacterNumber --;
		// The camera slides from where it is now to the character's x, at a fixed y and z, over
		// 0.3 seconds.
		AssignCameraTween(_cameraTween.transform.localPosition , new Vector3(characters[currentCharacterNumber].localPosition.x,-3.6f , -1000) , 0.3f);
		
		DisableEnableLeftRightButtons();
		
		ChangeCharacterInformation();
		AudioManager.PlaySingleSound(characterSwipeSound);
		
	}
	
	public void RightButton() {
		if(currentCharacterNumber >= characters.Length - 1) {
			return ;
		}
		isSwipeActive  = true;
		currentCharacterNumber++;
		AssignCameraTween(_cameraTween.transform.localPosition , new Vector3(characters[currentCharacterNumber].localPosition.x,-3.6f , -1000) , 0.3f);
		
		DisableEnableLeftRightButtons();
		
		ChangeCharacterInformation();
		AudioManager.PlaySingleSound(characterSwipeSound);
	}
	
	private void ChangeCharacterInformation() {
		CharacterNameLabel.text = characters[currentCharacterNumber].name;
		requiredCoinsLabel.text = PlayerPrefs.GetInt("Coins" , 10000 ).ToString();
		// Unowned characters show their price; owned ones show "Selected" only when they match the
		// stored selection (default 0).
		if(PlayerPrefs.GetInt("Player_"+currentCharacterNumber , 0) == 0 ) {
			buyNowLabel.text = "Unlock : "+ CharacterAmount[currentCharacterNumber].ToString();
		}
		else {
			if(PlayerPrefs.GetInt("SelectedChar" , 0) == currentCharacterNumber) {
				buyNowLabel.text = "Selected";
			}
			else {
				buyNowLabel.text = "Select";
			}
		}
	}
	
	private void DisableEnableLeftRightButtons() {
		// The arrow buttons are hidden at the first and last character so the index stays in
		// range.
		rightButton.gameObject.SetActive(currentCharacterNumber < characters.Length - 1);
		leftButton.gameObject.SetActive(currentCharacterNumber > 0); 
	}
	
	private void AssignCameraTween(Vector3 _from, Vector3 _to , float _duration) {
		_cameraTween.from = _from;
		_cameraTween.to = _to;
		_cameraTween.duration = _duration;
		_cameraTween.tweenFactor = 0;
		_cameraTween.enabled = true;
	}
	
	public void TweenOver() {
		isSwipeActive = false;	
	}
	
	
	public void BackButton() {
		DeactivateObject();
		_mainMenu.ActiaveObject();
	}
	void Update() {
		if(Input.touchCount > 0) {
			// A touch moving more than 30 units right in one frame goes to the previous character,
			// and more than 30 left goes to the next; this is ignored while a slide is running.
			if(Input.GetTouch(0).deltaPosition.x > 30 && !isSwipeActive) {
				LeftButton();
			}
			else if(Input.GetTouch(0).deltaPosition.x < -30 && !isSwipeActive) {
				RightButton();
			}
		}
		if(Input.GetKeyUp(KeyCode.Escape)) {
			BackButton();
		}
	}
}

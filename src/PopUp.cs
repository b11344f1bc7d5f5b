/*
 * One shared dialog, reached by menus and game scenes through PopUp.instance. ActivateObject
 * stores a case number and text, then lays out the panel for that case. Case 0 offers the store
 * with an optional reward-video button, 1 asks for a rating, 2 offers a reward video or
 * continuing, and 3 offers the arcade unlock purchase. YesButton acts on the stored case, and
 * closing a case 2 dialog by any route runs the current scene's game-over.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {
	public static PopUp instance;
	public UILabel mainText;
	private int casePopUp;
	public UITexture bg;
	public MainMenu _mainMenu;
	public UIButton YesButtonObject;
	public UIButton NoButtonObject;
	public GameObject earnVideoObject;
	public UIButton ContinueButton;
	private bool isContinueButton;
	void Awake () {
		// The first PopUp to wake becomes the shared instance; OnDestroy clears the field so a
		// PopUp in a later scene can take it.
		if(!instance)
			instance=this;
		DeactivateObject();
	}
	public void ActivateObject(string _text,int _case) {
		// A request that arrives while the dialog is showing is dropped, not queued.
		if(gameObject.activeSelf)
			return; 
		isContinueButton=false;
		gameObject.SetActive(true);
		casePopUp= _case;
		mainText.text=_text;
		SetPopUpAccrodingToCase();
	}

	private void SetPopUpAccrodingToCase () {
		mainText.gameObject.SetActive(true);
		YesButtonObject.gameObject.SetActive(true);
		NoButtonObject.gameObject.SetActive(true);
		earnVideoObject.gameObject.SetActive(true);
		ContinueButton.gameObject.SetActive(true);
		// Every part is switched on first, so each case only has to hide the parts it does not
		// use.
		switch (casePopUp) {
		case 0:
			bool isVideo=false;
			if(AdManager.instance.isVideoAdAvailable()){
				if(mainText.text==string.Empty){
					isVideo=true;
				}else if(PlayerPrefs.GetInt("AdCount",0)%3==0){
					isVideo=true;
				}
			}
			
			
			if(isVideo){
				bg.height=410;
				mainText.transform.localPosition=new Vector3(0,135,0);
				YesButtonObject.transform.localPosition=new Vector3(0,40f,0);
				NoButtonObject.transform.localPosition=new Vector3(0,-40,0);
				earnVideoObject.transform.localPosition=new Vector3(0,-135,0);
				
				ContinueButton.gameObject.SetActive(false);
				PlayerPrefs.SetInt("AdCount",PlayerPrefs.GetInt("AdCount",0)+1);
			}else{
				bg.height=296;
				mainText.transform.localPosition=new Vector3(0,73,0);
				YesButtonObject.transform.localPosition=new Vector3(0,-11.76f,0);
				NoButtonObject.transform.localPosition=new Vector3(0,-85,0);
				earnVideoObject.SetActive(false);
				ContinueButton.gameObject.SetActive(false);
				PlayerPrefs.SetInt("AdCount",PlayerPrefs.GetInt("AdCount",0)+1);
			}
			
			
			break;
		case 1:
			bg.height=296;
			mainText.transform.localPosition=new Vector3(0,73,0);
			YesButtonObject.transform.localPosition=new Vector3(0,-11.76f,0);
			NoButtonObject.transform.localPosition=new Vector3(0,-85,0);
			earnVideoObject.SetActive(false);
			ContinueButton.gameObject.SetActive(false);
			break;
		case 2:
			isContinueButton=true;
			bg.height=296;
			mainText.gameObject.SetActive(false);
			YesButtonObject.gameObject.SetActive(false);
			NoButtonObject.gameObject.SetActive(false);
			earnVideoObject.transform.localPosition=new Vector3(0,65,0);
			ContinueButton.transform.localPosition=new Vector3(0,-55,0);
			ContinueButton.transform.GetChild(0).GetComponent<UILabel>().text="Continue";
			break;
		case 3:
			bg.height=296;
			mainText.transform.localPosition=new Vector3(0,73,0);
			YesButtonObject.transform.localPosition=new Vector3(0,-11.76f,0);
			NoButtonObject.transform.localPosition=new Vector3(0,-85,0);
			earnVideoObject.SetActive(false);
			ContinueButton.gameObject.SetActive(false);
			break;
		}
	}
	public void YesButton () {
		DeactivateObject();
		switch(casePopUp){
		case 0:
			if(Application.loadedLevelName=="Menu"){
				// ScreenName survives scene loads, so setting it to StoreMenu makes MainMenu.Start
				// route to the store, either right away or after the Menu scene loads. timeScale
				// is reset because it is also kept across loads.
				MainMenu.ScreenName="StoreMenu";
				_mainMenu.Start();
				_mainMenu._storeScreen.BuyButton();
			}else{
				MainMenu.ScreenName="StoreMenu";
				Time.timeScale=1;
				Application.LoadLevel("Menu");
			}
			break;
		case 1:
			PlayerPrefs.SetInt("RateGiven",1);
			Application.OpenURL("market://details?id=com.galriro.mud");
			break;
		case 3:
			InAppPurchase.instance.BuyProducts("unlock_arcade_mode");
			break;
		}
	}
	void OnDestroy(){
		instance=null;
	}
	public void DeactivateObject () { 
		// The flag is cleared before calling CountinueButton, so that method's own
		// DeactivateObject call only hides the panel instead of calling back again.
		if(isContinueButton){
			isContinueButton=false;
			CountinueButton();
		}
		gameObject.SetActive(false);
	}
	public void CountinueButton () { 
		isContinueButton=false;
		DeactivateObject();
		if(Application.loadedLevelName=="ZenMode"){
			GameManager_Zen _gameManager= GameObject.Find("GameManager").GetComponent<GameManager_Zen>();
			_gameManager.ShowGameOver();
		}else{  
			Game_Manager _gameManager= GameObject.Find("GameManager").GetComponent<Game_Manager>();
			_gameManager.ShowGameOverPopUp();
		}
	}
	
	
	public void ShowAdButton(){
		DeactivateObject();
		AdManager.instance.ShowRewardVideoAd();
	}
	public void BackButton () {
		DeactivateObject();
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			BackButton();
		}
	}
}

/*
 * Main menu screen and scene router. Start writes default PlayerPrefs on the first run and applies
 * the music setting. It then either restores the screen named by the static ScreenName or shows
 * this menu. Showing the menu tallies stars to unlock arcade mode and may ask for a rating. The
 * buttons hide this menu and pass control to the other menu objects, whose Back buttons call
 * ActiaveObject to return here.
 */
using UnityEngine;
public class MainMenu : MonoBehaviour {
	public TweenPosition[] allTweenPositions;
	public OptionMenu _optionMenu;
	public CharacterMenu _characterMenu;
	public StoreScreen _storeScreen;
	public WorldMenu _worldMenu;
	public ModeMenu _modeMenu;
	public GameObject LockObject;
	public AudioClip MainMenuMusic;
	public GameObject PluginPrefab;
	static public string ScreenName;
	// Use this for initialization
	void Awake () {
		
	}
	public void Start () {
		Application.targetFrameRate=60;
		// SetEverything records that defaults were written, so this block runs once per install;
		// it needs _worldMenu.worldNames to hold at least eight names.
		if(PlayerPrefs.GetInt("SetEverything",0)==0){
			PlayerPrefs.SetInt("Coins",100);
			PlayerPrefs.SetInt("Control",1); 
			PlayerPrefs.SetInt("Control_Zen",0);
			
			///Upgradables
			
			PlayerPrefs.SetInt("ShieldPower",0);
			PlayerPrefs.SetInt("FrostBlastPower",0);
			PlayerPrefs.SetInt("SeedsPower",0);
			PlayerPrefs.SetInt("TeleportPower",0);
			PlayerPrefs.SetInt("WatchPower",0);
			PlayerPrefs.SetInt("RocketPower",0);
			///Upgradables
			
			PlayerPrefs.SetInt("Player_0",1);
			PlayerPrefs.SetInt("Space_1_unlock",1);
			PlayerPrefs.SetInt("Space_Demo_unlock",1);
			for(int i=0;i<8;i++){
				PlayerPrefs.SetString("WorldName_"+i,_worldMenu.worldNames[i]);
			}
			PlayerPrefs.SetInt("SetEverything",1);
		}
		if(PlayerPrefs.GetInt("Music",1)==0){
			AudioManager.StopMusic();
		}
		AudioManager.SetClip(MainMenuMusic);
		
		if(EnableDesireScreen()){
			ActiaveObject();
		}
		PowerUpManager.enemyPowerSpeed=1.0f;
	}
	public void ActiaveObject(){
		ScreenName="MainMenu";
		AudioManager.SetClip(MainMenuMusic);
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].tweenFactor=0.0f;
			allTweenPositions[i].enabled=true;
		}
		int starsCount=0;
		// Sums stars over eight worlds with five levels each, read from keys such as
		// "<world>_3_starts"; a total of 90 or more sets the arcade flag.
		for(int worldIndex=0;worldIndex<8;worldIndex++){
			for(int i=1;i<6;i++){
				starsCount+=PlayerPrefs.GetInt(_worldMenu.worldNames[worldIndex]+"_"+i.ToString()+"_starts",0);
			}
		}
		if(starsCount>=90){
			PlayerPrefs.SetInt("ArcadeModeOpen",1);
		}
		if(PlayerPrefs.GetInt("ArcadeModeOpen",0)==1){
			LockObject.SetActive(false);
			Leaderboard.ReportAchievement("unlock_arcademode"); 
		}
		// The counter grows on every showing, so while no rating has been given the prompt appears
		// on the 20th, 40th and later showings.
		PlayerPrefs.SetInt("RateCount",PlayerPrefs.GetInt("RateCount",0)+1);
		if(PlayerPrefs.GetInt("RateCount",0)%20==0 && PlayerPrefs.GetInt("RateGiven",0)==0){
			PopUp.instance.ActivateObject("Enjoying Marve?",1);
		}
		gameObject.SetActive(true);
	}
	public void DeactivateObject(){
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].transform.localPosition=allTweenPositions[i].from;
		}
		gameObject.SetActive(false);
	}
	public void PlayButton(){
		DeactivateObject();
		_worldMenu.ActiaveObject();
	}
	public void ArcadeButton(){
		// ActiaveObject hides LockObject once the arcade flag is set, so its active state stands
		// for whether arcade mode is locked.
		if(!LockObject.activeSelf){
		Application.LoadLevel("ZenMode");
		}else{ 
			PopUp.instance.ActivateObject("Oops! not enough stars. Unlock for $1.99",3);
		}
	}
	public void CharacterButton(){
		DeactivateObject();
		_characterMenu.ActiaveObject();
	}
	public void OptionButton(){
		DeactivateObject();
		_optionMenu.ActiaveObject();
	}
	public void StoreButton(){
		DeactivateObject();
		_characterMenu.DeactivateObject();
		_storeScreen.ActiaveObject();
	}
	/// <summary>
	/// Returns true only when ScreenName names none of these screens, null included. Otherwise it
	/// opens that world's level selection, the world list or the store, and hides this menu. The
	/// world cases assume _subLevelSelection holds the worlds in this order.
	/// </summary>
	public bool EnableDesireScreen(){
		switch(ScreenName){
		case "Space":
			_worldMenu._subLevelSelection[0].ActiaveObject("Space");
			DeactivateObject();
			return false;
		case "Villege":
			_worldMenu._subLevelSelection[1].ActiaveObject("Villege");
			DeactivateObject();
			return false;
		case "Beach":
			_worldMenu._subLevelSelection[2].ActiaveObject("Beach");
			DeactivateObject();
			return false;
		case "Snow":
			_worldMenu._subLevelSelection[3].ActiaveObject("Snow");
			DeactivateObject();
			return false;
		case "Jungle":
			_worldMenu._subLevelSelection[4].ActiaveObject("Jungle");
			DeactivateObject();
			return false;
		case "Desert":
			_worldMenu._subLevelSelection[5].ActiaveObject("Desert");
			DeactivateObject();
			return false;
		case "Cemetery":
			_worldMenu._subLevelSelection[6].ActiaveObject("Cemetery");
			DeactivateObject();
			return false;
		case "Volcano":
			_worldMenu._subLevelSelection[7].ActiaveObject("Volcano");
			DeactivateObject();
			return false;
		case "WorldMenu":
			PlayButton();
			return false;
		case "StoreMenu":
			StoreButton();
			return false;
		default:
			return true;
		}
	}
	public void BackButton(){
		Application.Quit();
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			BackButton();
		}
	}
}

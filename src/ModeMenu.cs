/*
 * Mode choice screen. Showing it recounts stars to set the arcade unlock flag. Level opens the
 * world list, Arcade loads the ZenMode scene only when that flag is set, and Back or Escape
 * returns to the main menu.
 */
using UnityEngine;

public class ModeMenu : MonoBehaviour {
	public TweenPosition[] allTweenPositions;
	public MainMenu _mainMenu;
	public WorldMenu _worldMenu;
	public GameObject LockObject;
	// Use this for initialization
	void Start () {
	}
	public void ActiaveObject(){
		MainMenu.ScreenName="ModeMenu";
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].tweenFactor=0.0f;
			allTweenPositions[i].enabled=true;
		}
		int starsCount=0;
		for(int worldIndex=0;worldIndex<8;worldIndex++){
			for(int i=1;i<6;i++){
				starsCount+=PlayerPrefs.GetInt(_worldMenu.worldNames[worldIndex]+"_"+i.ToString()+"_starts",0);
			}
		}
		if(starsCount>=90){
			PlayerPrefs.SetInt("ArcadeModeOpen",1);
		}
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Puts each tweened element back at its start position so the next ActiaveObject replays the
	/// slide-in from there.
	/// </summary>
	public void DeactivateObject(){
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].transform.localPosition=allTweenPositions[i].from;
		}
		gameObject.SetActive(false);
	}
	public void LevelButton(){
		DeactivateObject();
		_worldMenu.ActiaveObject();
	}
	public void ArcadeButton(){
		if(PlayerPrefs.GetInt("ArcadeModeOpen",0)==1){
				Application.LoadLevel("ZenMode");
		}else{
				Debug.Log("Buy Arcade Mode");
		}
	}
	public void BackButton(){
		DeactivateObject();
		_mainMenu.ActiaveObject();
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			BackButton();
		}
	}
}

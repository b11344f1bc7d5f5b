/*
 * Settings screen for sound, music and control scheme, each stored as a 0 or 1 PlayerPrefs int.
 * Each toggle method flips the stored value and then calls the matching Set method. That method
 * redraws the button texture and label positions from the stored value. ActiaveObject runs all
 * three Set methods, so the screen matches the saved settings whenever it is shown.
 */
using UnityEngine;

public class OptionMenu : MonoBehaviour {
	public TweenPosition[] allTweenPositions;
	public UIButton soundButton;
	public UIButton musicButton;
	public UIButton controlButton;	
	public Texture2D DisableButton;
	public Texture2D EnableButton;
	public Texture2D RightUpButton;
	public Texture2D LeftUpButton;
	public UILabel soundLabel;
	public UILabel musicLabel;
	public UILabel swipeLabel;
	public UILabel keysLabel;
	public MainMenu _mainMenu;
	// Use this for initialization
	void Start () {
		ActiaveObject();
	}
	public void ActiaveObject(){
		MainMenu.ScreenName="OptionMenu";
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].tweenFactor=0.0f;
			allTweenPositions[i].enabled=true;
		}
		SetSoundButton();
		SetMusicButton();	
		SetControlButton();
		gameObject.SetActive(true);
	}
	public void DeactivateObject(){
		for(int i=0;i<allTweenPositions.Length;i++){
			allTweenPositions[i].transform.localPosition=allTweenPositions[i].from;
		}
		gameObject.SetActive(false);
	}
	public void SoundButton(){
		if(PlayerPrefs.GetInt("Sound",1)==1){
			PlayerPrefs.SetInt("Sound",0);
		}else{
			PlayerPrefs.SetInt("Sound",1);
		}
		SetSoundButton();
	}
	private void SetSoundButton(){
		// Sound counts as on when the key is unset. The label sits at y 2.54 when the setting is
		// active and at 11.5 when it is not.
		if(PlayerPrefs.GetInt("Sound",1)==1){
			soundButton.GetComponent<UITexture>().mainTexture=EnableButton;
			soundLabel.transform.localPosition=new Vector3(0,2.54f,0);
			soundLabel.text="Active";
		}else{
			soundButton.GetComponent<UITexture>().mainTexture=DisableButton;
			soundLabel.transform.localPosition=new Vector3(0,11.5f,0);
			soundLabel.text="Inactive";
		}
	}

	public void MusicButton(){
		if(PlayerPrefs.GetInt("Music",1)==1){
			PlayerPrefs.SetInt("Music",0);
		}else{
			PlayerPrefs.SetInt("Music",1);
		}
		SetMusicButton();
	}
	/// <summary>
	/// Music changes take effect at once: turning music on restarts the main menu clip and turning
	/// it off stops playback. MainMenu.Start reads the same key.
	/// </summary>
	private void SetMusicButton(){
		if(PlayerPrefs.GetInt("Music",1)==1){
			musicButton.GetComponent<UITexture>().mainTexture=EnableButton;
			musicLabel.transform.localPosition=new Vector3(0,2.54f,0);
			musicLabel.text="Active";
			AudioManager.SetClip(_mainMenu.MainMenuMusic);
		}else{
			musicButton.GetComponent<UITexture>().mainTexture=DisableButton;
			musicLabel.transform.localPosition=new Vector3(0,11.5f,0);
			musicLabel.text="Inactive";
			AudioManager.StopMusic();
		}
	}
	public void ControlButton(){
		if(PlayerPrefs.GetInt("Control",0)==0)
		{
			PlayerPrefs.SetInt("Control",1);
		}else{
			PlayerPrefs.SetInt("Control",0);
		}
		SetControlButton();
	}

	private void SetControlButton()
	{
		// Control 1 is the value MainMenu writes on the first run. It shows the right-up texture,
		// puts the swipe label at the active height 2.54, and raises the keys label to 11.5.
		if(PlayerPrefs.GetInt("Control",1)==1){
			controlButton.GetComponent<UITexture>().mainTexture=RightUpButton;
			keysLabel.transform.localPosition=new Vector3(keysLabel.transform.localPosition.x,11.5f,0);
			swipeLabel.transform.localPosition=new Vector3(swipeLabel.transform.localPosition.x,2.54f,0);
		}else{
			controlButton.GetComponent<UITexture>().mainTexture=LeftUpButton;
			keysLabel.transform.localPosition=new Vector3(keysLabel.transform.localPosition.x,2.54f,0);
			swipeLabel.transform.localPosition=new Vector3(swipeLabel.transform.localPosition.x,11.5f,0);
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

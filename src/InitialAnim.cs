/*
 * Plays the intro as a chain of timed Invoke calls. First the character tween starts, then enemies
 * drop in from above with sounds, then the grass grows and the name letters pop in one every 0.4
 * seconds. After the last letter, a click enables CharacterAnim. DownTweenOver, or SkipButton
 * after it cancels pending invokes, hides the intro and starts the main menu.
 */
using UnityEngine;

public class InitialAnim : MonoBehaviour {
	public CharacterScare _marve;
	public GameObject Grass;
	public GameObject[] enemies;
	public AudioClip[] enemiesSound;
	public Vector3[] originalPos;
	public TweenScale[] nameCharacters;
	private int nameCharCount=0;
	private bool isUpdateEnable;
	public TweenPosition CharacterAnim;
	public MainMenu _mainMenu;
	public AudioClip MainMenuMusic;
	public GameObject skipBtn;
	// Use this for initialization
	void Awake () {
		Application.targetFrameRate=60;
		originalPos=new Vector3[enemies.Length];
		for(int i=0;i<enemies.Length;i++){
			originalPos[i]=enemies[i].transform.localPosition;
			enemies[i].transform.localPosition=new Vector3(enemies[i].transform.localPosition.x,500,0);
			enemies[i].GetComponent<TweenPosition>().from=enemies[i].transform.localPosition;
		}
	}
	void Start () {
		// ScreenName is static and is set whenever a menu is shown, so a non-null value means the
		// menus already ran in this session and the intro is skipped.
		if(MainMenu.ScreenName!=null){
			DownTweenOver();
			return;
		}
		AudioManager.SetClip(MainMenuMusic);
		Invoke("StartEffect",1.0f); 
	}
	void StartEffect(){
		_marve.StartTween();
	}
	public void CharacterDown(){
		Invoke("StartEnemies",1.0f);
	}
	void StartEnemies(){
		for(int i=0;i<enemies.Length;i++){
		enemies[i].GetComponent<TweenPosition>().enabled=true;
		}
		Invoke("EnemyTweenOver",0.5f);
	}
	void EnemyTweenOver(){
		for(int i=0;i<enemies.Length;i++){
			if(enemies[i].animation){
				enemies[i].animation.Play("Drop");
			}else{
				enemies[i].transform.GetChild(0).animation.Play("Drop");
			}
			if(PlayerPrefs.GetInt("Sound",1)==1){
				// enemiesSound is read with the enemy index, so it needs at least as many clips as
				// there are enemies.
				AudioManager.PlaySingleSound(enemiesSound[i]);
			}
		}
		_marve.StartScareAnim();
		Invoke("GrowGrass",1f);
	}
	void GrowGrass(){
		Grass.GetComponent<TweenScale>().enabled=true; 
		Invoke("EnableNameCharacters",1f);
	}
	void EnableNameCharacters(){
		// The method reschedules itself before animating the current letter. With three letters it
		// animates at 0, 0.4 and 0.8 seconds, and the fourth call ends the chain.
		if(nameCharacters.Length>nameCharCount){
			Invoke("EnableNameCharacters",0.4f);
			TweenScale tweenNameScale=nameCharacters[nameCharCount].GetComponent<TweenScale>();
			tweenNameScale.from=Vector3.zero;
			tweenNameScale.duration=0.5f;
			tweenNameScale.enabled=true;
			TweenPosition tweenName=nameCharacters[nameCharCount].GetComponent<TweenPosition>();
			tweenName.from=new Vector3(0,150,0);
			tweenName.to=nameCharacters[nameCharCount].transform.localPosition;
			tweenName.duration=0.5f;
			tweenName.enabled=true;
			nameCharCount++;
		}else{
			skipBtn.SetActive(false);
			isUpdateEnable=true;
		}
	}
	public void DownTweenOver(){
		gameObject.SetActive(false);
		_mainMenu.Start();
	}
	public void SkipButton(){
		CancelInvoke();
		gameObject.SetActive(false);
		_mainMenu.Start();
	}
	// Update is called once per frame
	void Update () {
		if(isUpdateEnable){
			if(Input.GetMouseButtonDown(0)){
				isUpdateEnable=false;
				CharacterAnim.enabled=true;
			}
		}
	}
}

using UnityEngine;
using System.Collections;

public class GameOverMenu : MonoBehaviour {
	
	public	UILabel 		_headerText;
	bool 					isWin;							//check if the popup is of win
	
	public	UITexture		transperentBG;					//popup's background
	public	UILabel			scoreText;						//Score
	public	UILabel			coinsText;						//Number of coins
	public	UILabel			youFailedText;					//Level failed label
	public	UIButton		nextLevelButton;				//button to go play next level
	public	string[]		worldNames;						//list of world names
	string					nextLevelName;					//storing nextLevelName
	public	int[]			starLimit;						//array containing limit of scores for 1star, 2star and 3star
	public	GameObject		starParent;						//parent game object containing star image
	public	GameObject[]	startArray;						//an array of this particular level's number of stars
	
	public	NGUI_Manager	_nguiManager;					//for giving upgraded player
	
	public	AudioClip		winSound;						//winSound
	
	public	AudioClip		gameoverSound;					//gameoverSound
	
	public GameObject _demoScene;
	public	PlayAnimation animationPlay;
	public PlayAnimation animationPlayForHeader;
	void	Start(){
		
	}
	

	/// <summary>
	/// Fills and shows the end-of-level popup; on a win it also stores stars, unlocks the next
	/// level and reports achievements.
	/// </summary>
	public	void	ActiaveObject(bool	_isWin){
		//			demo	
		if (_demoScene) _demoScene.gameObject.SetActive(false);
		
		if(!GetComponent<AudioSource>())
			gameObject.AddComponent<AudioSource>();
		
		isWin	=	_isWin;
		//background popup to be active
		this.gameObject.SetActive(true);
		//Animation Playing on Bg Table
		if(animationPlay != null)
		{
			animationPlay.AnimationPlay(0);
			animationPlayForHeader.AnimationPlay(0);
		}
		BackgroundSound.StopMusic();
		//set score
		this.scoreText.text		=	PlayerPrefs.GetInt("Score",1).ToString();
		
		//Set Coins
		this.coinsText.text		=	PlayerPrefs.GetInt("Coins",1).ToString();
		//if coins is above 1000 than report to Game Center
		
		if(PlayerPrefs.GetInt("Coins",1) >= 1000)		Leaderboard.ReportAchievement("collect_1000_coins");
		
		//if Win than
		if(isWin){
			if(PlayerPrefs.GetInt("Sound",1)==1 && winSound)
			base.audio.PlayOneShot(winSound);
			this.transform.localPosition					=	new Vector3(0,-120,0);
			this._headerText.text								=	"Level Cleared";
			this.transperentBG.color						=	new Color32(0,0,0,0);
			this.youFailedText.gameObject.SetActive(false);
			starParent.gameObject.SetActive(true);
			
			if(Application.loadedLevelName != "Volcano_5"){
				nextLevelButton.gameObject.GetComponent<BoxCollider>().enabled = true;
				nextLevelButton.defaultColor = Color.white;
			}else{
				nextLevelButton.gameObject.GetComponent<BoxCollider>().enabled = false;
				nextLevelButton.defaultColor = Color.gray;
			}
			
			
			// Stars come from score bands in starLimit: [0]-[1] gives 1, [1]-[3] gives 2, from [3]
			// on gives 3.
			int	counterStars	=	0;
			int scoreValue		=	PlayerPrefs.GetInt("Score",1);
			
			//show stars accordingly to score
			if(scoreValue>=starLimit[0] && scoreValue<=starLimit[1]){counterStars+=1;for (int i = 0; i < 3; i++)startArray[i].gameObject.SetActive(false); startArray[0].gameObject.SetActive(true);}
			else if(scoreValue>=starLimit[1] && scoreValue<=starLimit[3]){counterStars+=2;startArray[0].gameObject.SetActive(true);startArray[1].gameObject.SetActive(true);startArray[2].gameObject.SetActive(false);}
			else if(scoreValue>=starLimit[3]){counterStars+=3;startArray[0].gameObject.SetActive(true);startArray[1].gameObject.SetActive(true);startArray[2].gameObject.SetActive(true);}
			// Below the first limit, all stars are hidden.
			if (scoreValue < starLimit[0]) { for (int i = 0; i < 3; i++) startArray[i].gameObject.SetActive(false); }
			
			//store 
			PlayerPrefs.SetInt(PlayerPrefs.GetString("CurrentLevelName") +"_starts",counterStars);
			
			//after winning the level, start unloking next level
			for(int i=0;i<worldNames.Length;i++){
				for(int	j=1;j<6;j++){
					if(worldNames[i] + "_"  + j.ToString()==PlayerPrefs.GetString("CurrentLevelName")){if(j<5){PlayerPrefs.SetInt(worldNames[i] + "_" + (j+1).ToString() + "_unlock",1);nextLevelName	=	worldNames[i] + "_" + (j+1).ToString();}else if((i+1)<worldNames.Length){PlayerPrefs.SetInt(worldNames[i+1]+"_1_unlock",1);nextLevelName=worldNames[i+1]+"_1";}i=j=1000;}
				}
			}
			
			// Delayed a tenth of a second so the capture shows the popup already drawn.
			this.Invoke("CaptureScreenshot",0.1f);
			
			//if still player has 3 life, report to game center
			if(PlayerPrefs.GetInt("Life",3)==3)	Leaderboard.ReportAchievement("invincible");
			
			//caloulate star, if 120, than report to game center
			int totalStars = 0;
			// Sums stars over 8 worlds of 5 levels, read from the "WorldName_<i>" keys; 40 levels
			// at 3 stars each gives the 120 checked below.
			for (int i = 0; i < 8; i++)
			{
				for (int j = 1; j < 6; j++)
				{
					totalStars += PlayerPrefs.GetInt(PlayerPrefs.GetString("WorldName_" + i) + "_" + j.ToString() + "_starts", 0);
				}
			}
			
			if (totalStars >= 120) 
				Leaderboard.ReportAchievement("collect_all_stars");
		}else{
			//Failure popup animation
		if(PlayerPrefs.GetInt("Sound",1)==1 && gameoverSound){
			base.audio.PlayOneShot(gameoverSound);
		}
			
			this.transform.localPosition					=	Vector3.zero;
			this._headerText.text								=	"Game Over";
			this.transperentBG.color						=	new Color32(0,0,0,157);
			this.youFailedText.gameObject.SetActive(true);
			starParent.gameObject.SetActive(false);
			for(int i=0;i<3;i++)
				startArray[i].gameObject.SetActive(true);
			nextLevelButton.gameObject.GetComponent<BoxCollider>().enabled = false;
			nextLevelButton.defaultColor = Color.gray;
		}
	}
	
	void	CaptureScreenshot(){
		Application.CaptureScreenshot("screenshot.png");	
	}
	
	public	void	DeactivateObject(){
		if(animationPlay != null)
		{
			animationPlay.AnimationPlay(1);
			animationPlayForHeader.AnimationPlay(1);
		}
		StartCoroutine("DeactivateObjectAt");
	}
	
	public	IEnumerator	DeactivateObjectAt(){
		yield return new WaitForSeconds(1.0f);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// After a world's fifth level, the world menu opens instead of a scene. nextLevelName is only
	/// set when a win finds the current level in worldNames.
	/// </summary>
	public	void	NextLevelButton(){
		if (PlayerPrefs.GetString ("CurrentLevelName") == "Space_Demo") {
			PlayerPrefs.SetString ("CurrentLevelName", "Space_1");
			Application.LoadLevel("Space_1");
			return;
		}
		// Assumes the name contains "_"; a name without it throws here.
		string levelString	=	PlayerPrefs.GetString("CurrentLevelName").Split('_')[1];
		
		PlayerPrefs.SetString("CurrentLevelName",nextLevelName);
		
		if(levelString != "5"){
			Application.LoadLevel(nextLevelName);
		}else{
			MainMenu.ScreenName	=	"WorldMenu";
			_nguiManager.ShowMenu();
		}
	}
	
	//RestartLevel
	public	void	RestartButton(){
		Application.LoadLevel(Application.loadedLevel);
	}
	
	//Show Menu
	public	void	MenuButton(){
		this._nguiManager.ShowMenu();
	}
	
	public	void	ShareButton(){
		Custom_Sharing.Share ("I’m enjoying Marve! Come check it out!");
	}

	public	void	GameCenterButton(){
		Leaderboard.ShowAchivement();
	}
	
	public 	void 	BackButton()
	{
		MenuButton();	
	}
	
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			BackButton();
		}
	}
}

/*
 * Handles the Player class's level-clear check and game-over events and runs the end-of-level
 * sequence. CheckForLevelclear scans Level_Generation's shared cube grid; when no cube is left at
 * 1, it plays the clear animation and shows the win screen two seconds later. GameOver counts
 * deaths for ads and, after two seconds, shows either a video-ad popup or the game-over screen.
 * The static isGamePlaying flag, which Enemy_Generator reads before each spawn, is cleared when
 * any of these screens appears.
 */
using UnityEngine;

public class Game_Manager : MonoBehaviour {
	
	public	Enemy_Generator	_enemyGenerator;
	public	ShakeEffect		_shakeCameraEffect;
	public	NGUI_Manager	_nguiManager;
	
	public	static	bool	  isGamePlaying;

	#region Game Logic
	void	Start(){

	}
	#endregion
	
	#region Delegate Zone

	void OnDisable ()
	{
		Player._checkLevelClear	-=	new Player.CheckForLevelClear(CheckForLevelclear);
		Player._gameOverEvent	-=	new Player.GameOverEvent(GameOver);
	}
	void OnEnable ()
	{
		Player._checkLevelClear += new Player.CheckForLevelClear(CheckForLevelclear);
		Player._gameOverEvent	+=	new Player.GameOverEvent(GameOver);
	}
	public	void	EnableCameraShake(float	shakeValue){
				_shakeCameraEffect.EnableShake(shakeValue);
	}
	
	//This	event	called by Player to check weather a level is cleared or not 
	bool	CheckForLevelclear(){
		// Any listed cube still holding 1, the value Generate stores for each placed cube, means
		// the level is not cleared. An empty CubeNames list counts as cleared at once.
		for(int i=0;i< Level_Generation.CubeNames.Count;i++){	
			
			string	cubeName	=	Level_Generation.CubeNames[i];
			
			int rowNumber		= System.Convert.ToInt32(cubeName[0])-48;
			int columnNumber	= System.Convert.ToInt32(cubeName[2])-48;
			
			if(Level_Generation.CubeArray[rowNumber,columnNumber] == 1)
				return false;
		}
		
		// The clear sequence starts here as a side effect, so every call that returns true
		// triggers LevelClear.
		LevelClear();
		return true;
	}
	
	void	LevelClear(){
		this._nguiManager._gameUI.gameObject.SetActive(false);
		
		SetGameOverAnimation();
		Invoke("ShowWinLevel",2.0f);
	}
	
	void	SetGameOverAnimation(){
		//get player index in cube array
		string	playerIndex		=	_enemyGenerator.getPlayerIndex();
		int 	playerRowNumber		= System.Convert.ToInt32(playerIndex[0])-48;
		int 	playerColumnNumber	= System.Convert.ToInt32(playerIndex[2])-48;
		GameObject	_player	=	_enemyGenerator.getPlayerObject();
		
		for(int i=0;i< Level_Generation.CubeNames.Count;i++){	
			
			string	cubeName	=	Level_Generation.CubeNames[i];
			
			int rowNumber		= System.Convert.ToInt32(cubeName[0])-48;
			int columnNumber	= System.Convert.ToInt32(cubeName[2])-48;
			
			// The player is parented to its own cube so it moves with that cube as it rotates
			// toward the camera, while every other cube is sent down.
			if(rowNumber == playerRowNumber && columnNumber == playerColumnNumber){
				_player.transform.parent	=	Level_Generation.Cube_ObjectArray[rowNumber,columnNumber].transform; 
				
				Level_Generation.Cube_ObjectArray[rowNumber,columnNumber].GetComponent<TweenRotation>().enabled	=	true;
				
				CameraManager	camManager	=	GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraManager>();
				camManager.enabled	=	true;
				
				Level_Generation.Cube_ObjectArray[rowNumber,columnNumber].GetComponent<Cube>().GotoNearCamera(camManager.zoomPositionLevelClear);
			}else {
					Level_Generation.Cube_ObjectArray[rowNumber,columnNumber].GetComponent<Cube>().GoDown();
			}
		}
		
		
		GameObject[]	ice	=	GameObject.FindGameObjectsWithTag("ICECUBE");
		for(int k=0;k<ice.Length;k++)	Destroy(ice[k]);
		
		GameObject[]	bomb	=	GameObject.FindGameObjectsWithTag("BOMBPARTICLE");
		for(int k=0;k<bomb.Length;k++)	Destroy(bomb[k]);
		
		GameObject[]	fruza	=	GameObject.FindGameObjectsWithTag("FIREBALL");
		for(int k=0;k<fruza.Length;k++)	Destroy(fruza[k]);
	}
		
	#endregion
	

	void	GameOver(){
		this._nguiManager._gameUI.gameObject.SetActive(false);
		
		AdManager.playerDeathCounter++;
		// playerDeathCounter is not reset here, so from the fourth game over on, every game over
		// requests an interstitial.
		if(AdManager.playerDeathCounter>=4)	AdManager.instance.ShowInterstitial();
		
		PlayerPrefs.SetInt("VideoAdCount",PlayerPrefs.GetInt("VideoAdCount",0)+1);
		// VideoAdCount is kept in PlayerPrefs. Every third game over (count 3, 6, 9 and so on)
		// offers the video-ad popup if one is available; otherwise the game-over popup is shown,
		// and either appears after two seconds.
		if( PlayerPrefs.GetInt("VideoAdCount",0)%3 == 0 && AdManager.instance.isVideoAdAvailable())
		{
			Invoke("ShowVideoAdPopUp",2.0f); 
		}
		else
		{
			Invoke("ShowGameOverPopUp",2.0f);	
		}
	}
	/*
	 * This method shows an optional pop up to watch a video ad
	 * */
	void ShowVideoAdPopUp()
	{
		// Clearing isGamePlaying makes Enemy_Generator's next tick return without rescheduling,
		// which ends spawning.
		isGamePlaying	=	false;
		PopUp.instance.ActivateObject(string.Empty,2);
	}
	/*
	 * Method to Start Game Over Screen 
	 * */
	public void ShowGameOverPopUp()
	{
		isGamePlaying	=	false;
			//this parameter tell player's failure
		this._nguiManager.ShowGameOverScreen(false);

	}
	
	/*
	 * Method Sshows the win level pop up
	 * */
	
	public void ShowWinLevel()
	{
		isGamePlaying	=	false;
		this._nguiManager.ShowGameOverScreen(true);
	}
}

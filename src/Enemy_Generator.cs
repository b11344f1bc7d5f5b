/*
 * Spawns enemies on the cube grid in a timed loop. Spawning begins one second after Start (only in
 * the Space_Demo scene) or after the Level_Generation._startGame event, and Generate_Enemy then
 * reschedules itself every enemyGenerationGape seconds while Game_Manager.isGamePlaying is true.
 * Each tick picks a random prefab, instantiates it, and lets AssingBehaviour choose a cell from
 * Level_Generation's shared static grids and call the enemy's Initilize. The static events give
 * enemies and Game_Manager the player's cell, object and zap effect.
 */
using UnityEngine;

public class Enemy_Generator : MonoBehaviour {
	
	//Delegate Zone
	public	delegate string	GetPlayerIndex();
	/// <summary>
	/// Handlers must return the player's cell as a "row,column" string, the same form as the cube
	/// names. getPlayerIndex needs a subscriber, because raising an event that has no handlers
	/// throws NullReferenceException.
	/// </summary>
	public	static event GetPlayerIndex	_getPlayerIndex;
	
	public	delegate void	ZapEffect();
	public	static	event	ZapEffect	_zapEffect;
	
	public	delegate GameObject	GetPlayer();
	public	static	event	GetPlayer	_getPlayer;
	
	
	/// <summary>
	/// AssingBehaviour sets up each instance by its clone name, so an instance whose name matches
	/// no case there is spawned but never initialised.
	/// </summary>
	public	GameObject[]	EnemyObj;			//Enemy Objects to create an instance
	public	Game_Manager	_gameManager;		//External Game_Manager Class
	
	public	int			enemyNumber;			//Enemy Number that determine the Type of enemy to be generated
	string[]			Enemy_DirectionType = {"Horizontal","Vertical","Diagonal"};
	
	/// <summary>
	/// Set by stopGeneration; once it is true, InstantiateEnemy creates no more instances.
	/// </summary>
	private	bool		isCancelInvoke;			//Bollean Value to cancel "InvokeRepeating" function 
	public	float 		enemyGenerationGape=3.0f;
	
	void 	Start () {
		// Other scenes wait for Level_Generation._startGame, which CallForStartGame raises after
		// the cube intro animation finishes.
		if(Application.loadedLevelName=="Space_Demo")
			Invoke("Generate_Enemy",1.0f);
	}
	
	public	void	StartGame(){
		Invoke("Generate_Enemy",1.0f);
	}
	
	void	OnEnable(){
		// OnDisable removes a fresh delegate, which still works because delegates compare equal by
		// target and method. Pairing the two keeps a disabled generator from receiving start or
		// stop calls.
		Player._StopEnemy += new Player.StopEnemy(stopGeneration);
		Level_Generation._startGame += new Level_Generation.StartGame(StartGame);
	}
	
	void	OnDisable(){
		Player._StopEnemy -= new Player.StopEnemy(stopGeneration);
		Level_Generation._startGame -= new Level_Generation.StartGame(StartGame);
	}
	
	
	void Generate_Enemy()
	{	
		// Returning here also skips the reschedule below, so the loop ends, and only another
		// StartGame or Start call begins it again.
		if (!Game_Manager.isGamePlaying) return ;
		
		DecideEnemyNumber();
		InstantiateEnemy();	
		Invoke("Generate_Enemy",enemyGenerationGape);
		
	}
	//Decide which eney to enstatinate
	void DecideEnemyNumber()
	{
		// The int overload of Random.Range excludes the upper bound, so with 9 prefabs this yields
		// 0 to 8.
		enemyNumber			=	Random.Range(0,EnemyObj.Length);
	}
	
	void InstantiateEnemy()
	{
		//Stop to Generate Any Enemy if it's flag is true
		if(isCancelInvoke)
		{
			CancelInvoke("Generate_Enemy");
			return ;
		}
		
		// Unity names the instance after its prefab plus "(Clone)", and AssingBehaviour switches
		// on that name.
		GameObject	Enemy	=	(GameObject)Instantiate(EnemyObj[enemyNumber],new Vector3(0,200,0),Quaternion.identity);
		AssingBehaviour(Enemy);
		
	}
	//Give a predefined behaviour to differnt type of enemy
	void AssingBehaviour(GameObject _enemy)
	{
		// Every case faces the enemy at Y = 135 or -135 and picks a cell. If EnemyGridArray at
		// that cell no longer holds 50, the value InitializeArray fills it with, the new instance
		// is destroyed and this tick spawns nothing. Otherwise the case calls Initilize with the
		// row, column, movement mode and enemyNumber, and gives the enemy a reference back to this
		// generator.
		switch(_enemy.name)
		{
			//Blobster is the enemy, it have a random wondring behaviour
			case "Blobster(Clone)":
				_enemy.transform.localEulerAngles	= 	new Vector3(0,135,0);
				string indexToUse					= 	Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
				
				// Cube names are "row,column" with single-digit parts. Convert.ToInt32 on a char
				// yields its character code, so subtracting 48 ('0') gives the digit: for example,
				// "3,4" gives row 3 and column 4.
				int rowNumber						= 	 System.Convert.ToInt32(indexToUse[0])-48;
				int columnNumber					=	 System.Convert.ToInt32(indexToUse[2])-48;
				
				if(Level_Generation.EnemyGridArray[rowNumber,columnNumber] != 50)
				{					
					Destroy(_enemy);
					break;
				}
				
				_enemy.GetComponent<Blobster>().Initilize(rowNumber,columnNumber,"Random",enemyNumber);
				_enemy.GetComponent<Blobster>()._enemyGenerator	=	this;
				break;
			
			//Earger have a horizantal behaviour
			case "Ergan(Clone)":
				_enemy.transform.localEulerAngles	= 	new Vector3(0,135,0);
				string indexToUseErgan					= 	 Level_Generation.CubeNames[Random.Range(0,Level_Generation.CubeNames.Count)];
				
				int rowNumberErgan						= 	System.Convert.ToInt32(indexToUseErgan[0])-48;
				int columnNumberErgan					= 	System.Convert.ToInt32(indexToUseErgan[2])-48;
				
				if(Level_Generation.EnemyGridArray[rowNumberErgan,columnNumberErgan] != 50)
				{ 
					Destroy(_enemy);
					break;
				}
				
				_enemy.GetComponent<Ergan>().Initilize(rowNumberErgan,columnNumberErgan,"Horizontal",enemyNumber);
				_enemy.GetComponent<Ergan>()._enemyGenerator		=	this;
				break;
			//Buster starts at the player's cube
			case "Buster(Clone)":
				_enemy.transform.localEulerAngles	= 	new Vector3(0,-135,0);
				// Unlike the other cases, Buster takes the player's current cell from the
				// _getPlayerIndex event instead of a random cube.
				string indexToUseName 				= 	 getPlayerIndex();
				
				int rowNumberBuster					= 	System.Convert.ToInt32(indexToUseName[0])-48;	
				int columnNumberBuster				= 	System.Convert.ToInt32(indexToUseName[2])-48;	
				
				if(Level_Generation.EnemyGridArray[rowNumberBuster,columnNumberBuster] != 50)
				{
						Destroy(_enemy);
						break;
				}
				
				_enemy.GetComponent<Buster>().Initilize(rowNumberBuster,columnNumberBuster,"Random",enemyNumber);
				_enemy.GetComponent<Buster>()._enemyGenerator		=	this;
				break;
			case "Zeek(Clone)":
				_enemy.transform.localEulerAngles	= 	new Vector3(0,-135,0);
				string indexToUseZeek					= 	Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
				int rowNumberZeek					= System.Convert.ToInt32(indexToUseZeek[0])-48;	
				int columnNumberZeek				= System.Convert.ToInt32(indexToUseZeek[2])-48;	
				
				if(Level_Generation.EnemyGridArray[rowNumberZeek,columnNumberZeek] != 50)
				{
						Destroy(_enemy);
						break;
				}
				_enemy.GetComponent<Zeek>().Initilize(rowNumberZeek,columnNumberZeek,"Random",enemyNumber);
				_enemy.GetComponent<Zeek>()._enemyGenerator			=		this;				
				break;
			
			case "Bomb(Clone)":
				_enemy.transform.localEulerAngles 					= 	new Vector3(0,-135,0);
				string indexToUseBomb									= 	Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
				int rowNumberBomb										= 	System.Convert.ToInt32(indexToUseBomb[0])-48;	//row
				int columnNumberBomb									= 	System.Convert.ToInt32(indexToUseBomb[2])-48;	//Column
				
				if(Level_Generation.EnemyGridArray[rowNumberBomb,columnNumberBomb] != 50)
				{
						Destroy(_enemy);
						break;
				}
				_enemy.GetComponent<Bomb>().Initilize(rowNumberBomb,columnNumberBomb,"Random",enemyNumber);
				_enemy.GetComponent<Bomb>()._enemyGenerator			=	this;
				break;
			
			case "Froster(Clone)":
				string indexToUseFroster			=	string.Empty;
				int rowNumberFroster,columnNumberFroster;
				
				// Random.Range(0,2) returns 0 or 1, giving an even chance of either facing.
				if(Random.Range(0,2)==0)
					_enemy.transform.localEulerAngles = new Vector3(0,-135,0);
				else
					_enemy.transform.localEulerAngles = new Vector3(0,135,0);
				
				//No froster is at borders
				do
				{
					indexToUseFroster		=	Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
					rowNumberFroster		= 	System.Convert.ToInt32(indexToUseFroster[0])-48;	
					columnNumberFroster	= 	System.Convert.ToInt32(indexToUseFroster[2])-48;	
				}	
				while(IsAtBorder(rowNumberFroster,columnNumberFroster));
				
				if(Level_Generation.EnemyGridArray[rowNumberFroster,columnNumberFroster] != 50) 
				{
						Destroy(_enemy);
						break;
				}
				
				_enemy.GetComponent<Froster>().Initilize(rowNumberFroster,columnNumberFroster,"Random",enemyNumber);
				_enemy.GetComponent<Froster>()._enemyGenerator	=	this;
				break;
			
			//Follow the player
			case "Fruza(Clone)":
				_enemy.transform.localEulerAngles	= 	new Vector3(0,135,0);
				string indexToUseFruza					= 	Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
				int rowNumberFruza						= 	System.Convert.ToInt32(indexToUseFruza[0])-48;	//row
				int columnNumberFruza					= 	System.Convert.ToInt32(indexToUseFruza[2])-48;	//Column
				
				if(Level_Generation.EnemyGridArray[rowNumberFruza,columnNumberFruza] != 50)
				{
						Destroy(_enemy);
						break;
				}
				
				_enemy.GetComponent<Fruza>().Initilize(rowNumberFruza,columnNumberFruza,"Follow",enemyNumber);
				_enemy.GetComponent<Fruza>()._enemyGenerator	=	this;
				break;
			
			//Same as Fruza
			case "Slicer(Clone)":
				_enemy.transform.localEulerAngles	= 	new Vector3(0,135,0);
				string indexToUseSlicer	= Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
				
				int rowNumberSlicer				= System.Convert.ToInt32(indexToUseSlicer[0])-48;	//row
				int columnNumberSlicer			= System.Convert.ToInt32(indexToUseSlicer[2])-48;	//Column
				
				if(Level_Generation.EnemyGridArray[rowNumberSlicer,columnNumberSlicer] != 50){
					Destroy(_enemy);
					break;
				}
				
				_enemy.GetComponent<Slicer>().Initilize(rowNumberSlicer,columnNumberSlicer,"Follow",enemyNumber);
				_enemy.GetComponent<Slicer>()._enemyGenerator	=	this;
				break;
			
			case "Bob(Clone)":
				_enemy.transform.localEulerAngles	= 	new Vector3(0,135,0);
				string indexToUseBob					= 	Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
				int rowNumberBob						= 	System.Convert.ToInt32(indexToUseBob[0])-48;	
				int columnNumberBob					= 	System.Convert.ToInt32(indexToUseBob[2])-48;	
				
				if(Level_Generation.EnemyGridArray[rowNumberBob,columnNumberBob] != 50)
				{
						Destroy(_enemy);
						break;
				}
				
				_enemy.GetComponent<Bob>().Initilize(rowNumberBob,columnNumberBob,"Random",enemyNumber);
				_enemy.GetComponent<Bob>()._enemyGenerator	=	this;
				break;		
			
			//Same as Zeek
			case "Selubus(Clone)":
				_enemy.transform.localEulerAngles = new Vector3(0,-135,0);
				
				string indexToUseSelubus				= Level_Generation.CubeNames[	Random.Range(0,Level_Generation.CubeNames.Count)	];
				
				int rowNumberSelubus					= System.Convert.ToInt32(indexToUseSelubus[0])-48;	//row
				int columnNumberSelubus				= System.Convert.ToInt32(indexToUseSelubus[2])-48;	//Column
				
				if(Level_Generation.EnemyGridArray[rowNumberSelubus,columnNumberSelubus] != 50)
				{
					Destroy(_enemy);
					break;
				}
				
				_enemy.GetComponent<Selubus>().Initilize(rowNumberSelubus,columnNumberSelubus,"Random",enemyNumber);
				_enemy.GetComponent<Selubus>()._enemyGenerator	=	this;
				break;
		}
	}
	//This function determines weather a cube with [%rowNumber%][%columnNumber%] is in the borders of the board or not
	bool IsAtBorder	(int rowNumber,int columnNumber)
	{
			// If the row below or either neighbouring column lies outside CubeArray, the method
			// returns false before any indexing, so such cells never count as border cells.
			if(rowNumber+1 < 0 || rowNumber +1 >= Level_Generation.CubeArray.GetLength(0) ) return false;
			if(columnNumber+1 < 0 || columnNumber +1 >= Level_Generation.CubeArray.GetLength(1) ) return false;
			if(columnNumber-1 < 0 || columnNumber -1 >= Level_Generation.CubeArray.GetLength(1) ) return false;
			
			// Level_Generation shifts alternate rows by half a cube, so the two cubes beneath this
			// one differ by row parity. For even row 2, column 3, it checks [3,4] and [3,3]; for
			// odd row 3, column 3, it checks [4,3] and [4,2]. Either one being empty (0) marks the
			// cell as a border.
			if(rowNumber % 2 == 0)
			{
				if(Level_Generation.CubeArray[rowNumber+1,columnNumber+1] == 0) return true;
				if(Level_Generation.CubeArray[rowNumber+1,columnNumber+0] == 0) return true;
			}
			else
			{
				if(Level_Generation.CubeArray[rowNumber+1,columnNumber]==0)		return true;
				if(Level_Generation.CubeArray[rowNumber+1,columnNumber-1]==0)	return true;
			}
			return false;
	}
	
	
	void	stopGeneration(bool	_isLevelClear){
		// The bool argument from Player._StopEnemy is ignored. CancelInvoke drops any pending
		// Generate_Enemy call, and the flag blocks spawns in InstantiateEnemy.
		isCancelInvoke	=	true;
		CancelInvoke("Generate_Enemy");
	}
	
	public	string	getPlayerIndex(){
			return		_getPlayerIndex();	
	}
	
	public	GameObject	getPlayerObject(){
		return 	_getPlayer();	
	}
	
	public	void	playerZapEffect(){
		_zapEffect();
	}
	
}

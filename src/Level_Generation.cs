using UnityEngine;
using System.Collections.Generic;

public class Level_Generation : MonoBehaviour {
	
	public	delegate void	StartGame();
	public	static	event StartGame _startGame;
	
	public	GameObject	CubePart;				//Cube Object to be instantiated
	[HideInInspector]
	public	static	int[,]	CubeArray;			//Grid of all Cube
	[HideInInspector]
	public	static int[,]		EnemyGridArray;	//Grid of Enemy Cube
	
	[HideInInspector]
	public	static	GameObject[,] Cube_ObjectArray;
	
	public	static	List<string>	CubeNames;
	
	public	Transform[]		borderElements;
	
	int	startAnimYpos;
	int	lastRow;
	
	public	TextAsset[]	LevelFiles;
	
	public	AudioClip	blockPlacementSound;
	
	public	int	cubePressCount	=	1;
	
	GameObject	shadowLevel;
	
	void	Start(){
		Application.targetFrameRate		=	60;
		shadowLevel	=	GameObject.Find("shadowLevel");
		if(shadowLevel) shadowLevel.SetActive(false);
	}
	
	/// <summary>
	/// Level text is comma-separated rows; the grid is fixed at 11 by 7, so a file with more rows
	/// or columns throws, and a non-numeric or blank cell makes ToInt32 throw.
	/// </summary>
	public	void	ReadAndParseTextFile()
	{
		int[,] tempLevel = new int[11, 7];

		string text										=	LevelFiles[0].text;

		string[]	lines							=	text.TrimEnd().Split('\n');
		
			for (int i = 0; i < lines.Length; i++)
			{
				string[] cells						= lines[i].Split(',');
				
				for (int j = 0; j < cells.Length; j++)
					tempLevel[i,j] = System.Convert.ToInt32(cells[j]);
			}
			
		
		//Initlize CubeArray and EnemyArray with the row and 
		InitializeArray(tempLevel.GetLength(0),tempLevel.GetLength(1));
		
		Generate(tempLevel);
		
	}


	void	InitializeArray	(int	_row,	int	_column){
		
		CubeArray		=	new int[_row,_column];
		EnemyGridArray	=	new int[_row,_column];
		
		Cube_ObjectArray=	new GameObject[_row,_column];
		
		for(int i=0;i<_row;i++){
			for(int j=0;j<_column;j++){
				CubeArray[i,j]		=	0;
				// 50 marks an enemy cell as free; Enemy_Generator only spawns on cells still
				// holding 50.
				EnemyGridArray[i,j]	=	50;
			}
		}
	}
	///<summary>
	///Generate method create instance of Cube Part and assign it there required row and column properties, it also assign there position orderly.
	///</summary>
	///<param name="fileElements">
	///This is parsed grid of a text file passed containing Level design.
	///</param>
	//Generate	function	to	create	all	platform	cubes	(	from	Text	file	)
	void	Generate(int[,] fileElements){
		
		CubeNames						=	new List<string>();
		
		for(int i=0;i<fileElements.GetLength(0);i++){
			for(int j=0;j<fileElements.GetLength(1);j++){
				if(fileElements[i,j]==1){
					GameObject	newObj		=	null;
					// Cubes are created off screen; cubeFinalPos holds the board position they
					// animate to. Odd rows are shifted by -0.755 in x, so rows stagger.
					Vector3		scrPos		=	new Vector3(50,50,0);	
					if(i%2==0){
						newObj				=	(GameObject)(Instantiate(CubePart,scrPos,Quaternion.Euler(new Vector3(0,45f,0))));
						scrPos				=	new Vector3(-2.845f + (1.5f*j),-(i*0.922f), -0.752f*i);
					}else{
						newObj				=	(GameObject)(Instantiate(CubePart,scrPos,Quaternion.Euler(new Vector3(0,45f,0))));
						scrPos				=	new Vector3(-3.6f + (1.5f*j),-(i*0.922f), -0.752f*i);
					}
					newObj.transform.parent	=	transform;
					newObj.name				=	i + "," + j;
					newObj.GetComponent <Cube>().cubeFinalPos	=	scrPos;
					newObj.GetComponent <Cube>().cubePressDefault = cubePressCount;
					CubeArray[i,j]			=	1;
					Cube_ObjectArray[i,j]	=	newObj;
					CubeNames.Add(i + "," + j);
				}
			}
		}
		
		startAnimYpos	=	0;
		lastRow			=	0;
		
		for(int i=0 ;i<CubeArray.GetLength(0);i++)
			for(int j=0;j<CubeArray.GetLength(1);j++)
				if(CubeArray[i,j]==1)
					lastRow	=	i;
		
		startAnimYpos	=	lastRow;
		
		// lastRow is the lowest row with a cube; the intro animates rows from there upward, one
		// every 0.2 s, and starts the game 1.5 s after row 0.
		Invoke("IntialAnimation",2.0f);
	}
	
	void	IntialAnimation(){
		for(int i= CubeArray.GetLength(1)-1;i>=0;i--){
				if(CubeArray[startAnimYpos,i]==1){
						Cube_ObjectArray[startAnimYpos,i].GetComponent<Cube>().StartAnimation(borderElements);
				}
		}
		startAnimYpos--;
		if(startAnimYpos>=0)
			Invoke("IntialAnimation",0.2f);
		else
			Invoke("CallForStartGame",1.5f);
		Invoke("PlayBlockPlacedSound",0.7f);
	}
	//Block placed sound playing while the block is getting placed at the time of level start.
	void PlayBlockPlacedSound()
	{
		if(PlayerPrefs.GetInt("Sound",1)==1 && blockPlacementSound)	
			base.audio.PlayOneShot(blockPlacementSound);
	}
	//Start the level (call the start game event)
	void	CallForStartGame()
	{
		_startGame();
	}
}

using UnityEngine;

public	class	GenerateSelectedCharacter	:	MonoBehaviour{
	
	public	Game_Manager		_gameManager;					//external Game_Manager Object
	
	public	Enemy_Generator		_enemyGenerator;				//external Enemy_Generator Object
	
	public	NGUI_Manager		_nguiManager;					//external NGUI_Manager Object
	
	public	GameObject[]		CharacterPrefabs;				//array of hero characters prefabs
	
	public	Texture2D[]			characterPotrait;				//array of hero characters icon shown on the UI
	
	public	UITexture			characterTexture;				//In-game UI icon of hero character 
	
	public	bool				isTutorialScene;
	
	[HideInInspector]
	public	GameObject			hero;							//picked hero character object

	/// <summary>
	/// Spawns the selected hero and only then enables Game_Manager and Enemy_Generator, so their
	/// OnEnable subscriptions to Player events happen after the player exists.
	/// </summary>
	void	Start(){
		IntiatiateSelectedCharacter();
	}
	
	//Based on hero character selected, instantiate hero object in hte level
	void	IntiatiateSelectedCharacter(){
		// The "SelectedChar" value must index both CharacterPrefabs and characterPotrait.
		hero									= 	Instantiate(CharacterPrefabs[PlayerPrefs.GetInt("SelectedChar",0)]) as GameObject;

		this.characterTexture.mainTexture		=	characterPotrait[PlayerPrefs.GetInt("SelectedChar",0)];
		hero.transform.position					=	new Vector3(0,6.26f,0);
		
		_nguiManager.setPlayerRef(hero.GetComponent<Player>());
		hero.GetComponent<Player>().setLifeHearts(this._nguiManager.healthHearts , isTutorialScene);
		
		this._gameManager.gameObject.SetActive(true);
		this._enemyGenerator.gameObject.SetActive(true);
	}
}

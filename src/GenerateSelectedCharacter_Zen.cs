/*
 * Creates the character prefab at the index saved under "SelectedChar" (default 0), places it at
 * (0.55, 8, 0) and gives it the game manager.
 */
using UnityEngine;

public class GenerateSelectedCharacter_Zen : MonoBehaviour
{
	public GameObject[] CharacterPrefabs;
	public GameManager_Zen _gameManager;

	void Start ()
	{

	}

	public GameObject IntiatiateSelectedCharacter()
	{
		GameObject _character = Instantiate(CharacterPrefabs[PlayerPrefs.GetInt("SelectedChar", 0)]) as GameObject;
		_character.transform.position = new Vector3(0.55f, 8f,0f);
		_character.GetComponent<Player_Zen>().AssignGameManager(_gameManager);
		return _character;
	}
}

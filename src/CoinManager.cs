/*
 * Spawns coins on random grid cubes once the game starts. The first try comes one second in and
 * then one every four seconds while play runs, until the player's stop event cancels the chain.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour 
{
    public GameObject coinPrefab;
	// Use this for initialization
	void Start () 
	{
	
	}

    void OnEnable()
    {
        Player._StopEnemy += stopGeneration;
        Level_Generation._startGame+= StartGame;
    }

    void OnDisable()
    {
        Player._StopEnemy -= stopGeneration;
        Level_Generation._startGame -= StartGame;
    }

    public void StartGame()
    {
        Invoke("GenerateCoin", 1);
    }
    void stopGeneration(bool isLevelClear)
    {
        CancelInvoke("GenerateCoin");
    }


    void GenerateCoin() 
    {
        if (!Game_Manager.isGamePlaying)
            return;
        InstitiateCoin();
        Invoke("GenerateCoin", 4);
    }

    void InstitiateCoin()
    {
        string cubeName = Level_Generation.CubeNames[Random.Range(0, Level_Generation.CubeNames.Count)];
		// Row and column are the first and third characters of the cube name as character codes
		// minus 48, e.g. '3' and '2' give row 3, column 2.
		int rowNumber = System.Convert.ToInt32 (cubeName [0]) - 48;
		int columnNumber = System.Convert.ToInt32 (cubeName [2]) - 48;
		// A coin appears only where the enemy grid holds 50; otherwise this try is skipped and the
		// next comes four seconds later.
		if (Level_Generation.EnemyGridArray [rowNumber, columnNumber] != 50)
			return;
		GameObject _coin = Instantiate (coinPrefab) as GameObject;
		_coin.transform.position = new Vector3 (0, 200, 0);
		_coin.GetComponent<Coin> ().InitiateLerp (rowNumber, columnNumber);


    }
}

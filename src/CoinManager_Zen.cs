/*
 * After StartGame, spawns the first coin a second later and then one every 1.5 seconds while the
 * game is playing, stopping when Player_Zen raises _StopEnemy.
 */
using UnityEngine;

public class CoinManager_Zen : MonoBehaviour
{
	public GameObject coinPrefab;

	// Use this for initialization
	void Start ()
	{
		
	}

	void OnEnable ()
	{
		Player_Zen._StopEnemy += stopGeneration;
	}

	void OnDisable ()
	{
		Player_Zen._StopEnemy -= stopGeneration;
	}

	public void StartGame ()
	{
		Invoke ("GenerateCoin", 1f);

	}

	void stopGeneration (bool isLevelClear)
	{
		CancelInvoke ("GenerateCoin");
	}

	void GenerateCoin ()
	{
		// Returning without rescheduling ends the chain, and only StartGame restarts it.
		if (!GameManager_Zen.isGamePlaying)
			return;
		InstitiateCoin ();
		Invoke ("GenerateCoin", 1.5f);
	}

	void InstitiateCoin ()
	{
		// Picks one of the last five rows; a rowCount of 10 gives rows 5 to 9.
		int RowNumber = Random.Range (GridManager_Zen.rowCount - 5, GridManager_Zen.rowCount);
		int childIndex = Random.Range (0, GridManager_Zen.rows [RowNumber].transform.childCount);
		int columnIndex = GridManager_Zen.rows [RowNumber].transform.GetChild (childIndex).GetComponent<Cube_Zen> ().yIndex;
		int enemyValue = 0;
		if (GridManager_Zen.EnemyVaules.TryGetValue (RowNumber + "," + columnIndex, out enemyValue)) {
			// Spawns only on cells whose EnemyVaules entry is 50, the value enemies write to a
			// cell when they leave it.
			if (enemyValue != 50)
				return;
		} else {
			Debug.Log ("coin No Data ");
			return;
		}	

		GameObject _Coin = Instantiate (coinPrefab)as GameObject;
		_Coin.transform.position = new Vector3 (0f, 200f, 0f);
		_Coin.GetComponent<Coin_Zen> ().InitiateLerp (RowNumber, columnIndex);
	}

}

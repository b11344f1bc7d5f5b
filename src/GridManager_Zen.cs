/*
 * Builds and recycles the staggered grid of cube rows. Start clears the static tables, which
 * outlive scene reloads, builds 14 rows and starts the game. GenerateRow appends a row of up to
 * four cubes, keying each by "row,column" in three tables. GridValues holds the cube value,
 * GridObjects the cube itself, and EnemyVaules holds 50 when the cell is free for spawns,
 * otherwise the cube value. DestroyRow lifts the oldest row away, drops its keys, stops whoever
 * stands on it, then appends a new row.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridManager_Zen : MonoBehaviour
{
    public GameObject CubePart;
    /// <summary>
    /// Index the next row will get, which is also the number of rows generated so far.
    /// </summary>
    public static int rowCount;
    /// <summary>
    /// Index of the row being removed. Starting at -3, the first two DestroyRow calls only add
    /// rows, so the grid grows from 14 to 16 live rows. From the third call on, row 0, then 1, and
    /// so on goes as each new row arrives.
    /// </summary>
    public  static int destroyCount;
    /// <summary>
    /// Every row ever generated, in order and never removed from the list, so rows[n] is row n.
    /// </summary>
    public static List<GameObject> rows = new List<GameObject>();

    public static Dictionary<string, int> GridValues = new Dictionary<string, int>();
    public static Dictionary<string, GameObject> GridObjects = new Dictionary<string, GameObject>();
    public static Dictionary<string, int> EnemyVaules = new Dictionary<string, int>();

    private static GridManager_Zen _instance;
    public GameManager_Zen _gameManager;

    void Start()
    {
        Application.targetFrameRate = 60;
        // Only the first instance is kept; the static methods parent new rows under it.
        if (_instance == null)
        {
            _instance = this;
        }
        GridValues.Clear();
        GridObjects.Clear();
        EnemyVaules.Clear();

        destroyCount = -3;
        rowCount = 0;
        rows.Clear();
        GenerateInitials();
        StartGame();
    }

    void StartGame()
    {
        _gameManager.StartGame();
    }

   

    void GenerateInitials()
    {
        for (int i = 0; i < 14; i++)
        {
            GenerateRow();
        }
    }

    public static void GenerateRow()
    {
        GameObject _row = new GameObject("GameObject");
        _row.name = rowCount.ToString();
        _row.transform.parent = _instance.transform;
        // Stays disabled until DestroyRow sets its endpoints and enables it.
        TweenPosition _tweenRow = _row.AddComponent<TweenPosition>();
        _tweenRow.ignoreTimeScale = false;
        _tweenRow.enabled = false;
        int _hollowCounter = 0;
        for (int i = 0; i < 4; i++)
        {
            GameObject _cube = null;
            // Past row 10, column 1 or 2 may be left out, with a 1-in-8 chance each and at most
            // once per row; no cube or keys exist for that gap.
            if (rowCount > 10 && _hollowCounter < 1 && Random.Range(0, 8) == 0&&i>0&&i<3)
            {
                _hollowCounter++;
            }
            else
            {
                // Even rows start at x = -2.445 and odd rows at -3.2, a stagger of 0.755. Each row
                // sits 0.922 lower and 0.752 further along -Z; row 2, column 1 lands at (-0.945,
                // -1.844, -1.504).
                if (rowCount % 2 == 0)
                {
                    Vector3 _startPos = new Vector3(-2.445f + (1.5f * i), -(rowCount * .922f), -0.752f * rowCount);
                    _cube = (GameObject)Instantiate(_instance.CubePart, _startPos, Quaternion.Euler(new Vector3(0, 45, 0)));
                }
                else
                {
                    Vector3 _startPos = new Vector3(-3.2f + (1.5f * i), -(rowCount * .922f), -0.752f * rowCount);
                    _cube = (GameObject)Instantiate(_instance.CubePart, _startPos, Quaternion.Euler(new Vector3(0, 45, 0)));
                }
                _cube.transform.parent = _row.transform;
                _cube.name = rowCount.ToString() + "," + i.ToString();
                _cube.GetComponent<Cube_Zen>().xIndex = rowCount;
                _cube.GetComponent<Cube_Zen>().yIndex = i;
                int _cubeValue = 1;

                // Past row 10, about one cube in 15 gets a value from 2 to 7, since the upper
                // bound is excluded; all others stay 1.
                if (rowCount > 10 && Random.Range(0, 15) == 7)
                {
                    _cubeValue = Random.Range(2, 8);
                }


                // Dictionary.Add throws on a duplicate key, so rowCount must never be reset
                // without also clearing these dictionaries. EnemyVaules is set, not added: an enemy
                // that hopped past the newest row may already have written this key.
                GridValues.Add(rowCount.ToString() + "," + i.ToString(), _cubeValue);
                GridObjects.Add(rowCount.ToString() + "," + i.ToString(), _cube);
                // 50 is the only value the spawners' DecidePos accepts, so cubes with values 2 to
                // 7 never receive enemies or power-ups.
                if (_cubeValue == 1)
                {
                    EnemyVaules[rowCount.ToString() + "," + i.ToString()] = 50;
                }
                else 
                {
                	EnemyVaules[rowCount.ToString() + "," + i.ToString()] = _cubeValue;
                }
                _cube.GetComponent<Cube_Zen>().AssignMaterials(_cubeValue);
            }
        }
        rows.Add(_row);
        rowCount++;
    }

  public static void DestroyRow()
    {
        destroyCount++;
        if (destroyCount >= 0)
        {
            TweenPosition _tweenPosition = rows[destroyCount].GetComponent<TweenPosition>();
            _tweenPosition.from = rows[destroyCount].transform.localPosition;
            // Lifts the row 8 units over 0.5 s; the Destroy below uses the same delay so the row
            // vanishes as the tween ends.
            _tweenPosition.to = rows[destroyCount].transform.localPosition + new Vector3(0, 8f, 0);
            _tweenPosition.duration = 0.5f;
            _tweenPosition.enabled = true;
            // Keys come from each cube's own indices, so a gap, which never had keys, is simply
            // not visited.
            for (int i = 0; i < rows[destroyCount].transform.childCount; i++)
            {
                Cube_Zen _cube = rows[destroyCount].transform.GetChild(i).GetComponent<Cube_Zen>();
                GridValues.Remove(_cube.xIndex.ToString() + "," + _cube.yIndex.ToString());
                GridObjects.Remove(_cube.xIndex.ToString() + "," + _cube.yIndex.ToString());
                EnemyVaules.Remove(_cube.xIndex.ToString() + "," + _cube.yIndex.ToString());
            }

            //send player and enemy to gameover
            for (int i = 0; i < rows[destroyCount].transform.childCount; i++)
            {
                // The second child of each cube holds what stands on it. A player there ends the
                // game, and each listed enemy type gets StopMovement(true). Other children go with
                // the row when it is destroyed.
                Transform _cube = rows[destroyCount].transform.GetChild(i).GetChild(1);
                for (int j = 0; j < _cube.childCount; j++)
                {
                    if (_cube.GetChild(j).gameObject == _instance._gameManager._player)
                    {

                        _instance._gameManager._player.GetComponent<Player_Zen>().GameOver();
                    }
                    else if (_cube.GetChild(j).GetComponent<Blobster_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Blobster_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Fruza_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Fruza_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Slicer_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Slicer_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Bob_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Bob_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Selubus_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Selubus_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Zeek_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Zeek_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Froster_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Froster_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Bomb_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Bomb_Zen>().StopMovement(true);
                    }
                    else if (_cube.GetChild(j).GetComponent<Ergan_Zen>())
                    {
                        _cube.GetChild(j).GetComponent<Ergan_Zen>().StopMovement(true);
                    }
                  


                }
            }

            Destroy(rows[destroyCount], 0.5f);
        }
        // Runs on every call, including the first two, which remove nothing.
        GenerateRow();
        }
}

/*
 * Spawns enemies on a timed loop. StartGame schedules Generate_Enemy one second ahead. Each pass
 * picks a random prefab index and instantiates it at y = 200. AssingBehaviour then matches the
 * clone's name to turn the enemy, pick its grid cell and call that enemy's Initilize, destroying
 * the enemy when no cell is found. The cell is a free one from DecidePos, or the player's own cell
 * for Buster. The pass reschedules itself every enemyGenerationGape seconds while
 * GameManager_Zen.isGamePlaying holds, and the Player_Zen._StopEnemy event turns spawning off.
 */
using UnityEngine;

public class Enemy_Generator_Zen : MonoBehaviour
{
    private string[] Enemy_DirectionType = new string[3] { "Horizontal", "Vertical", "Diagonal" };



        /// <summary>
        /// The switch in AssingBehaviour matches these prefab names plus the "(Clone)" suffix Unity
        /// gives instances, so renaming a prefab means renaming its case.
        /// </summary>
        public GameObject[] EnemyObj;
         public GameManager_Zen _gameManager;
        /// <summary>
        /// Prefab index for the current pass. DecideEnemyNumber sets it, and InstantiateEnemy and
        /// each Initilize call read it.
        /// </summary>
        public int enemyNumber;
        /// <summary>
        /// Set by stopGeneration and never cleared in this class, so once the stop event fires no
        /// further enemy is created.
        /// </summary>
        bool isCancelInvoke;
        /// <summary>
        /// Delay in seconds between spawn passes.
        /// </summary>
        public float enemyGenerationGape;



            void Start()
        {

        }

            /// <summary>
            /// GameManager_Zen calls this right after activating the object, so OnEnable has
            /// already subscribed to the stop event before the first pass, one second later.
            /// </summary>
            public void StartGame()
        {
            Invoke("Generate_Enemy", 1f);
        }


            void OnEnable()
        {
            // Paired with the removal in OnDisable so the static event stops reaching this
            // generator while it is disabled.
            Player_Zen._StopEnemy += stopGeneration;
        }

            void OnDisable()
        {
            Player_Zen._StopEnemy -= stopGeneration;
        }


            void Generate_Enemy()
        {
            // Returning here skips the Invoke below, so the loop ends and restarts only if
            // StartGame is called again.
            if (!GameManager_Zen.isGamePlaying)
            {
                return;
            }
            DecideEnemyNumber();
            InstantiateEnemy();
            Invoke("Generate_Enemy", enemyGenerationGape);
        }


            void DecideEnemyNumber()
        {
            // Integer Random.Range excludes the upper bound, so the index is always a valid
            // EnemyObj slot; with 10 prefabs it is 0 to 9.
            enemyNumber = Random.Range(0, EnemyObj.Length);
        }


            void InstantiateEnemy()
        {
            // Once the stop event has fired, this cancels any pending pass and creates nothing.
            if (isCancelInvoke)
            {
                CancelInvoke("Generate_Enemy");
                return;
            }
            // Spawned at y = 200, well away from the grid rows, which all sit at or below y = 0.
            GameObject _enemy = (GameObject)Instantiate(EnemyObj[enemyNumber], new Vector3(0, 200, 0), Quaternion.identity);
            AssingBehaviour(_enemy);
        }

            /// <summary>
            /// Returns a random cell as "x,y", or null when it is not free. Far rows are rowCount-6
            /// to rowCount-1, near rows rowCount-12 to rowCount-7; with rowCount 20 that is 14 to
            /// 19 or 8 to 13. rows[_xPos] works because rows keeps every generated row in order, so
            /// list index equals row number.
            /// </summary>
            string DecidePos(bool isFar)
        {
            int _xPos = 0;

            if (isFar)
            {
                _xPos = Random.Range(GridManager_Zen.rowCount - 6, GridManager_Zen.rowCount);
            }
            else 
            {
                _xPos = Random.Range(GridManager_Zen.rowCount - 12, GridManager_Zen.rowCount - 6);
            }
          

            // A random child cube is taken and its own yIndex read, because a row with a gap has
            // fewer than four children and child index then differs from column.
            int _childIndex = Random.Range(0, GridManager_Zen.rows[_xPos].transform.childCount);
            int _yPos = GridManager_Zen.rows[_xPos].transform.GetChild(_childIndex).GetComponent<Cube_Zen>().yIndex;
            int _enemyValue = 0;
            // Only cells valued 50 are free. Coins mark 15, special cubes hold 2 to 7, and a
            // missing key means the cell's row has been removed.
            if (GridManager_Zen.EnemyVaules.TryGetValue(_xPos.ToString() + "," + _yPos.ToString(), out _enemyValue))
            {
                if (_enemyValue == 50)
                {
                    return _xPos.ToString() + "," + _yPos.ToString();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                Debug.Log("coin No Data ");
                return null;
            }
        }

            void AssingBehaviour(GameObject _enemy)
        {
            // Each case turns the enemy to 135 degrees on Y, resolves a cell and splits "x,y" into
            // two ints. It then calls Initilize and stores this generator on the enemy.
            switch (_enemy.name)
            {
                case "Blobster_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
                    int blobsterXPos = 0;
                    int blobsterYPos = 0;

                    // These enemies go on the six newest rows; a null result destroys the fresh
                    // instance and ends the pass.
                    string _poss = DecidePos(true);
                    if (_poss == null)
                    {
                        Destroy(_enemy);
                        return;
                    }

                    blobsterXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
                    blobsterYPos = System.Convert.ToInt32(_poss.Split(',')[1]);


                    _enemy.GetComponent<Blobster_Zen>().Initilize(blobsterXPos, blobsterYPos, "Random", enemyNumber);
            _enemy.GetComponent<Blobster_Zen>()._enemyGenerator = this;
                    break;

                case "Fruza_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int fruzaXPos = 0;
            int fruzaYPos = 0;

             _poss = DecidePos(true);
            if (_poss == null)
            {
                Destroy(_enemy);
                return;
            }
            fruzaXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
            fruzaYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Fruza_Zen>().Initilize(fruzaXPos, fruzaYPos, "Random", enemyNumber);
            _enemy.GetComponent<Fruza_Zen>()._enemyGenerator = this;
                    break;

                case "Slicer_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int slicerXPos = 0;
            int slicerYPos = 0;

            _poss = DecidePos(true);
            if (_poss == null)
            {
                Destroy(_enemy);
                return;
            }
            slicerXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
            slicerYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Slicer_Zen>().Initilize(slicerXPos, slicerYPos, "Random", enemyNumber);
            _enemy.GetComponent<Slicer_Zen>()._enemyGenerator = this;
                    break;


                case "Bob_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int bobXPos = 0;
            int bobYPos = 0;

            _poss = DecidePos(true);
            if (_poss == null)
            {
                Destroy(_enemy);
                return;
            }
            bobXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
            bobYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Bob_Zen>().Initilize(bobXPos, bobYPos, "Random", enemyNumber);
            _enemy.GetComponent<Bob_Zen>()._enemyGenerator = this;
                    break;

                case "Selubus_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int selubusXPos = 0;
            int selubusYPos = 0;

             _poss = DecidePos(true);
            if (_poss == null)
            {
                Destroy(_enemy);
                return;
            }
            selubusXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
            selubusYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Selubus_Zen>().Initilize(selubusXPos, selubusYPos, "Random", enemyNumber);
            _enemy.GetComponent<Selubus_Zen>()._enemyGenerator = this;
                    break;

                case "Zeek_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int zeekXPos = 0;
            int zeekYPos = 0;

             _poss = DecidePos(true);
            if (_poss == null)
            {
                Destroy(_enemy);
                return;
            }
            zeekXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
            zeekYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Zeek_Zen>().Initilize(zeekXPos, zeekYPos, "Random", enemyNumber);
            _enemy.GetComponent<Zeek_Zen>()._enemyGenerator = this;
                    break;

                case "Froster_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int frosterXPos = 0;
            int frosterYPos = 0;

             _poss = DecidePos(true);
            if (_poss == null)
            {
                Destroy(_enemy);
                return;
            }
            frosterXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
            frosterYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Froster_Zen>().Initilize(frosterXPos, frosterYPos, "Random", enemyNumber);
            _enemy.GetComponent<Froster_Zen>()._enemyGenerator = this;
                    break;


                case "Bomb_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int bombXPos = 0;
            int bombYPos = 0;
                 _poss = DecidePos(true);
            if (_poss == null)
            {
                Destroy(_enemy);
                return;
            }
            bombXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
            bombYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Bomb_Zen>().Initilize(bombXPos, bombYPos, "Random", enemyNumber);
            _enemy.GetComponent<Bomb_Zen>()._enemyGenerator = this;
                    break;


                case "Buster_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
            int busterXPos = 0;
            int busterYPos = 0;
            // Buster takes the player's current cell instead of a random one; a null index from
            // getPlayerIndex discards it.
            string _playerIndex = _gameManager._player.GetComponent<Player_Zen>().getPlayerIndex();
            if (_playerIndex == null)
            {
                Destroy(_enemy);
                return;
            }
            busterXPos = System.Convert.ToInt32(_playerIndex.Split(',')[0]);
            busterYPos = System.Convert.ToInt32(_playerIndex.Split(',')[1]);
                    _enemy.GetComponent<Buster_Zen>().Initilize(busterXPos, busterYPos, "Random", enemyNumber);
             _enemy.GetComponent<Buster_Zen>()._enemyGenerator = this;
                    break;


                 case "Ergan_Zen(Clone)":
                    _enemy.transform.localEulerAngles = new Vector3(0, 135, 0);
                      int erganXPos = 0;
                     int erganYPos = 0;
                     // Ergan is the only enemy placed in the nearer band of rows and the only one
                     // given "Horizontal" instead of "Random".
                     _poss = DecidePos(false);
                    if (_poss == null)
                    {
                        Destroy(_enemy);
                        return;
                    }
                    erganXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
                    erganYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _enemy.GetComponent<Ergan_Zen>().Initilize(erganXPos, erganYPos, "Horizontal", enemyNumber);
              _enemy.GetComponent<Ergan_Zen>()._enemyGenerator = this;
                break;
            }
        }

            /// <summary>
            /// The level-clear argument is ignored; any stop event halts spawning the same way.
            /// </summary>
            void stopGeneration(bool _isLevelClear)
        {
            isCancelInvoke = true;
            CancelInvoke("Generate_Enemy");
        }



}

/*
 * Spawns power-ups on a timed loop. StartGame schedules Generate_PowerUp one second ahead. Each
 * pass picks a random prefab and instantiates it at y = 200. AssingBehaviour then places it on a
 * free cell among the six newest rows through PowerCommon.Initialize, destroying it when no cell
 * is free. The loop repeats every powerGenerationGape seconds while GameManager_Zen.isGamePlaying
 * holds, and the Player_Zen._StopEnemy event ends it.
 */
using UnityEngine;

public class Power_Generator_Zen : MonoBehaviour
{


    /// <summary>
    /// Of these prefabs, AssingBehaviour places only clones named Shield, Watch, FreezeBlast,
    /// Teleport or Rocket.
    /// </summary>
    public GameObject[] powerObj;
    public GameManager_Zen _gameManager;
        /// <summary>
        /// Index chosen for the current pass, also passed to Initialize.
        /// </summary>
        public int powerNumber;
        /// <summary>
        /// Latched by stopGeneration; nothing in this class clears it.
        /// </summary>
        bool isCancelInvoke;
        public float powerGenerationGape;



            void Start()
        {

        }

            public void StartGame()
        {
            // GameManager_Zen calls this just after activating the object, so OnEnable has
            // subscribed before the first pass fires.
            Invoke("Generate_PowerUp", 1f);
        }

            void OnEnable()
        {
            // Paired with the removal in OnDisable.
            Player_Zen._StopEnemy += stopGeneration;
        }

            void OnDisable()
        {
            Player_Zen._StopEnemy -= stopGeneration;
        }

            void Generate_PowerUp()
        {
            // No reschedule on this path, so a pass that finds the game stopped ends the loop.
            if (!GameManager_Zen.isGamePlaying)
            {
                return;
            }
            DecidePowerNumber();
            InstantiatePowerUp();
            Invoke("Generate_PowerUp", powerGenerationGape);
        }

            void DecidePowerNumber()
        {
            // Upper bound excluded: 5 prefabs give 0 to 4.
            powerNumber = Random.Range(0, powerObj.Length);
        }

            void InstantiatePowerUp()
        {
            if (isCancelInvoke)
            {
                CancelInvoke("Generate_PowerUp");
                return;
            }
            // Created at y = 200, away from the grid, before a cell is chosen.
            GameObject _power = (GameObject)Instantiate(powerObj[powerNumber], new Vector3(0, 200, 0), Quaternion.identity);
            AssingBehaviour(_power);
        }

            /// <summary>
            /// Far means rows rowCount-6 to rowCount-1, otherwise rowCount-12 to rowCount-7. A cell
            /// is returned as "x,y" only when EnemyVaules holds 50, so coins, special cubes and
            /// removed rows give null.
            /// </summary>
            string DecidePos(bool isFar)
        {
            int _xPos =0;
            if (isFar)
            {
                _xPos = Random.Range(GridManager_Zen.rowCount - 6, GridManager_Zen.rowCount);
            }
            else 
            {
                 _xPos = Random.Range(GridManager_Zen.rowCount - 12, GridManager_Zen.rowCount - 6);
            }
          
            // In a row with a gap, child index and column can differ, so the cube's own yIndex is
            // used.
            int _childIndex = Random.Range(0, GridManager_Zen.rows[_xPos].transform.childCount);
            int _yPos = GridManager_Zen.rows[_xPos].transform.GetChild(_childIndex).GetComponent<Cube_Zen>().yIndex;
            int _enemyValue =0;
            if (GridManager_Zen.EnemyVaules.TryGetValue(_xPos.ToString() + "," + _yPos.ToString(), out _enemyValue))
            {
                if (_enemyValue == 50)
                {
                    return _xPos.ToString() + "," + _yPos.ToString();
                }
                else
                {
                    Debug.Log("coin Value id 0 ");
                    return null;
                }
            }
            else
            {
                Debug.Log("coin No Data ");
                return null;
            }
        }

            void AssingBehaviour(GameObject _power)
        {
            int powerXPos =0;
            int powerYPos =0;
            string _poss=null;


            // Every case does the same work: pick a far cell, parse "x,y" with Split and
            // Convert.ToInt32, set up the PowerCommon component, and give it a reference back to
            // this generator.
            switch (_power.name)
            {
                case "Shield(Clone)":
                    powerXPos = 0;
                    powerYPos = 0;
                    _poss = DecidePos(true);
                    if (_poss == null)
                    {
                        Destroy(_power);
                        return;
                    }
                    powerXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
                    powerYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _power.GetComponent<PowerCommon>().Initialize(powerXPos, powerYPos, powerNumber);
             _power.GetComponent<PowerCommon>()._powerGenerator = this;
                    break;

                case "Watch(Clone)":
                    powerXPos = 0;
                    powerYPos = 0;
                    _poss = DecidePos(true);
                    if (_poss == null)
                    {
                        Destroy(_power);
                        return;
                    }
                    powerXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
                    powerYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _power.GetComponent<PowerCommon>().Initialize(powerXPos, powerYPos, powerNumber);
             _power.GetComponent<PowerCommon>()._powerGenerator = this;
                    break;

                case "FreezeBlast(Clone)":
                    powerXPos = 0;
                    powerYPos = 0;
                    _poss = DecidePos(true);
                    if (_poss == null)
                    {
                        Destroy(_power);
                        return;
                    }
                    powerXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
                    powerYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _power.GetComponent<PowerCommon>().Initialize(powerXPos, powerYPos, powerNumber);
             _power.GetComponent<PowerCommon>()._powerGenerator = this;
                    break;


                case "Teleport(Clone)":
                    powerXPos = 0;
                    powerYPos = 0;
                    _poss = DecidePos(true);
                    if (_poss == null)
                    {
                        Destroy(_power);
                        return;
                    }
                    powerXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
                    powerYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _power.GetComponent<PowerCommon>().Initialize(powerXPos, powerYPos, powerNumber);
             _power.GetComponent<PowerCommon>()._powerGenerator = this;
                    break;

                case "Rocket(Clone)":
                    powerXPos = 0;
                    powerYPos = 0;
                    _poss = DecidePos(true);
                    if (_poss == null)
                    {
                        Destroy(_power);
                        return;
                    }
                    powerXPos = System.Convert.ToInt32(_poss.Split(',')[0]);
                    powerYPos = System.Convert.ToInt32(_poss.Split(',')[1]);
                    _power.GetComponent<PowerCommon>().Initialize(powerXPos, powerYPos, powerNumber);
             _power.GetComponent<PowerCommon>()._powerGenerator = this;
                    break;
            }
        }

            /// <summary>
            /// The level-clear argument is not used; any stop event halts power-up spawning.
            /// </summary>
            void stopGeneration(bool _isLevelClear)
        {
            isCancelInvoke = true;
            CancelInvoke("Generate_PowerUp");
        }







}

/*
 * Runs a bomb enemy that drops onto a cube from 25 units above, lands, and explodes after a fuse.
 * While the game is playing, Update calls the thisUpdate step, which is used only for the drop and
 * for CharacterOut. After landing, Invoke timers play the inflation animation at 1.5 s and call
 * Blast at 2 s, both divided by enemyPowerSpeed. Freeze blasts and Player._StopEnemy cancel those
 * timers, and DeactivateFreezeBlast restarts them from the beginning. Blast resets state-2 cells
 * around the bomb to 1, except the player's cell, then frees its EnemyGridArray cell and removes
 * the object.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

    private delegate void ThisUpdate();
    private ThisUpdate thisUpdate;
    Vector3 StartPos, EndPos;
    float timer;
    int xPos, yPos;
    string currentDir;
    string DirectionType;
    bool isCollidedWithPlayer = false;
    public Enemy_Generator _enemyGenerator;
    public GameObject shadowPrefab;
    GameObject _shadow;
    public AudioClip JumpSound;
    public AudioClip bombTickingSound;
    public AudioClip BlastSound;
    public GameObject BlasParticlePrefab;
    public GameObject lightParticlePrefab;
    public GameObject BombDeadPrefab;
    public Material bombParticleMaterial;
    public int enemyNumber;
    public float yDifference;
    bool isFreezeBlast = false;
    public GameObject IceCube;
    void Start() {

    }
    void OnEnable() {
        Player._StopEnemy += StopMovement;
    }

    void OnDisable() {
        Player._StopEnemy -= StopMovement;
    }

    /// <summary>
    /// Same grid rules as other enemies: only the EnemyGridArray write is range-checked, and
    /// Cube_ObjectArray is indexed directly.
    /// </summary>
    public void Initilize(int _xPos, int _yPos, string _directionType,int _enemyNumber)
    {
        timer = 0f;
        xPos = _xPos;
        yPos = _yPos;
        enemyNumber = _enemyNumber;
        if (xPos >= 0 && yPos >= 0)
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
        }
        // The bomb starts 25 units above its cube and falls onto it.
        StartPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0, 25f, 0);
        transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
        EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
        DirectionType = _directionType;
        _shadow = Instantiate(shadowPrefab) as GameObject;
        // The landing height depends on whether the cube is pressed: 0.478 above the cube's
        // transform if it is, 0.594 if not.
        if (Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().isPressed)
        {
            EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0f, 0.478f, 0);
        }
        else
        {
            EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0f, 0.594f, 0);
        }
        
        Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().setShadowPos(_shadow);
        // The bomb hangs still for 0.5 s. If the game is not playing when the Invoke fires, it
        // never starts falling.
        Invoke("AssignIntialUpdate",0.5f);
    }

    void AssignIntialUpdate()
    {
        if (Game_Manager.isGamePlaying)
        {
            thisUpdate = initialMovement;
        }
    }

    void Update()
    {
        if (!Game_Manager.isGamePlaying)
        {
            return;
        }
        if (thisUpdate != null) thisUpdate();
    }

    public void CollideWithPlayer()
    {
        isCollidedWithPlayer = true;        
    }

    /// <summary>
    /// Cancelling the fuse timers means a stopped bomb never inflates or explodes.
    /// </summary>
    void StopMovement(bool isLevelClear)
    {
        if (isLevelClear)
        {
            thisUpdate = CharacterOut;
        }
        else
        {
            thisUpdate = null;
        }
        
        CancelInvoke("PlayInflationAnimation");
        CancelInvoke("Blast");
        CancelInvoke("DeactivateFreezeBlast");
        animation.Stop();
    }

    void CharacterOut()
    {
        transform.position -= new Vector3(0, 0.2f, 0);
        if (transform.position.y < -20)
        {
            DestoryThis();
        }
    }

    void initialMovement()
    {
        if (timer < 1)
        {
            // A step of 0.03 makes the drop take about 34 frames at speed 1, much faster than the
            // other enemy's rise.
            timer += 0.03f*PowerUpManager.enemyPowerSpeed;
            transform.position = Vector3.Lerp(StartPos, EndPos, timer);

        }
        else
        {
            // The final position is taken from the cube child rather than EndPos.
            transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
            Destroy(_shadow);
            // The BOMB tag is set only once the bomb has landed.
            transform.tag = "BOMB";
            // With thisUpdate null, a FreezeBlastCall after landing freezes the bomb at once.
            thisUpdate = null;
            if (!isFreezeBlast)
            {
                PlayAnimation("Fire",0.4f);

                if (PlayerPrefs.GetInt("Sound",1) == 1)
                {
                    audio.PlayOneShot(bombTickingSound);
                }
                // The fuse shortens with power speed. For example, at speed 2 the inflation starts
                // at 0.75 s and the blast comes at 1 s.
                Invoke("PlayInflationAnimation", 1.5f / PowerUpManager.enemyPowerSpeed);
                Invoke("Blast", 2f / PowerUpManager.enemyPowerSpeed);
                if (lightParticlePrefab)
                {
                    lightParticlePrefab.SetActive(true);
                }
            }
            else
            {
                IntitateIceCube();
            }

        }
    }

    /// <summary>
    /// During the drop thisUpdate is initialMovement, so the freeze waits until landing. Before
    /// AssignIntialUpdate fires, thisUpdate is also null, so the freeze starts at once.
    /// </summary>
    public void FreezeBlastCall()
    {
        isFreezeBlast = true;
        if (thisUpdate == null)
        {
            IntitateIceCube();
        }

    }

    void IntitateIceCube()
    {
        StopMovement(false);
        collider.enabled = false;
        IceCube.SetActive(true);
        Invoke("DeactivateFreezeBlast", 3f);
        CancelInvoke("PlayInflationAnimation");
        CancelInvoke("Blast");
    }

    /// <summary>
    /// Thawing restarts the whole fuse, so a frozen bomb again waits the full 2 / enemyPowerSpeed
    /// seconds before Blast.
    /// </summary>
    void DeactivateFreezeBlast()
    {
        if (IceCube)
            IceCube.SetActive(false);
        isFreezeBlast = false;
        collider.enabled = true;
        PlayAnimation("Fire", 0.4f);

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            audio.PlayOneShot(bombTickingSound);
        }
        Invoke("PlayInflationAnimation", 1.5f / PowerUpManager.enemyPowerSpeed);
        Invoke("Blast", 2f / PowerUpManager.enemyPowerSpeed);
        if (lightParticlePrefab)
        {
            lightParticlePrefab.SetActive(true);
        }
    }

    /// <summary>
    /// Skipped if the game stopped between scheduling and firing.
    /// </summary>
    void PlayInflationAnimation()
    {
        if (!Game_Manager.isGamePlaying)
        {
            return;
        }
        PlayAnimation("Inflation",1f);
    }

    void PlayAnimation(string animationName, float animationSpeed)
    {
        animation[animationName].speed = animationSpeed*PowerUpManager.enemyPowerSpeed;
        if (animation.isPlaying)
        {
            animation.Stop();
        }
        animation.Play(animationName);
    }


    /// <summary>
    /// Hits its own cell and four neighbours chosen by row parity. On an even row these are
    /// (r+1,c+1), (r−1,c), (r+1,c) and (r−1,c+1); on an odd row they are (r+1,c), (r−1,c−1),
    /// (r+1,c−1) and (r−1,c). For example, a bomb at (2,3) hits (3,4), (1,3), (3,3) and (1,4).
    /// Bounds checks skip neighbours off the array.
    /// </summary>
    void Blast()
    {
        if (!Game_Manager.isGamePlaying)
        {
            return;
        }
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            audio.PlayOneShot(BlastSound);
        }
       
        int myRow = xPos;
        int myColumn = yPos;
        GameObject particleInstance = Instantiate(BombDeadPrefab) as GameObject;
        particleInstance.GetComponent<ParticleSystem>().renderer.material = bombParticleMaterial;
        particleInstance.transform.localPosition = transform.position + new Vector3(0, 0.5f, 0);
        Destroy(particleInstance, 2f);
        IntiateParticles(myRow, myColumn);
        if (myRow % 2 == 0)
        {
            if ((myRow+1) < Level_Generation.CubeArray.GetLength(0) && (myRow+1) >= 0 && (myColumn + 1) < Level_Generation.CubeArray.GetLength(1) && (myColumn + 1) >= 0)
            {
                IntiateParticles(myRow + 1, myColumn + 1);
            }
            if ((myRow-1) < Level_Generation.CubeArray.GetLength(0) && (myRow-1) >= 0 && (myColumn) < Level_Generation.CubeArray.GetLength(1) && (myColumn) >= 0)
            {
                IntiateParticles(myRow - 1, myColumn);
            }
            if ((myRow +1)< Level_Generation.CubeArray.GetLength(0) && (myRow+1) >= 0 && (myColumn) < Level_Generation.CubeArray.GetLength(1) && (myColumn) >= 0)
            {
                IntiateParticles(myRow + 1, myColumn);
            }
            if ((myRow-1) < Level_Generation.CubeArray.GetLength(0) && (myRow-1) >= 0 && (myColumn+1) < Level_Generation.CubeArray.GetLength(1) && (myColumn+1) >= 0)
            {
                IntiateParticles(myRow - 1, myColumn + 1);
            }
        }
        else
        {
            if ((myRow +1)< Level_Generation.CubeArray.GetLength(0) && (myRow+1) >= 0 && (myColumn) < Level_Generation.CubeArray.GetLength(1) && (myColumn) >= 0)
            {
                IntiateParticles(myRow + 1, myColumn);
            }
            if ((myRow-1) < Level_Generation.CubeArray.GetLength(0) && (myRow-1) >= 0 && (myColumn-1) < Level_Generation.CubeArray.GetLength(1) && (myColumn-1) >= 0)
            {
                IntiateParticles(myRow - 1, myColumn - 1);
            }
            if ((myRow+1) < Level_Generation.CubeArray.GetLength(0) && (myRow+1) >= 0 && (myColumn - 1) < Level_Generation.CubeArray.GetLength(1) && (myColumn -1) >= 0)
            {
                IntiateParticles(myRow + 1, myColumn - 1);
            }
            if ((myRow - 1) < Level_Generation.CubeArray.GetLength(0) && (myRow-1) >= 0 && (myColumn) < Level_Generation.CubeArray.GetLength(1) && (myColumn) >= 0)
            {
                IntiateParticles(myRow - 1, myColumn);
            }
        }        
        DestoryThis();
    }

    /// <summary>
    /// playerIndex is compared as the string "row,column", so the player's own cell keeps value 2.
    /// Any other 2 becomes 1 and its cube is unselected. Particles then appear only on cells whose
    /// value is 1 or 2, so 0 cells get none.
    /// </summary>
    void IntiateParticles(int row,int column)
    {
        string playerIndex = _enemyGenerator.getPlayerIndex();
        if (Level_Generation.CubeArray[row, column] == 2 && playerIndex != (row.ToString() + "," + column.ToString()))
        {
            Level_Generation.CubeArray[row, column] = 1;
            Level_Generation.Cube_ObjectArray[row, column].GetComponent<Cube>().unSelectCube();
        }
        if (Level_Generation.CubeArray[row, column] == 1 || Level_Generation.CubeArray[row, column] == 2)
        {
            GameObject particleInstance = Instantiate(BlasParticlePrefab) as GameObject;
            particleInstance.transform.localPosition = Level_Generation.Cube_ObjectArray[row, column].transform.localPosition + new Vector3(0f, 0.6f, 0);
            Destroy(particleInstance, 0.7f);
        }
    }

    /// <summary>
    /// Plays the death effect and reports the achievement, but does not remove the bomb.
    /// </summary>
    public void IntitateParticles()
    {
        GameObject particleInstance = Instantiate(BombDeadPrefab) as GameObject;
        particleInstance.GetComponent<ParticleSystem>().renderer.material = bombParticleMaterial;
        particleInstance.transform.localPosition = transform.position + new Vector3(0, 0.5f, 0);
        Destroy(particleInstance, 2f);
        Leaderboard.ReportAchievement("destroy_any_enemy");
    }

    /// <summary>
    /// The collider is removed at once so the bomb stops interacting. Cancelling every timer stops
    /// a pending Blast from firing a second time.
    /// </summary>
    public void DestoryThis()
    {
        Level_Generation.EnemyGridArray[xPos, yPos] = 50;   
        Destroy(gameObject.collider);
        CancelInvoke("PlayInflationAnimation");
        CancelInvoke("Blast");
        CancelInvoke("DeactivateFreezeBlast");
        
        if (_shadow)
        {
            Destroy(_shadow);
        }
        // Destroy is deferred to the end of the frame, so childCount stays the same and the index
        // loop reaches every child.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        // Destroying the object itself only after 2 s keeps its AudioSource alive, so a
        // PlayOneShot started in Blast can keep playing.
        Destroy(gameObject,2f);
    }

}

/*
 * Runs one grid enemy from spawn to removal. Initilize places it on a cube, writes its number into
 * Level_Generation.EnemyGridArray, and after 0.5 s lets it rise out of the cube. While
 * Game_Manager.isGamePlaying, Update calls whichever step method thisUpdate holds. That step moves
 * from initialMovement to Character_Movement hops, to null while a SetDirection coroutine blinks
 * and picks the next cell, and to CharacterOut for a fall. The enemy writes its number into the
 * cell it targets and 50 into cells it leaves, and treats any other value as occupied.
 * Player._StopEnemy events and freeze blasts interrupt this cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bob : MonoBehaviour {

    private delegate void ThisUpdate();
    /// <summary>
    /// The step that Update calls each frame. Null means the enemy is idle: waiting on a coroutine,
    /// frozen or stopped.
    /// </summary>
    private ThisUpdate thisUpdate;
    public Vector3 StartPos, EndPos;
    /// <summary>
    /// Interpolation parameter for the current move. Step methods add 0.01 × enemyPowerSpeed per
    /// frame and treat 1 as arrival, so at speed 1 a move takes 100 frames.
    /// </summary>
    public float timer;
    /// <summary>
    /// Grid indices can go negative or past the array bounds when the enemy steps off the grid,
    /// which is why most array accesses below are range-checked. The old values are restored when a
    /// step is blocked.
    /// </summary>
    int xPos, yPos, oldXpos, oldYpos;
    string currentDir;
    /// <summary>
    /// Compared as a string in setNextStep, and SetDirection can overwrite it after blocked
    /// attempts.
    /// </summary>
    string DirectionType;
    bool isCollidedWithPlayer = false;
    public Enemy_Generator _enemyGenerator;
    public GameObject shadowPrefab;
    GameObject _shadow;
    public GameObject IntialParticlePrefab;
    public AudioClip moaningSound;
    public int enemyNumber;
    /// <summary>
    /// Counts blocked attempts since the last landing. It is reset in Character_Movement, and at 3
    /// SetDirection switches DirectionType to GridOut.
    /// </summary>
    public int iterationCount = 0;
    /// <summary>
    /// Height added to a cube child's position so the enemy stands on top of the cube.
    /// </summary>
    public float yDifference;
    public GameObject deadParticlesPrefab;
    /// <summary>
    /// Set by FreezeBlastCall and checked when a move finishes, so the freeze waits for the current
    /// motion to end.
    /// </summary>
    bool isFreezeBlast = false;
    public GameObject IceCube;
    void Start() {
        // Starts a sound loop in which PlayMoaningSound re-Invokes itself. Only StopMovement
        // cancels it.
        Invoke("PlayMoaningSound",2f);
    }
    void OnEnable() {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
        // disabled or destroyed enemy.
        Player._StopEnemy += StopMovement;
    }

    void OnDisable() {
        Player._StopEnemy -= StopMovement;
    }

    /// <summary>
    /// Call right after spawning. Only the EnemyGridArray write is guarded, because the other
    /// lookups index Cube_ObjectArray directly with the given position.
    /// </summary>
    public void Initilize(int _xPos,int _yPos, string _directionType,int _enemyNumber)
    {
        timer = 0f;
        xPos = _xPos;
        yPos = _yPos;
        enemyNumber = _enemyNumber;
        if (xPos >= 0 && yPos >= 0)
        {
          Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
        }
        // StartPos sits 0.93 below the cube, so initialMovement lerps the enemy up and out of it.
        StartPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position  + new Vector3(0,-0.93f,0);        
        // Parenting to the cube child makes the enemy follow that child's movement.
        transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
        EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
        DirectionType = _directionType;
        _shadow = Instantiate(shadowPrefab) as GameObject;
        Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().setShadowPos(_shadow);
        // thisUpdate stays null for 0.5 s, so the enemy holds still while the cube shakes. If the
        // game is not playing when the Invoke fires, no movement is assigned.
        Invoke("AssignIntialUpdate", 0.5f);
        Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<ShakeEffect>().enabled = true;
        GameObject particleInstance = Instantiate(IntialParticlePrefab) as GameObject;
        particleInstance.transform.localPosition = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0, 0.6f, 0);
        // Lifetime shrinks as enemyPowerSpeed grows. For example, speed 2 gives 2 / 2 = 1 s.
        Destroy(particleInstance, 2/PowerUpManager.enemyPowerSpeed);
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
        // Character_Movement reads this flag when the current hop lands. The object is destroyed
        // 3.1 s later either way.
        isCollidedWithPlayer = true;
        Invoke("DestoryThis", 3.1f);
       
    }

    /// <summary>
    /// Handler for Player._StopEnemy. A level clear makes the enemy fall away through CharacterOut;
    /// otherwise it stops in place. StopAllCoroutines cancels a pending SetDirection, so no later
    /// grid writes happen.
    /// </summary>
    void StopMovement(bool isLevelClear)
    {
        if (isLevelClear)
        {
            thisUpdate = CharacterOut;
            // Without this cancel, a pending thaw would replace CharacterOut with
            // Character_Movement.
            CancelInvoke("DeactivateFreezeBlast");
        }
        else
        { thisUpdate = null; }
        
        StopAllCoroutines();
        animation.Stop();
        CancelInvoke("PlayMoaningSound");        
    }

    void PlayAnimation(string animationName,float animationSpeed)
    {
        // Speed is scaled by the power speed. For example, 0.5 × 2 plays at 1.
        animation[animationName].speed = animationSpeed*PowerUpManager.enemyPowerSpeed;
        if (animation.isPlaying)
        {
            animation.Stop();
        }
        animation.Play(animationName);
    }

    void PlayMoaningSound()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            if (moaningSound)
                audio.PlayOneShot(moaningSound);
        }
        // The int overload of Random.Range excludes the maximum, so the next moan comes after 1 to
        // 4 whole seconds.
        Invoke("PlayMoaningSound",UnityEngine.Random.Range(1,5));
    }

    /// <summary>
    /// If the enemy is idle the freeze starts at once. Otherwise initialMovement or
    /// Character_Movement sees the flag when its move ends.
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
        // Setting timer to 2 means that, once DeactivateFreezeBlast sets Character_Movement, the
        // timer < 1 test fails at once. The enemy then goes straight to the arrival branch and
        // picks a new step instead of replaying a hop.
        timer = 2f;
        // This nulls thisUpdate and stops coroutines, so a pending SetDirection cannot move the
        // frozen enemy.
        StopMovement(false);
        collider.enabled = false;
        IceCube.SetActive(true);
        Invoke("DeactivateFreezeBlast", 3f);
        
    }

    void DeactivateFreezeBlast()
    {
        IceCube.SetActive(false);
        isFreezeBlast = false;
        collider.enabled = true;
        // Because timer is still 2, this resumes directly in the arrival logic.
        thisUpdate = Character_Movement;
    }
    void initialMovement()
    {
        if (timer < 1)
        {
            timer += 0.01f*PowerUpManager.enemyPowerSpeed;

            transform.position = Vector3.Lerp(StartPos, EndPos, timer);

        }
        else
        {
            // The rise is complete. The cube stops shaking and the spawn shadow goes.
            Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<ShakeEffect>().enabled = false;
            Destroy(_shadow);
            if (isFreezeBlast)
            {
                IntitateIceCube();
            }
            else
            {
                thisUpdate = Character_Movement;
            }
        }
    }


    /// <summary>
    /// Each frame moves along an arc from StartPos to EndPos. On arrival it settles the enemy, then
    /// decides whether it fell off, hit the player, freezes, or schedules the next step.
    /// </summary>
    void Character_Movement()
    {
        if (timer < 1)
        {
            timer += 0.01f*PowerUpManager.enemyPowerSpeed;
            // The arc peaks 1.5 units above the straight path at timer 0.5.
            transform.position = SampleParabola(StartPos, EndPos, 1.5f, timer);
        }
        else
        {
            // When landing on a real cube, the cube child's current position is used instead of
            // EndPos, so the enemy lands where the child is now.
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.CubeArray[xPos, yPos] != 0)
            {
                transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
            }
            else
            {
                transform.position = EndPos;
            }
            bool isOutside = Check_OutOfArea();
            if (isOutside)
            {
                if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
                {
                    // When the cell inside the grid is a 0 cube, it is freed before the fall.
                    // Off-grid positions have no cell to free.
                    Level_Generation.EnemyGridArray[xPos, yPos] = 50;
                }
                thisUpdate = CharacterOut;
            }
            else
            {
                if (isCollidedWithPlayer)
                {
                   if (xPos >= 0 && yPos >= 0)
                   {
                        // The cell is claimed again under this enemy's number before it stops.
                        Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
                   }
                    StopMovement(false);
                }
                else
                {
                    // Clearing thisUpdate keeps Character_Movement from running again while
                    // SetDirection waits through its 0.5 s blink.
                    thisUpdate = null;
                    // Resetting here means only blocks that follow one another without a landing
                    // add up to the switch to GridOut.
                    iterationCount = 0;
                    if (isFreezeBlast)
                    {
                        IntitateIceCube();
                    }
                    else
                    {
                        timer = 0;
                        setNextStep();
                    }
                }
               
            }

        }
    }

    /// <summary>
    /// Turns DirectionType and the parity of xPos into SetDirection arguments. The yIncrement
    /// depends on whether the row is even. For example, Horizontal from an even row steps (x+1,
    /// y+1), and from an odd row it steps (x+1, y).
    /// </summary>
    void setNextStep()
    {
        if (DirectionType == "Horizontal")
        {
            if (xPos % 2 == 0)
            {
                StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135f, 0)));
            }
            else
            {
                StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135f, 0)));
            }
        }
        else if (DirectionType == "Vertical")
        {
            if (xPos % 2 == 0)
            {
                StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225f, 0)));
            }
            else
            {
                StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225f, 0)));
            }
        }
        else if (DirectionType == "Diagonal")
        {
            // Diagonal alternates between the Horizontal and the Vertical step. Because currentDir
            // starts null, the first step takes the down branch.
            if (currentDir == "down")
            {
                currentDir = "right";
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135f, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135f, 0)));
                }

            }
            else
            {
                currentDir = "down";
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225f, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225f, 0)));
                }
            }
        }
        else if (DirectionType == "Random")
        {
            // Random.Range(0, 4) yields 0 to 3. Cases 0 and 1 match Horizontal and Vertical. Cases
            // 2 and 3 step x−1, with the y change chosen by row parity.
            int randNum = UnityEngine.Random.Range(0, 4);
            if (randNum == 0)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135f, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135f, 0)));
                }
            }
            else if (randNum == 1)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225f, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225f, 0)));
                }
            }
            else if (randNum == 2)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(-1, 1,1,-1, 0,new Vector3(0, 315f, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(-1, 1,1,-1, -1, new Vector3(0, 315f, 0)));
                }
            }
            else if (randNum == 3)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(1, 1,1,-1, 1, new Vector3(0, 45f, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(1, 1,1,-1, 0, new Vector3(0, 45f, 0)));
                }
            }
        }
        else if (DirectionType == "GridOut")
        {
            // GridOut jumps straight past the last row in one step. For example, with 6 rows and
            // xPos 2, rowsLeft is 4, so xPos becomes 6 and the z offset scales by -4.
            int rowsLeft = Level_Generation.CubeArray.GetLength(0) - xPos;
            StartCoroutine(SetDirection(1, 1, -1*rowsLeft, rowsLeft, 1, new Vector3(0, 135f, 0)));
        }
    }

    /// <summary>
    /// The sign arguments scale the fixed world offset used when the target is off the grid or a 0
    /// cube. The increments move the grid indices, and forward sets the facing.
    /// </summary>
    IEnumerator SetDirection(int xSign,int ySign,int zSign,int xIncrement,int yIncrement, Vector3 forward)
    {
        PlayAnimation("EyeBlink", 0.5f);
        // After the wait, the freeze and game state are checked again, because either may have
        // changed during the blink.
        yield return new WaitForSeconds(0.5f);
        if (!isFreezeBlast && Game_Manager.isGamePlaying)
        {
             oldXpos = xPos;
             oldYpos = yPos;
             xPos += xIncrement;
             yPos += yIncrement;
            // The target is occupied by another enemy, so the enemy reverts and tries another
            // direction. After 3 consecutive blocks it switches to GridOut.
            if (xPos>=0 && yPos>=0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.EnemyGridArray[xPos, yPos] != 50)
            {
                xPos = oldXpos;
                yPos = oldYpos;
                // Diagonal, Random and GridOut fall back to Horizontal, while Horizontal and
                // Vertical swap with each other. A blocked GridOut still returns to GridOut once
                // iterationCount reaches 3.
                if (DirectionType != "Horizontal" && DirectionType != "Vertical")
                { DirectionType = "Horizontal"; }
                else if (DirectionType == "Horizontal")
                { DirectionType = "Vertical"; }
                else if (DirectionType == "Vertical")
                { DirectionType = "Horizontal"; }
                iterationCount++;
                if(iterationCount >= 3){
                    DirectionType = "GridOut";
                }
                // This starts a new coroutine, so each retry costs another 0.5 s blink.
                setNextStep();
                yield break;
            }
            // The next hop starts where the last one was meant to end.
            StartPos = EndPos;
            // Off the grid there is no cube to follow, so the enemy is unparented and EndPos moves
            // by a fixed world step.
            if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
            {
                transform.parent = null;
                EndPos += new Vector3(0.752f*xSign, 0.922f *ySign,0.752f *zSign);
            }
            else if (Level_Generation.CubeArray[xPos, yPos] == 0)
            {
                transform.parent = null;
                EndPos += new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
            }
            else
            {
                transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
                EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);

            }

            transform.eulerAngles = forward;
            thisUpdate = Character_Movement;
            PlayAnimation("Jump", 0.5f);
            // The new cell is claimed before the old one is freed.
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
            {
                Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
            }
            Level_Generation.EnemyGridArray[oldXpos, oldYpos] = 50;
        }

    }

    /// <summary>
    /// True when the position is outside the array or on a cube whose value is 0. Both cases send
    /// the enemy into CharacterOut.
    /// </summary>
    bool Check_OutOfArea()
    {
        if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
        {
            return true;
        }
        if (Level_Generation.CubeArray[xPos, yPos] == 0)
        {
            return true;
        }

        return false;

    }

    void CharacterOut()
    {
        // Falls 0.2 per frame, so from height 0 it reaches −20 in about 100 frames and is then
        // removed.
        transform.position -= new Vector3(0,0.2f,0);
        if (transform.position.y < -20)
        {
            DestoryThis();
        }
    }

    /// <summary>
    /// Plays the death effect and reports the achievement, but does not remove the enemy.
    /// </summary>
    public void IntitateParticles()
    {
        GameObject particleInstance = Instantiate(deadParticlesPrefab) as GameObject;
        particleInstance.transform.position = transform.position+new Vector3(0f,0.2f,0f);
        Destroy(particleInstance, 3f);
        Leaderboard.ReportAchievement("destroy_any_enemy");
    }

    /// <summary>
    /// The range checks are needed because CharacterOut calls this after the enemy has left the
    /// grid. The shake is turned off only on cubes whose value is 1 or 2.
    /// </summary>
    public void DestoryThis() {
        if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
        {
            if (Level_Generation.CubeArray[xPos, yPos] == 1 || Level_Generation.CubeArray[xPos, yPos] == 2)
            {
                Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<ShakeEffect>().enabled = false;
            }
        }
        if (_shadow)
        {
            Destroy(_shadow);
        }
        if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = 50;
        }
        Destroy(gameObject);
	}

    /// <summary>
    /// Lerps linearly and adds sin(tπ) × height straight up. For example, t = 0 and t = 1 give
    /// start and end exactly, and t = 0.5 adds the full 1.5.
    /// </summary>
    Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
    {
        Vector3 travelDirection = end - start;
        Vector3 levelDirection = Vector3.up;
        Vector3 nextPos = start + t * travelDirection;
        nextPos += Mathf.Sin(t * Mathf.PI) * height * levelDirection.normalized;
        return nextPos;
    }
}

/*
 * Drives one hopping enemy on the level's tile grid as a small state machine, where Update runs
 * whichever method thisUpdate holds while the game is playing. Initilize places it above a cube,
 * and half a second later initialMovement drops it into place. From then on, Character_Movement
 * animates each hop along a parabola. On landing it either sends the enemy into CharacterOut if
 * the tile is missing, or fires a fireball and, unless frozen, has setNextStep start a
 * SetDirection coroutine for the next hop. Occupancy is shared through
 * Level_Generation.EnemyGridArray, where a cell holds the enemy's number while occupied and 50
 * once vacated.
 */
using System;
using System.Collections;
using UnityEngine;

//////////////////////////////////
/// \file
/// \brief Movement Pattern of enemy 
//////////////////////////////////
public class Selubus : MonoBehaviour
{
    /// <summary>
    /// Signature of the per-frame state handlers; the field below holds the current state, and null
    /// means idle until a coroutine or invoke assigns a new one.
    /// </summary>
    private delegate void ThisUpdate();

    private ThisUpdate thisUpdate;
    private Vector3 StartPos;
    private Vector3 EndPos;
    /// <summary>
    /// Progress through the current move, from 0 to 1, shared by initialMovement,
    /// Character_Movement and the freeze logic; a value of 1 or more means the enemy has landed.
    /// </summary>
    private float timer;
    /// <summary>
    /// Grid cell the enemy occupies; it can lie outside the grid bounds after a jump off the edge,
    /// which is why most index uses are guarded.
    /// </summary>
    private int xPos;
    private int yPos;
    private int oldXpos;
    private int oldYpos;
    /// <summary>
    /// Used only by the Diagonal pattern; it starts null, so the first Diagonal hop takes the
    /// "down" branch.
    /// </summary>
    private string currentDir;
    /// <summary>
    /// Movement pattern read by setNextStep; SetDirection rewrites it when a hop is blocked.
    /// </summary>
    private string DirectionType;
    private bool isCollidedWithPlayer;
    public Enemy_Generator _enemyGenerator;
    public GameObject shadowPrefab;
    private GameObject _shadow;
    public AudioClip JumpSound;
    public AudioClip FireSound;
    public int enemyNumber;
    /// <summary>
    /// Counts consecutive blocked hop attempts; it is reset to 0 at each landing and switches the
    /// pattern to GridOut when it reaches 3.
    /// </summary>
    public int iterationCount;
    public GameObject fireBallPlace;
    public GameObject FireBallPrefab;
    public float yDifference;
    public GameObject deadParticlesPrefab;
    private bool isFreezeBlast;
    public GameObject IceCube;

    private void Start()
    {
    }

    private void OnEnable()
    {
        Player._StopEnemy += StopMovement; // Subscribe Event
    }

    private void OnDisable()
    {
        Player._StopEnemy -= StopMovement; // Unsubscribe Event
    }

    private void PlayAnimation(string animationName, float animationSpeed)
    {
        // Speed is scaled by the same global enemy power speed as the movement timers; any clip in
        // progress is stopped before the named one is started.
        transform.GetChild(0).GetComponent<Animation>()[animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed; // Modify Speed
        if (transform.GetChild(0).GetComponent<Animation>().isPlaying)
        {
            transform.GetChild(0).GetComponent<Animation>().Stop();
        }
        transform.GetChild(0).GetComponent<Animation>().Play(animationName);
    }

    /// <summary>
    /// Parameter set of enemy.
    /// </summary>
    /// <param name="_xPos"></param>
    /// <param name="_yPos"></param>
    /// <param name="_directionType"></param>
    /// <param name="_enemyNumber"></param>
    public void Initilize(int _xPos, int _yPos, string _directionType, int _enemyNumber)
    {
        timer = 0;
        xPos = _xPos;
        yPos = _yPos;
        enemyNumber = _enemyNumber;

        // Negative coordinates skip the occupancy write.
        if (xPos >= 0 && yPos >= 0)
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
        }

        StartPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0, 8, 0); //Initialy from sky
        // Parenting to the cube's child makes the enemy follow that object while it stands on the
        // tile.
        transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
        // Example: with yDifference 0.5, the drop runs from 8 units above the cube down to half a
        // unit above the cube child.
        EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
        DirectionType = _directionType;

        PlayAnimation("Drop", 0.5f);

        _shadow = Instantiate(shadowPrefab) as GameObject;
        Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().setShadowPos(_shadow);
        // thisUpdate stays null for the first half second, so the enemy hangs at StartPos; if the
        // game is not playing when the invoke fires, no state is ever assigned.
        Invoke("AssignIntialUpdate", 0.5f);
    }

    private void AssignIntialUpdate()
    {
        if (Game_Manager.isGamePlaying) 
            thisUpdate = initialMovement; 
    }

    private void Update()
    {
        if (!Game_Manager.isGamePlaying)
        {
            return;
        }

        // A null state means idle, for example while a SetDirection coroutine waits out its delay.
        if (thisUpdate != null) thisUpdate();
    }

    public void CollideWithPlayer()
    {
        isCollidedWithPlayer = true;
        // The flag is read when the current hop lands, which halts the enemy there; destruction
        // follows after 3 seconds either way.
        Invoke("DestoryThis", 3);
    }

    private void StopMovement(bool isLevelClear)
    {
        // On level clear the enemy falls away through CharacterOut. The pending unfreeze is
        // cancelled because DeactivateFreezeBlast would otherwise overwrite thisUpdate with
        // Character_Movement.
        if (isLevelClear)
        {
            thisUpdate = CharacterOut;
            CancelInvoke("DeactivateFreezeBlast");
        }
        else
        {
            thisUpdate = null;
        }
        // Stopping coroutines cancels any SetDirection still waiting, so no hop starts after the
        // stop.
        StopAllCoroutines();
        transform.GetChild(0).GetComponent<Animation>().Stop();
    }

    public void FreezeBlastCall()
    {
        isFreezeBlast = true;
        // A non-null state means the enemy is mid-drop or mid-hop; the flag is then picked up at
        // landing by initialMovement or Character_Movement.
        if (thisUpdate == null)
        {
            IntitateIceCube();
        }
    }

    private void IntitateIceCube()
    {
        // With timer at 2, the first Character_Movement call after DeactivateFreezeBlast takes the
        // landing branch at once, snapping to the tile and choosing the next hop instead of
        // replaying an arc.
        timer = 2;
        StopMovement(false);
        // The collider stays off for the 3 seconds the ice cube is shown.
        collider.enabled = false;
        IceCube.SetActive(true);
        Invoke("DeactivateFreezeBlast",3);
    }

    private void DeactivateFreezeBlast()
    {
        IceCube.SetActive(false);
        isFreezeBlast = false;
        collider.enabled = true;
        thisUpdate = Character_Movement;
    }

    private void initialMovement()
    {
        if (timer < 1)
        {
            // At speed factor 1 the drop takes about 34 frames (1 / 0.03), so its duration follows
            // the frame rate.
            timer += 0.03f * PowerUpManager.enemyPowerSpeed;
            transform.position = Vector3.Lerp(StartPos, EndPos, timer);
        }
        else
        {
            // The tag is set only once the enemy has landed. timer is left at 1 or more, so the
            // first Character_Movement call skips the arc and goes straight to choosing a hop.
            transform.tag = "SELUBUS";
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
    /// Setting movement of enemy.
    /// </summary>
    private void Character_Movement()
    {
        if (timer < 1)
        {
            // At factor 1 a hop takes 50 frames, and SampleParabola lifts the path by up to 1.5
            // units at the midpoint.
            timer += 0.02f * PowerUpManager.enemyPowerSpeed;
            transform.position = SampleParabola(StartPos, EndPos, 1.5f, timer);
        }
        else
        {
            // Snapping to the cube child's current position rather than to EndPos keeps the enemy
            // on its tile if that object moved during the hop.
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.CubeArray[xPos, yPos] != 0)
            {
                transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
            }
            else
            {
                transform.position = EndPos;
            }

            bool isOutOfArea = Check_OutOfArea();
            if (isOutOfArea)
            {
                // The cell is freed before the fall so other enemies can move into it.
                if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1)) Level_Generation.EnemyGridArray[xPos, yPos] = 50;
                thisUpdate = CharacterOut;
            }
            else
            {
                if (isCollidedWithPlayer)
                {
                    StopMovement(false);
                    return;
                }
                // The state is cleared so nothing runs while the next hop waits in its coroutine.
                thisUpdate = null;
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
                // A fireball is fired on every in-grid landing that was not halted by a player
                // collision, whether or not a freeze follows.
                IntitiateFireBall();
            }
        }
    }

    private void IntitiateFireBall()
    {
        GameObject fireball = Instantiate(FireBallPrefab) as GameObject;
        fireball.transform.position = fireBallPlace.transform.position;
        // Facing is matched on the rounded yaw; setNextStep uses 45, 135, 225 and 315, and 315
        // falls to the else branch.
        if (Mathf.Round(transform.eulerAngles.y) == 225)
        {
            fireball.transform.localEulerAngles = new Vector3(-45, 45, 0);
        }
        else if (Mathf.Round(transform.eulerAngles.y) == 135)
        {
            fireball.transform.localEulerAngles = new Vector3(-45, -45, 0);
        }
        else if (Mathf.Round(transform.eulerAngles.y) == 45)
        {
            fireball.transform.localEulerAngles = new Vector3(50, -135, 0);
        }
        else
        {
            fireball.transform.localEulerAngles = new Vector3(50, 135, 0);
        }
        // Sound counts as on when the preference was never saved.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            if (FireSound)
            {
                audio.PlayOneShot(FireSound);
            }
        }
        // The fireball is removed 5 seconds after spawning.
        Destroy(fireball, 5);
    }
    private void setNextStep()
    {
        // Each pattern passes SetDirection the sign triple for off-grid steps, the grid increments
        // and the facing. The y step depends on xPos parity: a Horizontal hop from x 2 goes to (3,
        // y+1), and from x 3 it goes to (4, y).
        if (DirectionType == "Horizontal")
        {
            if (xPos % 2 == 0)
            {
                StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0)));
            }
            else
            {
                StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0)));
            }
        }
        else if (DirectionType == "Vertical")
        {
            if (xPos % 2 == 0)
            {
                StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0)));
            }
            else
            {
                StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0)));
            }
        }
        else if (DirectionType == "Diagonal")
        {
            // Diagonal alternates the Horizontal and Vertical hops by toggling currentDir.
            if (currentDir == "down")
            {
                currentDir = "right";
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0)));
                }
            }
            else
            {
                currentDir = "down";
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0)));
                }
            }
        }
        else if (DirectionType == "Random")
        {
            // Integer Range excludes the upper bound, so rnd runs from 0 to 3, one case per
            // facing.
            int rnd = UnityEngine.Random.Range(0, 4);
            if (rnd == 0)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0)));
                }
            }
            else if (rnd == 1)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0)));
                }
            }
            else if (rnd == 2)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(-1, 1, 1, -1, 0, new Vector3(0, 315, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(-1, 1, 1, -1, -1, new Vector3(0, 315, 0)));
                }
            }
            else if (rnd == 3)
            {
                if (xPos % 2 == 0)
                {
                    StartCoroutine(SetDirection(1, 1, 1, -1, 1, new Vector3(0, 45, 0)));
                }
                else
                {
                    StartCoroutine(SetDirection(1, 1, 1, -1, 0, new Vector3(0, 45, 0)));
                }
            }
        }
        else if(DirectionType == "GridOut")
        {
            // Picks a jump that takes the enemy past the far edge of the grid. With 8 columns and
            // xPos 2, opposite = 8 - 2 = 6, so x grows by 6 and the enemy lands outside the grid.
            int opposite =(Level_Generation.CubeArray.GetLength(0) -xPos);
            StartCoroutine(SetDirection(1, 1, -1*opposite, opposite, 1, new Vector3(0, 135, 0)));
        }
    }
    private IEnumerator SetDirection(int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
    {
        // This pause sits between landing and the next hop; a freeze or a game stop during it
        // skips the hop and leaves thisUpdate null.
        yield return new WaitForSeconds(.7f);
        if (!isFreezeBlast && Game_Manager.isGamePlaying)
        {
            oldXpos = xPos;
            oldYpos = yPos;
            xPos += xIncrement;
            yPos += yIncrement;
            // A target inside the grid is blocked unless its cell holds 50. Targets off the grid
            // are never blocked, which is what lets GridOut leave.
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.EnemyGridArray[xPos, yPos] != 50)
            {
                xPos = oldXpos;
                yPos = oldYpos;
                // A blocked hop flips Horizontal and Vertical, and any other pattern becomes
                // Horizontal. Three blocked tries in a row bring iterationCount to 3 and switch to
                // GridOut, whose target x equals the grid width and so cannot be blocked.
                if(DirectionType != "Horizontal" && DirectionType != "Vertical")
                {
                    DirectionType = "Horizontal";
                }
                else if(DirectionType == "Horizontal" )
                {
                    DirectionType = "Vertical";
                }else if( DirectionType == "Vertical")
                {
                    DirectionType = "Horizontal";
                }
                iterationCount++;
                if(iterationCount >=3)
                {
                    DirectionType = "GridOut";
                }
                // The retry starts a fresh coroutine, so each attempt waits another 0.7 seconds.
                setNextStep();
                yield break;
            }
            // The previous landing point becomes the start of the new arc.
            StartPos = EndPos;
            // An index outside the grid or an empty tile (0) means there is no cube to land on. The
            // enemy is unparented and moves by one fixed tile step, so Check_OutOfArea later sends
            // it into CharacterOut.
            if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
            {
                transform.parent = null;
                EndPos += new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
            }
            else
            {
                if (Level_Generation.CubeArray[xPos, yPos] == 0)
                {
                    transform.parent = null;
                    EndPos += new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
                }
                else
                {
                    transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
                    EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
                }
            }
            timer = 0;
            // The new cell is claimed only when it lies inside the grid, while the old cell is
            // always set back to 50.
            transform.eulerAngles = forward;
            thisUpdate = Character_Movement;
            PlayAnimation("Jump", 0.8f);
            if (PlayerPrefs.GetInt("Sound", 1) == 1)
            {
                if (JumpSound)
                {
                    audio.PlayOneShot(JumpSound);
                }
            }
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
                Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
            Level_Generation.EnemyGridArray[oldXpos, oldYpos] = 50;
        }
    }

    private bool Check_OutOfArea()
    {
        // A cell counts as out of area when it is off the grid or its CubeArray value is 0.
        if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
        {
            return true;
        }
        else if (Level_Generation.CubeArray[xPos, yPos] == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Move character out of the environment
    /// </summary>
    private void CharacterOut()
    {
        // The enemy sinks 0.2 units per frame, not scaled by time; starting from y 0 it needs
        // about 100 frames to pass -20.
        transform.position -= new Vector3(0, 0.2f, 0);
        if (transform.position.y < -20)
        {
            DestoryThis();
        }
    }

    public void IntitateParticles()
    {
        GameObject deadParticles = Instantiate(deadParticlesPrefab) as GameObject;
        // Particles spawn slightly above the enemy and are removed after 3 seconds.
        deadParticles.transform.position = transform.position + new Vector3(0, 0.2f, 0);
        Destroy(deadParticles, 3);
        Leaderboard.ReportAchievement("destroy_any_enemy");
    }

    /// <summary>
    /// Destroy itself.
    /// </summary>
    public void DestoryThis()
    {
        // The cell is freed only when it lies inside the grid. The shadow test covers the case
        // where initialMovement already destroyed it, since a destroyed Unity object tests false.
        if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1)) Level_Generation.EnemyGridArray[xPos, yPos] = 50;
        if(_shadow)
        {
            Destroy(_shadow);
        }
        Destroy(gameObject);
    }

    private Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
    {
        // The result is straight interpolation from start to end plus an upward sine bump. At t
        // 0.5 with height 1.5, the point is the midpoint raised 1.5 units; at t 0 or 1 the bump is
        // zero, so the arc meets both ends.
        Vector3 travelDirection = end - start;
        Vector3 levelDirecteion = Vector3.up;
        Vector3 result = start + t * travelDirection;
        result += (Mathf.Sin(t * Mathf.PI) * height) * levelDirecteion.normalized;

        return result;
    }
}

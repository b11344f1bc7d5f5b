/*
 * Drives one hopping enemy across the cube grid. It drops onto its start cell, hops from cell to
 * cell by a direction pattern, and falls away once it lands off the grid or on a cell with no
 * cube. Movement is a state machine held in thisUpdate, which Update runs each frame while the
 * game is playing. The states run initialMovement, then Character_Movement, whose landing branch
 * calls setNextStep and SetDirection to start the next hop, or switches to CharacterOut. Initilize
 * must run first. Level_Generation.EnemyGridArray is kept marked with enemyNumber at the current
 * cell and 50 at each cell it leaves.
 */
using UnityEngine;

public class Blobster : MonoBehaviour
{
    private delegate void ThisUpdate();
    /// <summary>
    /// Current per-frame behaviour; null means idle, as while frozen, stopped or between hop
    /// choices.
    /// </summary>
    private ThisUpdate thisUpdate;

    /// <summary>
    /// Start and end of the current drop or hop in world space; each hop starts from the previous
    /// EndPos.
    /// </summary>
    public Vector3 StartPos, EndPos;

    public float timer;

    /// <summary>
    /// Grid cell indices, which may go outside the grid when a hop leaves it; the old pair lets a
    /// blocked step be undone.
    /// </summary>
    private int xPos, yPos;
    private int oldXpos, oldYpos;

    /// <summary>
    /// Used only by the Diagonal pattern to alternate its two hop directions; starts null.
    /// </summary>
    private string currentDir;

    /// <summary>
    /// One of Horizontal, Vertical, Diagonal, Random or GridOut, and SetDirection rewrites it when
    /// a step is blocked.
    /// </summary>
    string DirectionType;

    private bool isCollidedWithPlayer;

    public Enemy_Generator _enemyGenerator;

    public GameObject deadParticlesPrefab;

    public GameObject shadowPrefab;

    private GameObject _shadow;

    public AudioClip JumpSound;

    public int enemyNumber;

    /// <summary>
    /// Blocked steps since the last landing; three of them force GridOut.
    /// </summary>
    public int iterationCount;

    /// <summary>
    /// Height above a cube's top child at which the blobster stands.
    /// </summary>
    public float yDifference;

    private bool isFreezeBlast;

    public GameObject IceCube;

    void Start()
    {

    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled or destroyed blobster does not react to the
        // player's stop event.
        Player._StopEnemy += StopMovement;
    }

    void OnDisable()
    {
        Player._StopEnemy -= StopMovement;
    }

    /// <summary>
    /// Lines below index Cube_ObjectArray at the given cell with no bounds check, so the cell must
    /// be inside the grid and hold a cube.
    /// </summary>
    public void Initilize(int _xPos, int _yPos, string _directionType, int _enemyNumber)
    {
        timer = 0;
        xPos = _xPos;
        yPos = _yPos;
        enemyNumber = _enemyNumber;

        if (xPos >= 0 && yPos >= 0)
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
        }

        // The drop starts 8 units above the cube and ends on its top child, to which the blobster
        // is parented so it moves with the cube.
        StartPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0, 8, 0);
        this.transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
        EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
        DirectionType = _directionType;
        _shadow = Instantiate(shadowPrefab) as GameObject;
        Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().setShadowPos(_shadow);
        // The drop begins half a second later, and only if the game is playing at that moment.
        Invoke("AssignIntialUpdate", 0.5f);
    }//Initilize()

    void AssignIntialUpdate()
    {
        if (Game_Manager.isGamePlaying)
        {
            thisUpdate = initialMovement;
        }
    }//AssignIntialUpdate()

    void Update()
    {
        if (!Game_Manager.isGamePlaying)
        {
            return;
        }

        if (thisUpdate != null)
        {
            thisUpdate();
        }
    }//Update()

    /// <summary>
    /// Only sets a flag that Character_Movement reads when the current hop lands, and the particles
    /// spawn at 2.9 s, 0.2 s before the object is destroyed at 3.1 s.
    /// </summary>
    public void CollideWithPlayer()
    {
        isCollidedWithPlayer = true;
        Invoke("DestoryThis", 3.1f);
        Invoke("IntitateParticles", 2.9f);
    }

    void StopMovement(bool isLevelClear)
    {
        // On level clear the blobster falls, and the pending thaw is cancelled so
        // DeactivateFreezeBlast cannot switch it back to hopping.
        if (isLevelClear)
        {
            thisUpdate = CharacterOut;
            CancelInvoke("DeactivateFreezeBlast");
        }
        else
        {
            thisUpdate = null;
        }

        this.animation.Stop();
    }

    void PlayAnimation(string animationName, float animationSpeed)
    {
        // Animation speed follows the enemy speed power-up, like the per-frame timer steps.
        this.animation[animationName].speed = animationSpeed * (PowerUpManager.enemyPowerSpeed);

        if (this.animation.isPlaying)
        {
            this.animation.Stop();
        }
        this.animation.Play(animationName);
    }

    public void IntitateParticles()
    {
        GameObject deadParticles = Instantiate(deadParticlesPrefab) as GameObject;
        deadParticles.transform.position = this.transform.position + new Vector3(0, 0.2f, 0);
        deadParticles.particleSystem.renderer.material.color = new Color32(157, 172, 48, 255);
        Destroy(deadParticles, 3);
        Leaderboard.ReportAchievement("destroy_any_enemy");
    }

    /// <summary>
    /// Takes effect at the next landing, where initialMovement or Character_Movement sees the flag.
    /// </summary>
    public void FreezeBlastCall()
    {
        isFreezeBlast = true;
    }

    void IntitateIceCube()
    {
        StopMovement(false);
        this.collider.enabled = false;
        IceCube.SetActive(true);
        // Freezes for 3 seconds, with the collider off so nothing hits the frozen blobster.
        Invoke("DeactivateFreezeBlast", 3f);
    }

    void DeactivateFreezeBlast()
    {
        IceCube.SetActive(false);
        isFreezeBlast = false;
        this.collider.enabled = true;
        // Timer is still at or above 1 from the landing that froze it, so Character_Movement goes
        // straight to its landing branch and picks the next hop; the flag is cleared first so it
        // does not freeze again.
        thisUpdate = Character_Movement;
    }

    void initialMovement()
    {
        if (timer < 1)
        {
            // Steps per frame rather than per second, so at speed 1 the drop takes 34 frames (0.03
            // × 34 = 1.02).
            timer += 0.03f * (PowerUpManager.enemyPowerSpeed);
            this.transform.position = Vector3.Lerp(StartPos, EndPos, timer);
        }
        else
        {
            // Timer stays at or above 1 here, so the first Character_Movement call lands at once
            // and chooses the first hop.
            Destroy(_shadow);
            this.transform.tag = "BLOBSTER";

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

    void Character_Movement()
    {
        if (timer < 1)
        {
            // At speed 1 a hop takes 72 frames (0.014 × 72 = 1.008).
            timer += 0.014f * (PowerUpManager.enemyPowerSpeed);

            this.transform.position = SampleParabola(StartPos, EndPos, 1.5f, timer);
        }//if()
        else
        {
            // Snaps to the cube's top child in case the cube moved during the hop, for example
            // when it was pressed, and otherwise to the computed EndPos.
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.CubeArray[xPos, yPos] != 0)
            {
                this.transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
            }
            else
            {
                this.transform.position = EndPos;
            }

            bool isOut = Check_OutOfArea();

            if (isOut)
            {
                if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
                {
                    // Frees the cell it fell from; an off-grid cell has no entry to clear.
                    Level_Generation.EnemyGridArray[xPos, yPos] = 50;
                }
                thisUpdate = CharacterOut;
            }//isOut
            else
            {
                if (isCollidedWithPlayer)
                {
                    // Re-marks its own cell, then stops, leaving the cell occupied until
                    // DestoryThis frees it.
                    if (xPos >= 0 && yPos >= 0)
                    {
                        Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
                    }
                    StopMovement(false);
                    return;
                }

                // Cleared before choosing the next hop; SetDirection sets Character_Movement
                // again, so an unrecognised DirectionType leaves the blobster idle.
                thisUpdate = null;
                iterationCount = 0;

                if (isFreezeBlast)
                {
                    IntitateIceCube();
                }
                else
                {
                    setNextStep();
                    // SetDirection already resets the timer, and this resets it again after it
                    // returns.
                    timer = 0;
                }
            }//else
        }//else
    }//Character_Movement()

    /// <summary>
    /// Hop offsets depend on whether xPos is even or odd, so the same direction uses a different
    /// yIncrement on alternate rows. For example, Horizontal from (2,3) goes to (3,4), but from
    /// (3,3) it goes to (4,3).
    /// </summary>
    private void setNextStep()
    {
        if (DirectionType == "Horizontal")
        {
            if (xPos % 2 == 0)
            {
                SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0));
            }
            else
            {
                SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0));
            }

        }
        else if (DirectionType == "Vertical")
        {
            if (xPos % 2 == 0)
            {
                SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0));
            }
            else
            {
                SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0));
            }
        }
        else if (DirectionType == "Diagonal")
        {
            // currentDir starts null, so the first Diagonal hop goes down.
            if (currentDir == "down")
            {
                currentDir = "right";
                
                if (xPos % 2 == 0)
                {
                    SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0));
                }
                else
                {
                    SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0));
                }
            }//if(current)
            else
            {
                currentDir = "down";
                
                if (xPos % 2 == 0)
                {
                    SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0));
                }
                else
                {
                    SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0));
                }
            }//else(current)
        }
        else if (DirectionType == "Random")
        {
            // The integer overload excludes the upper bound, so the result is 0 to 3, one per
            // direction.
            int RandomDir = Random.Range(0, 4);

            if (RandomDir == 0)
            {
                if (xPos % 2 == 0)
                {
                    SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0));
                }
                else
                {
                    SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0));
                }

            }
            else if (RandomDir == 1)
            {
                if (xPos % 2 == 0)
                {
                    SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0));
                }
                else
                {
                    SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0));
                }
            }
            else if (RandomDir == 2)
            {
                if (xPos % 2 == 0)
                {
                    SetDirection(-1, 1, 1, -1, 0, new Vector3(0, 315, 0));
                }
                else
                {
                    SetDirection(-1, 1, 1, -1, -1, new Vector3(0, 315, 0));
                }
            }
            else if (RandomDir == 3)
            {
                if (xPos % 2 == 0)
                {
                    SetDirection(1, 1, 1, -1, 1, new Vector3(0, 45, 0));
                }
                else
                {
                    SetDirection(1, 1, 1, -1, 0, new Vector3(0, 45, 0));
                }
            }
        }
        else if (DirectionType == "GridOut")
        {
            // Jumps xPos exactly to the grid width, which is always outside the grid and so never
            // blocked. For example, with width 7 and xPos 3, rowsLeft is 4, xPos becomes 7 and
            // EndPos moves by (0.752, 0.922, -3.008).
            int rowsLeft = Level_Generation.CubeArray.GetLength(0) - xPos;

            SetDirection(1, 1, -1 * rowsLeft, rowsLeft, 1, new Vector3(0, 135, 0));
        }
    }

    /// <summary>
    /// Tries one hop. If the target cell is inside the grid and taken, it undoes the move, changes
    /// pattern and retries through setNextStep. Otherwise it sets the hop's end point, parenting,
    /// facing, animation, sound and grid marks.
    /// </summary>
    public void SetDirection(int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
    {
        oldXpos = xPos;
        oldYpos = yPos;

        xPos += xIncrement;
        yPos += yIncrement;

        // A target cell inside the grid whose value is anything but 50 (an enemy or a coin) counts
        // as blocked.
        if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.EnemyGridArray[xPos, yPos] != 50)
        {
            xPos = oldXpos;
            yPos = oldYpos;

            // Diagonal, Random and GridOut fall back to Horizontal, and Horizontal and Vertical
            // swap; the new pattern also applies to later hops.
            if (DirectionType != "Horizontal" && DirectionType != "Vertical")
            {
                DirectionType = "Horizontal";
            }
            else if (DirectionType == "Horizontal")
            {
                DirectionType = "Vertical";
            }
            else if (DirectionType == "Vertical")
            {
                DirectionType = "Horizontal";
            }

            iterationCount++;

            // Bounds the recursion: after three blocked tries GridOut takes a step that cannot be
            // blocked.
            if (iterationCount >= 3)
            {
                DirectionType = "GridOut";
            }

            setNextStep();
            return;
        }

        // Off the grid or over a hole there is no cube to stand on, so the hop goes one cell-width
        // in world units from the last end point and unparents the blobster.
        StartPos = EndPos;
        if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
        {
            this.transform.parent = null;
            EndPos += new Vector3((0.752f) * xSign, (0.922f) * ySign, (0.752f) * zSign);
        }
        else if (Level_Generation.CubeArray[xPos, yPos] == 0)
        { 
            this.transform.parent = null;
            EndPos += new Vector3((0.752f) * xSign, (0.922f) * ySign, (0.752f) * zSign);
        }
        else
        { 
            this.transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
            EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
        }
        timer = 0;
        this.transform.eulerAngles = forward;
        thisUpdate = Character_Movement;

        PlayAnimation("Jump", 1);

        if (PlayerPrefs.GetInt("Sound", 1) == 1 && JumpSound)
        {
            audio.PlayOneShot(JumpSound);
        }

        if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
        }
        // The old cell is indexed without a bounds check, so each step must start from a cell
        // inside the grid.
        Level_Generation.EnemyGridArray[oldXpos, oldYpos] = 50;
    }//SetDirection()

    /// <summary>
    /// True when the cell is outside the grid or CubeArray holds 0 there, meaning no cube.
    /// </summary>
    private bool Check_OutOfArea()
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
    }//Check_OutOfArea()

    private void CharacterOut()
    {
        // Falls 0.2 units per frame, so from height 0 it is destroyed after 100 frames.
        this.transform.position -= new Vector3(0, 0.2f, 0);
        if (this.transform.position.y < -20)
        {
            DestoryThis();
        }
    }

    public void DestoryThis()
    {
        // Frees the grid cell if in range, then removes the shadow and the blobster.
        if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = 50;
        }

        if (_shadow)
        {
            Destroy(_shadow);
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Straight-line motion plus an upward bump of sin(t·π)·height, which is 0 at t = 0 and t = 1
    /// and equals height at t = 0.5 (1.5 units for a hop).
    /// </summary>
    private Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
    {
        Vector3 travelDirection = end - start;
        Vector3 levelDirecteion = Vector3.up;
        Vector3 result = start + t * travelDirection;
        result += Mathf.Sin(t * Mathf.PI) * height * levelDirecteion.normalized;
        return result;
    }
}//class

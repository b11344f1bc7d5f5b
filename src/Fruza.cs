/*
 * Drives one hopping enemy on the tile grid held in Level_Generation. After Initilize places it
 * above a cube, it drops down, hops to one diagonal neighbour at a time, and falls away once it
 * lands where there is no ground. Each frame Update runs whichever method thisUpdate holds: the
 * drop, a hop, the fall, or nothing. Those methods swap thisUpdate to pass control between these
 * states. Occupancy is shared with other enemies through EnemyGridArray, where 50 marks a free
 * cell and enemyNumber a held one, while CubeArray says where ground exists. At each landing,
 * setNextStep picks a neighbour by DirectionType, and SetDirection either starts the hop or
 * retries with another rule when the cell is taken.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Fruza : MonoBehaviour
{
    /// <summary>
    /// Method run each frame by Update; each state method replaces it to hand over control, and
    /// null leaves the enemy standing still.
    /// </summary>
    private ThisUpdate thisUpdate;
    /// <summary>
    /// StartPos and EndPos are the world-space endpoints of the current drop or hop.
    /// </summary>
    public Vector3 StartPos;
    public Vector3 EndPos;
    /// <summary>
    /// Progress of the current drop or hop from 0 toward 1; a value at or above 1 tells
    /// Character_Movement that the enemy has landed.
    /// </summary>
    public float timer;
    /// <summary>
    /// Row and column indexes into the Level_Generation grids; after a step off the board they can
    /// lie outside the grid, so most uses are bounds-checked.
    /// </summary>
    private int xPos;
    private int yPos;
    /// <summary>
    /// Cell held before the last step, restored into xPos and yPos when the step is blocked.
    /// </summary>
    private int oldXpos;
    private int oldYpos;
    /// <summary>
    /// Only the Diagonal rule reads this; it alternates between "down" and "right".
    /// </summary>
    private string currentDir;
    /// <summary>
    /// Selects the step rule in setNextStep: Horizontal, Vertical, Diagonal, Random, Follow or
    /// GridOut.
    /// </summary>
    private string DirectionType;
    /// <summary>
    /// Set by CollideWithPlayer and acted on at the next landing.
    /// </summary>
    private bool isCollidedWithPlayer;
    public Enemy_Generator _enemyGenerator;
    public GameObject shadowPrefab;
    private GameObject _shadow;
    public AudioClip JumpSound;
    /// <summary>
    /// Value written into EnemyGridArray to mark the cells this enemy holds.
    /// </summary>
    public int enemyNumber;
    /// <summary>
    /// Blocked step attempts since the last landing; the third one switches the rule to GridOut.
    /// </summary>
    public int iterationCount;
    /// <summary>
    /// Set once ChangeDirectionType runs; it stops later landings from resetting DirectionType to
    /// Follow.
    /// </summary>
    private bool isOutOrder;
    /// <summary>
    /// Height above the cube child at which the enemy stands.
    /// </summary>
    public float yDifference;
    public GameObject deadParticlesPrefab;
    /// <summary>
    /// Freeze requested by FreezeBlastCall, applied at the end of the drop or at the next landing.
    /// </summary>
    private bool isFreezeBlast;
    public GameObject IceCube;

    void Start()
    {
    }

    void OnEnable()
    {
        // Player._StopEnemy is reached through the type, so the handler is removed in OnDisable;
        // otherwise a destroyed enemy would stay subscribed.
        Player._StopEnemy += StopMovement;
    }

    void OnDisable()
    {
        Player._StopEnemy -= StopMovement;
    }

    /// <summary>
    /// Run once after spawning. It claims the cell in EnemyGridArray, starts the enemy 8 units
    /// above the cube, and aims EndPos at the standing point on the cube child. Parenting to the
    /// cube child makes the enemy follow that transform while standing on it.
    /// </summary>
    public void Initilize(int _xPos, int _yPos, string _directionType, int _enemyNumber)
    {
        timer = 0.0f;
        xPos = _xPos;
        yPos = _yPos;
        enemyNumber = _enemyNumber;
        if (xPos >= 0 && yPos >= 0)
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
        }
        StartPos = Level_Generation.Cube_ObjectArray[xPos, yPos].transform.position + new Vector3(0, 8.0f, 0);
        transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
        EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
        DirectionType = _directionType;
        // The shadow marks the landing cube during the drop; initialMovement destroys it on
        // arrival.
        _shadow = Instantiate(shadowPrefab) as GameObject;
        Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().setShadowPos(_shadow);
        // The drop begins 0.5 seconds after this call, and ChangeDirectionType runs at 15 seconds.
        Invoke("AssignIntialUpdate", 0.5f);
		Invoke ("ChangeDirectionType", 15);
    }

	/// <summary>
	/// Because isOutOrder then stays true, later landings keep whatever rule is current, including
	/// a Horizontal, Vertical or GridOut rule left behind by a blocked step.
	/// </summary>
	public void ChangeDirectionType()
    {
        isOutOrder = true;
		DirectionType = "Diagonal";
    }

    void AssignIntialUpdate()
    {
        // If the game is not playing when this fires, thisUpdate stays null and this call does not
        // start the drop.
        if (Game_Manager.isGamePlaying)
        {
            thisUpdate = initialMovement;
        }
    }

    void Update()
    {
        // Every state, the fall included, pauses while the game is not playing, because all
        // movement advances only inside these per-frame calls.
        if (Game_Manager.isGamePlaying == false)
        {
            return;
        }
        if (thisUpdate != null)
        {
            thisUpdate();
        }
    }

    /// <summary>
    /// The enemy reclaims its cell and stops at its next landing; the object is destroyed 3.1
    /// seconds after this call unless it is removed sooner.
    /// </summary>
    public void CollideWithPlayer()
    {
        isCollidedWithPlayer = true;
        Invoke("DestoryThis", 3.1f);
    }

    /// <summary>
    /// Level clear makes the enemy fall away. Any other stop freezes it in place. A pending thaw is
    /// cancelled so it cannot restart hopping.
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
        CancelInvoke("DeactivateFreezeBlast");
        animation.Stop();
    }

    void PlayAnimation(string animationName, float animationSpeed)
    {
        // Scaled by the same enemyPowerSpeed factor as the movement timers, so the jump clip keeps
        // pace with the hop.
        animation[animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
        // Stopping first makes Play start the clip over, since Play does not rewind a clip that is
        // already playing.
        if (animation.isPlaying)
        {
            animation.Stop();
        }
        animation.Play(animationName);
    }

    /// <summary>
    /// Only raises the flag; the freeze itself begins at the end of the drop or at the next
    /// landing.
    /// </summary>
    public void FreezeBlastCall()
    {
        isFreezeBlast = true;
    }

    /// <summary>
    /// StopMovement halts the enemy and cancels any earlier thaw, so only the thaw scheduled here
    /// runs, 3 seconds later.
    /// </summary>
    void IntitateIceCube()
    {
        StopMovement(false);
        collider.enabled = false;
        IceCube.SetActive(true);
        Invoke("DeactivateFreezeBlast", 3);
    }

    /// <summary>
    /// timer is still at or above 1 here, so the next Character_Movement frame goes straight to the
    /// landing logic and picks a new step.
    /// </summary>
    void DeactivateFreezeBlast()
    {
        IceCube.SetActive(false);
        isFreezeBlast = false;
        collider.enabled = true;
		thisUpdate = Character_Movement;
    }

    void initialMovement()
    {
        // Straight drop from StartPos to EndPos; at speed factor 1 the timer rises 0.03 a frame
        // and reaches 1 after 34 frames.
        if (timer < 1.0f)
        {
            timer += 0.03f * PowerUpManager.enemyPowerSpeed;
            transform.position = Vector3.Lerp(StartPos, EndPos, timer);
        }
        else
        {
			tag = "FRUZA";
            Destroy(_shadow);
            if (isFreezeBlast)
            {
                IntitateIceCube();
            }
            else
            {
                // timer is already at or above 1, so Character_Movement runs its landing logic on
                // the next frame and picks the first step.
                thisUpdate = Character_Movement;
            }
        }
    }

    void Character_Movement()
    {
        // At speed factor 1 a hop takes 63 frames, since 1 / 0.016 = 62.5 rounds up. Steps are per
        // frame, not per second.
        if (timer < 1.0f)
        {
            timer += 0.016f * PowerUpManager.enemyPowerSpeed;
            transform.position = SampleParabola(StartPos, EndPos, 1.5f, timer); 
        }
        else
        {
            // The last frame can overshoot t = 1, so the position is snapped: to the cube child's
            // current position when the cell has ground, otherwise to EndPos.
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.CubeArray[xPos, yPos] != 0)
            {
                transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
            }
            else
            {
                transform.position = EndPos;
            }
            // Landing off the grid or on a cell without ground frees that cell when it lies inside
            // the grid, then starts the fall.
            bool result = Check_OutOfArea();
            if (result)
            {
                if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
                {
                    Level_Generation.EnemyGridArray[xPos, yPos] = 50;
                }
                thisUpdate = CharacterOut;
            }
            else
            {
                // After a player collision the enemy keeps its cell and stops; DestoryThis follows
                // on the timer set by CollideWithPlayer.
                if (isCollidedWithPlayer)
                {
                    if (xPos >= 0 && yPos >= 0)
                    {
                        Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
                    }
                    StopMovement(false);
                    return;
                }
                // Cleared first so the enemy stays still if no step is started; SetDirection sets
                // it again when a step is taken.
                thisUpdate = null;
				// Every landing returns to Follow until ChangeDirectionType has run.
				if (isOutOrder == false) 
				{
					DirectionType = "Follow";
				}
                iterationCount = 0;
                if (isFreezeBlast)
                {
                    IntitateIceCube();
                }
                else
                {
                    setNextStep();
                    timer = 0;
                }
            }
        }       
    }

    /// <summary>
    /// Rows are staggered. From an even row, the four neighbours sit at column offsets 0 and +1 in
    /// the rows above and below; from an odd row they sit at -1 and 0. Each rule therefore passes a
    /// column increment that depends on row parity. Steps to row +1 face 135 or 225 degrees with
    /// ySign -1, and steps to row -1 face 315 or 45 degrees with ySign +1.
    /// </summary>
    void setNextStep()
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
			// currentDir starts null, so the first Diagonal step is a "down" step, the Vertical
			// move. The rule then alternates with "right", the Horizontal move.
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
			}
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
			}
        }
        else if (DirectionType == "Random")
        {
            // With int arguments the maximum is excluded, giving 0 to 3, one value for each
            // neighbour.
            int randomNumber=UnityEngine.Random.Range(0, 4);
            if (randomNumber == 0)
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
            else if (randomNumber == 1)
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
            else if (randomNumber == 2)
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
            else if (randomNumber == 3)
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
        else if (DirectionType == "Follow")
        {
            // Characters at index 0 and 2 are read as digits: subtracting 48, the code of '0',
            // gives their values, so "3,5" yields row 3 and column 5.
            string playerIndex=_enemyGenerator.getPlayerIndex();
            string nearestStep = FindAroundGrids(xPos, yPos, Convert.ToInt32(playerIndex[0])-48, Convert.ToInt32(playerIndex[2])-48);
            string[] rowAndColumn = nearestStep.Split(new Char[] { ',' });
            GetRotationAndCordinates(Convert.ToInt32(rowAndColumn[0]), Convert.ToInt32(rowAndColumn[1]));
        }
        else if (DirectionType == "GridOut")
        {
            // The x increment equals the rows left from this one. With 7 rows and xPos 2 that is 5,
            // so the target row is 7, one past the last row. The offset passed for the fall is
            // scaled by the same length.
            int length = Level_Generation.CubeArray.GetLength(0) - xPos;
            SetDirection(1, 1, -1*length, length, 1, new Vector3(0, 135, 0));

        }
    }

    /// <summary>
    /// Maps a neighbour offset from FindAroundGrids to the matching SetDirection call for the row's
    /// parity, using the same steps as setNextStep. A pair not listed for that parity starts no
    /// step and leaves thisUpdate null.
    /// </summary>
    void GetRotationAndCordinates(int thisRow,int thisColumn)
    {
        if (xPos % 2 == 0)
        {
            if (thisRow == 1 && thisColumn == 1)
            {
                SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0));
            }
            else if (thisRow == 1 && thisColumn == 0)
            {
                SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0));
            }
            else if (thisRow == -1 && thisColumn == 0)
            {
                SetDirection(-1, 1, 1, -1, 0, new Vector3(0, 315, 0));
            }
            else if (thisRow == -1 && thisColumn == 1)
            {
                SetDirection(1, 1, 1, -1, 1, new Vector3(0, 45, 0));
            }
        }
        else
        {

            if (thisRow == 1 && thisColumn == 0)
            {
                SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0));
            }
            else if (thisRow == 1 && thisColumn == -1)
            {
                SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0));
            }
            else if (thisRow == -1 && thisColumn == -1)
            {
                SetDirection(-1, 1, 1, -1, -1, new Vector3(0, 315, 0));
            }
            else if (thisRow == -1 && thisColumn == 0)
            {
                SetDirection(1, 1, 1, -1, 0, new Vector3(0, 45, 0));
            }
        }
    }

    /// <summary>
    /// Collects each in-grid neighbour whose CubeArray value is 1 or 2 as
    /// "rowStep,columnStep,distance", where distance is the sum of row and column differences to
    /// the player. Occupancy is not checked here; SetDirection handles that. Example: on even row
    /// 2, column 3, with the player at 4,3 and all four neighbours walkable, cell 3,4 scores 2,
    /// cell 1,3 scores 3, cell 3,3 scores 1 and cell 1,4 scores 4, so "1,0" is returned.
    /// </summary>
    string FindAroundGrids(int thisRow, int thisColumn, int playerRow, int playerColumn)
    {
        List<string> candidates = new List<string>();
        if (thisRow % 2 == 0)
        {
            if (thisRow + 1 < Level_Generation.CubeArray.GetLength(0) && thisRow + 1 >= 0 && thisColumn + 1 < Level_Generation.CubeArray.GetLength(1) && thisColumn + 1 >= 0)
            {
                if (Level_Generation.CubeArray[thisRow + 1, thisColumn + 1] == 1 || Level_Generation.CubeArray[thisRow + 1, thisColumn + 1] == 2)
                {
                    int distance = Mathf.Abs(thisRow + 1 - playerRow) + Mathf.Abs((thisColumn + 1) - playerColumn);
                    candidates.Add(1.ToString() + "," + 1.ToString() + "," + distance.ToString());
                }
            }
            if (thisRow - 1 < Level_Generation.CubeArray.GetLength(0) && thisRow - 1 >= 0 && thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)
            {
                if (Level_Generation.CubeArray[thisRow - 1, thisColumn] == 1 || Level_Generation.CubeArray[thisRow - 1, thisColumn] == 2)
                {
                    int distance = Mathf.Abs(thisRow - 1 - playerRow) + Mathf.Abs((thisColumn - playerColumn));
                    candidates.Add((-1).ToString() + "," + 0.ToString() + "," + distance.ToString());
                }
            }
            if (thisRow + 1 < Level_Generation.CubeArray.GetLength(0) && thisRow + 1 >= 0 && thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)
            {
                if (Level_Generation.CubeArray[thisRow + 1, thisColumn] == 1 || Level_Generation.CubeArray[thisRow + 1, thisColumn] == 2)
                {
                    int distance = Mathf.Abs(thisRow + 1 - playerRow) + Mathf.Abs((thisColumn - playerColumn));
                    candidates.Add(1.ToString() + "," + 0.ToString() + "," + distance.ToString());
                }
            }
            if (thisRow - 1 < Level_Generation.CubeArray.GetLength(0) && thisRow - 1 >= 0 && thisColumn + 1 < Level_Generation.CubeArray.GetLength(1) && thisColumn + 1 >= 0)
            {
                if (Level_Generation.CubeArray[thisRow - 1, thisColumn + 1] == 1 || Level_Generation.CubeArray[thisRow - 1, thisColumn + 1] == 2)
                {
                    int distance = Mathf.Abs(thisRow - 1 - playerRow) + Mathf.Abs(thisColumn + 1 - playerColumn);
                    candidates.Add((-1).ToString() + "," + 1.ToString() + "," + distance.ToString());
                }
            }
        }
        else
        {
            if (thisRow + 1 < Level_Generation.CubeArray.GetLength(0) && thisRow + 1 >= 0 && thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)
            {
                if (Level_Generation.CubeArray[thisRow + 1, thisColumn] == 1 || Level_Generation.CubeArray[thisRow + 1, thisColumn] == 2)
                {
                    int distance = Mathf.Abs(thisRow + 1 - playerRow) + Mathf.Abs((thisColumn - playerColumn));
                    candidates.Add(1.ToString() + "," + 0.ToString() + "," + distance.ToString());
                }
            }
            if (thisRow - 1 < Level_Generation.CubeArray.GetLength(0) && thisRow - 1 >= 0 && thisColumn - 1 < Level_Generation.CubeArray.GetLength(1) && thisColumn - 1 >= 0)
            {
                if (Level_Generation.CubeArray[thisRow - 1, thisColumn - 1] == 1 || Level_Generation.CubeArray[thisRow - 1, thisColumn - 1] == 2)
                {
                    int distance = Mathf.Abs(thisRow - 1 - playerRow) + Mathf.Abs((thisColumn - 1 - playerColumn));
                    candidates.Add((-1).ToString() + "," + (-1).ToString() + "," + distance.ToString());
                }
            }
            if (thisRow + 1 < Level_Generation.CubeArray.GetLength(0) && thisRow + 1 >= 0 && thisColumn - 1 < Level_Generation.CubeArray.GetLength(1) && thisColumn - 1 >= 0)
            {
                if (Level_Generation.CubeArray[thisRow + 1, thisColumn - 1] == 1 || Level_Generation.CubeArray[thisRow + 1, thisColumn - 1] == 2)
                {
                    int distance = Mathf.Abs(thisRow + 1 - playerRow) + Mathf.Abs((thisColumn - 1 - playerColumn));
                    candidates.Add(1.ToString() + "," + (-1).ToString() + "," + distance.ToString());
                }
            }
            if (thisRow - 1 < Level_Generation.CubeArray.GetLength(0) && thisRow - 1 >= 0 && thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)
            {
                if (Level_Generation.CubeArray[thisRow - 1, thisColumn] == 1 || Level_Generation.CubeArray[thisRow - 1, thisColumn] == 2)
                {
                    int distance = Mathf.Abs(thisRow - 1 - playerRow) + Mathf.Abs((thisColumn - playerColumn));
                    candidates.Add((-1).ToString() + "," + 0.ToString() + "," + distance.ToString());
                }
            }
        }
        // The strings are split back into parallel arrays so the distances can be sorted.
        string[] steps = new string[candidates.Count];
        int[] distances = new int[candidates.Count];
        for (int i = 0; i < candidates.Count; i++)
        {
            string[] parts = candidates[i].Split(new Char[] { ',' });
            distances[i] = Convert.ToInt32(parts[2]);
            steps[i] = parts[0] + "," + parts[1];
        }
        // Sorting the distances with the step strings as keys keeps each pair together. Index 0 is
        // then the nearest neighbour. If no neighbour qualifies, the down-right step is taken,
        // which leaves the board.
        Array.Sort(distances, steps);
        // Array.Sort is not stable, so among equal distances the chosen step is not fixed by the
        // order the candidates were added.
        return steps.Length > 0 ? steps[0] : (thisRow % 2 == 0 ? "1,1" : "1,0");
    }


    /// <summary>
    /// xSign, ySign and zSign only scale the fixed world offset used when the target has no cube,
    /// while xIncrement and yIncrement move the row and column. When the target is taken, the
    /// indexes are restored, the rule changes and setNextStep runs again, so one call can lead to
    /// up to three nested calls.
    /// </summary>
    public void SetDirection(int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
    {
        oldXpos = xPos;
        oldYpos = yPos;
        xPos += xIncrement;
        yPos += yIncrement;
        // A target tile is enterable only when its EnemyGridArray cell is 50, the free marker; any
        // other value means another enemy holds it. An index outside the grid counts as a step off
        // the board and is always taken, as every GridOut step is.
        if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1) || Level_Generation.EnemyGridArray[xPos, yPos] == 50)
        {
            // The hop starts from the resting point of the previous move.
            StartPos = EndPos;
            if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
            {
                transform.parent = null;
                // With no cube to land on, the enemy is unparented and moved a fixed world step:
                // 0.752 on x and z and 0.922 vertically, each signed by the arguments.
                EndPos += new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
            }
            else if (Level_Generation.CubeArray[xPos, yPos] == 0)
            {
                transform.parent = null;
                EndPos += new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
            }
            else
            {
                // On ground, the enemy is parented to the target cube's child and aims for its
                // standing point.
                transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
                EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
            }
            timer = 0;
            transform.eulerAngles = forward;
            thisUpdate = Character_Movement;
            PlayAnimation("Jump", 0.8f);
            // Plays only when the "Sound" preference is 1, which is also its default, and a clip
            // is assigned.
            if (PlayerPrefs.GetInt("Sound", 1) == 1 && JumpSound)
            {
                audio.PlayOneShot(JumpSound);
            }
            // Off-grid targets claim no cell; the old cell is freed in either case.
            if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
            {
                Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;
            }
            Level_Generation.EnemyGridArray[oldXpos, oldYpos] = 50;
        }
        else
        {
            xPos = oldXpos;
            yPos = oldYpos;
            // Rule rotation on a blocked step: any rule other than Horizontal or Vertical becomes
            // Horizontal, and those two swap. Starting from Follow, three blocks give Horizontal,
            // then Vertical, then GridOut.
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
            iterationCount += 1;
            // After three blocked attempts the enemy switches to GridOut, whose step leaves the
            // grid and is never blocked, so the retry chain stops.
            if (iterationCount >= 3)
            {
                DirectionType = "GridOut";
            }
            setNextStep(); 
        }
    }

    /// <summary>
    /// Any nonzero CubeArray value counts as ground here, while FindAroundGrids only picks cells
    /// valued 1 or 2.
    /// </summary>
    bool Check_OutOfArea()
    {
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

    void CharacterOut()
    {
        // Falls 0.2 units a frame with no speed scaling, so from y = 0 it passes -20 after about
        // 100 frames.
        transform.position -= new Vector3(0, 0.2f, 0);
        if (transform.position.y < -20.0f)
        {
            DestoryThis();
        }
    }

    /// <summary>
    /// The particle object removes itself after 3 seconds; the achievement is reported through
    /// Leaderboard.
    /// </summary>
    public void IntitateParticles()
    {
        GameObject deadparticles = Instantiate(deadParticlesPrefab) as GameObject;
        deadparticles.transform.position = transform.position + new Vector3(0, 0.2f, 0);
        Destroy(deadparticles, 3);
        Leaderboard.ReportAchievement("destroy_any_enemy");
    }

    /// <summary>
    /// Frees the held cell when it lies inside the grid. The shadow check covers an enemy removed
    /// during its drop, before initialMovement destroyed the shadow; a destroyed shadow tests
    /// false.
    /// </summary>
    public void DestoryThis()
    {
        if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
        {
            Level_Generation.EnemyGridArray[xPos, yPos] = 50;
        }
        if (_shadow)
        {
            Destroy(_shadow);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Straight path from start to end plus an upward bump of sin(t * pi) * height, which is 0 at t
    /// = 0 and t = 1 and peaks at t = 0.5. With height 1.5, the midpoint sits 1.5 above the
    /// straight line.
    /// </summary>
    Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
    {
        Vector3 travelDirection = end - start;
        Vector3 result = start + t * travelDirection;
        Vector3 parabolaDirection = Vector3.up;
        result += Mathf.Sin(t * Mathf.PI) * height * parabolaDirection.normalized;
        return result;
    }

    /// <summary>
    /// Signature of the per-frame state methods stored in thisUpdate.
    /// </summary>
    private delegate void ThisUpdate();
}

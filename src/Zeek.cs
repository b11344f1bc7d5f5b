/*
 * Drives one grid enemy that drops onto a cube and then hops between neighbouring cubes by a
 * direction pattern. A delegate holds the per-frame step, and Update runs it only during play;
 * after each landing a coroutine waits 0.7 seconds, picks the next cell and re-arms the hop. The
 * enemy writes its number into the shared enemy grid where it stands and 50 where it leaves, and
 * hops only onto cells holding 50 or off the grid. A freeze power-up and the player's stop event
 * interrupt this cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Zeek : MonoBehaviour 
{
	delegate void ThisUpdate();
	/// <summary>
	/// Current per-frame step; null while waiting to start, between a landing and the next hop, or
	/// after stopping.
	/// </summary>
	ThisUpdate thisUpdate;
	public Enemy_Generator _enemyGenerator;
    private Vector3 StartPos, EndPos;
    /// <summary>
    /// Progress of the current drop or hop from 0 to 1. IntitateIceCube sets it to 2, so
    /// Character_Movement resumed after thawing goes straight to its landing branch instead of
    /// replaying a hop.
    /// </summary>
    private float timer;
	/// <summary>
	/// Grid row and column of the occupied cell; the old pair is freed after a hop claims the new
	/// cell.
	/// </summary>
	private int xPos, yPos,oldXpos,oldYpos;
    private string currentDir;
    private string DirectionType;
	private bool isCollidedWithPlayer;
    public GameObject ElectricSparkPrefab,shadowPrefab;
    private GameObject _shadow ;
    public AudioClip JumpSound;
    public int enemyNumber;
	/// <summary>
	/// Blocked hop attempts since the last landing, which resets it; the third switches the pattern
	/// to GridOut.
	/// </summary>
	public int iterationCount;
	public float yDifference;
	public GameObject deadParticlesPrefab ;
	void Start()
	{
	}


    void OnEnable()
    {
        Player._StopEnemy += StopMovement;
    }

    void OnDisable()
    {
        Player._StopEnemy -= StopMovement;
    }

    void PlayAnimation(string animationName, float animationSpeed)
    {
		animation[animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed ;

        if (animation.isPlaying)
        {
            animation.Stop();
        }
        animation.Play(animationName);

    }
    

	/// <summary>
	/// Claims the start cell, then sets a drop from 8 units above the cube to yDifference above its
	/// child, which becomes the parent so the enemy follows that cube. The shadow goes on the cube,
	/// and the drop starts 0.5 seconds later.
	/// </summary>
	public void Initilize(int _xPos,int _yPos,string _directionType,int _enemyNumber)
    {
        timer = 0;
		xPos = _xPos;
		yPos = _yPos;
        enemyNumber = _enemyNumber;
		if (xPos >= 0 && yPos >= 0)
            Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;


		StartPos = Level_Generation.Cube_ObjectArray [xPos, yPos].transform.position + new Vector3 (0, 8 , 0);

		transform.parent = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ();

		EndPos = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);

		DirectionType = _directionType;
		PlayAnimation ("Drop", 0.5f);
        _shadow = Instantiate(shadowPrefab) as GameObject;
		Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().setShadowPos (_shadow);
		// If play is not running when this fires, thisUpdate stays null and the drop never starts.
		Invoke ("AssignIntialUpdate", 0.5f);
    }

    void AssignIntialUpdate()
    {
        if (Game_Manager.isGamePlaying)
            thisUpdate = initialMovement;
    }


	void Update () 
	{

        if (!Game_Manager.isGamePlaying)
            return;

		if (thisUpdate != null)
			thisUpdate ();
	}
    private bool isFreezeBlast;
    public GameObject IceCube;
    /// <summary>
    /// The next landing reads the flag and stops movement instead of hopping on; destruction
    /// follows in three seconds either way.
    /// </summary>
    public void CollideWithPlayer()
    {
        isCollidedWithPlayer = true;
		Invoke ("DestoryThis", 3);
    }

    /// <summary>
    /// Sparks the own cell and four neighbours whose offsets depend on row parity: from row 2,
    /// column 3 they are (3,4), (1,3), (3,3) and (1,4); from row 3, column 3 they are (4,3), (2,2),
    /// (4,2) and (2,3). The own cell skips the bounds check because this runs only after
    /// Check_OutOfArea returned false.
    /// </summary>
    void CheckForPlayerAround()
    {
        int row = xPos;
        int col = yPos;
        IntiateParticles(row, col);

        if (row % 2 == 0)
        {
            if (((row + 1 < Level_Generation.CubeArray.GetLength(0)) && (row + 1 >= 0)) && ((col + 1 < Level_Generation.CubeArray.GetLength(1)) && (col + 1 >= 0)))
                IntiateParticles(row + 1, col + 1);

            if (row - 1 < Level_Generation.CubeArray.GetLength(0) && row - 1 >= 0 && col < Level_Generation.CubeArray.GetLength(1) && col >= 0)
                IntiateParticles(row - 1, col);

            if (((row + 1 < Level_Generation.CubeArray.GetLength(0)) && (row + 1 >= 0)) && ((col < Level_Generation.CubeArray.GetLength(1)) && (col >= 0)))
                IntiateParticles(row + 1, col);

            if (row - 1 < Level_Generation.CubeArray.GetLength(0) && row - 1 >= 0 && col + 1 < Level_Generation.CubeArray.GetLength(1) && col + 1 >= 0)
                IntiateParticles(row - 1, col + 1);
        }
        else
        {
            if (((row + 1 < Level_Generation.CubeArray.GetLength(0)) && (row + 1 >= 0)) && ((col < Level_Generation.CubeArray.GetLength(1)) && (col >= 0)))
                IntiateParticles(row + 1, col);

            if (row - 1 < Level_Generation.CubeArray.GetLength(0) && row - 1 >= 0 && col - 1 < Level_Generation.CubeArray.GetLength(1) && col - 1 >= 0)
                IntiateParticles(row - 1, col - 1);

            if (((row + 1 < Level_Generation.CubeArray.GetLength(0)) && (row + 1 >= 0)) && ((col - 1 < Level_Generation.CubeArray.GetLength(1)) && (col - 1 >= 0)))
                IntiateParticles(row + 1, col - 1);

            if (row - 1 < Level_Generation.CubeArray.GetLength(0) && row - 1 >= 0 && col < Level_Generation.CubeArray.GetLength(1) && col >= 0)
                IntiateParticles(row - 1, col);
        }
    }

        void IntiateParticles(int rowNumber, int columnNumber)
        {
            if (Level_Generation.CubeArray[rowNumber, columnNumber] == 1 || Level_Generation.CubeArray[rowNumber, columnNumber] == 2)
            {
                GameObject _spark = Instantiate(ElectricSparkPrefab) as GameObject;
				_spark.transform.localPosition = Level_Generation.Cube_ObjectArray[rowNumber, columnNumber].transform.localPosition +  new Vector3(0,0.6f,0);
                Destroy(_spark, 0.7f);
            }
        }

    /// <summary>
    /// A level clear makes the enemy fall away; any other stop leaves it idle. Stopping coroutines
    /// drops a pending SetDirection that would otherwise re-arm the hop.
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
        // A pending thaw is cancelled too, so it cannot restart hopping.
        CancelInvoke("DeactivateFreezeBlast");
        StopAllCoroutines();
        animation.Stop();
    }	


    /// <summary>
    /// An idle enemy freezes now; a moving one freezes when its current drop or hop lands, and a
    /// waiting SetDirection skips its move while the flag is set.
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
        timer = 2;
        StopMovement(false);
        collider.enabled = false;
        IceCube.SetActive(true);
        Invoke("DeactivateFreezeBlast", 3);
    }

    /// <summary>
    /// With timer at 2 the resumed hop lands at once, sparks and schedules the next step.
    /// </summary>
    void DeactivateFreezeBlast()
    {
        IceCube.SetActive(false);
        isFreezeBlast = false;
        collider.enabled = true;
        thisUpdate = Character_Movement;
    }


    /// <summary>
    /// Adds 0.03 times the speed factor per playing frame, so at factor 1 the drop takes 34 frames;
    /// on arrival the shadow goes and the enemy either hops or freezes.
    /// </summary>
    void initialMovement()
    {
        if (timer < 1)
        {
            timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp (StartPos, EndPos, timer);
        }
        else
        {
			transform.tag = "ZEEK";
			Destroy (_shadow);
            if (isFreezeBlast)
                IntitateIceCube();
            else
                thisUpdate = Character_Movement;

        }
    }

	/// <summary>
	/// A hop takes 50 playing frames at speed factor 1 along an arc 1.5 units high, then the
	/// landing branch decides what follows.
	/// </summary>
	void Character_Movement()
	{
		if (timer < 1) 
		{
			timer += 0.02f* PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		} 
		else 
		{
			// Snapping to the cube child's current position follows a cube that moved during the
			// hop.
			if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.CubeArray [xPos, yPos] != 0)
				transform.position = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);
			else 
			{
				transform.position = EndPos;
			}

            if (PlayerPrefs.GetInt("Sound",1) == 1)
            {
                if(JumpSound)
				    audio.PlayOneShot(JumpSound);
			}


		


			{
				bool _isOut = Check_OutOfArea ();
				if (_isOut) 
				{
					if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
						Level_Generation.EnemyGridArray [xPos, yPos] = 50;
					thisUpdate = CharacterOut;
				} 
				else 
				{
					if (isCollidedWithPlayer)
					{
                        StopMovement(false);
					}
					else
					{
                        CheckForPlayerAround();	
						// Idle until SetDirection, started by setNextStep, re-arms the hop after
						// 0.7 seconds.
						thisUpdate = null;
						iterationCount = 0;
                        if (isFreezeBlast)
                            IntitateIceCube();
                        else
						{
							timer = 0;
							setNextStep();
						}
					}
				}
			}


		}
	}

	/// <summary>
	/// Turns the pattern into a SetDirection call whose column increment depends on row parity.
	/// Horizontal goes from (2,3) to (3,4) and from (3,3) to (4,3); Vertical goes from (2,3) to
	/// (3,3) and from (3,3) to (4,2). Random's third and fourth choices step back one row instead,
	/// and Diagonal alternates Vertical-like and Horizontal-like hops, starting Vertical-like. The
	/// signs set the off-grid offset and the vector sets the facing.
	/// </summary>
	void setNextStep()
	{
		 
		if (DirectionType == "Horizontal") 
        {
            if (xPos % 2 == 0)
                StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0)));
            else
                StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0)));
		}

        else if (DirectionType == "Vertical")
        {
            if (xPos % 2 == 0)
				StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0)));
            else
				StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0)));
        }

        else if (DirectionType == "Diagonal")
        {
            if (currentDir == "down")
            {
                currentDir = "right";
                if (xPos % 2 == 0)
					StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0)));
                else
					StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0)));
            }
            else
            {
                currentDir = "down";
                if (xPos % 2 == 0)
					StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0)));
                else
					StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0)));
            }
        }
        else if (DirectionType == "Random")
        {
            int i = Random.Range(0, 4);
            if (i == 0)
            {
                if (xPos % 2 == 0)
					StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0, 135, 0)));
                else
					StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0, 135, 0)));
            }
            else if (i == 1)
            {
                if (xPos % 2 == 0)
					StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0, 225, 0)));
                else
					StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0, 225, 0)));
            }

            else if (i == 2)
            {
                if (xPos % 2 == 0)
					StartCoroutine(SetDirection(-1, 1, 1, -1, 0, new Vector3(0, 315, 0)));
                else
					StartCoroutine(SetDirection(-1, 1, 1, -1, -1, new Vector3(0, 315, 0)));
            }

            else if (i == 3)
            {
                if (xPos % 2 == 0)
					StartCoroutine(SetDirection(1, 1, 1, -1, 1, new Vector3(0, 45, 0)));
                else
					StartCoroutine(SetDirection(1, 1, 1, -1, 0, new Vector3(0, 45, 0)));
            }
        }

        else if (DirectionType == "GridOut")
        {
            // GridOut jumps straight off the grid: the x step equals the rows left, e.g. 5 rows
            // with xPos 1 gives 4.
            int _gridIncreament = Level_Generation.CubeArray.GetLength(0) - xPos;
            // Since xPos plus the increment equals the row count, the target is always off the
            // grid and never rejected; the z offset scales too, e.g. an increment of 4 gives
            // -3.008.
            StartCoroutine(SetDirection(1, 1, -1 * _gridIncreament, _gridIncreament, 1, new Vector3(0, 135, 0)));
        }
	}

    /// <summary>
    /// After 0.7 seconds, and only if not frozen and play is running, accepts a target off the grid
    /// or holding 50 in the enemy grid; any other value blocks the hop.
    /// </summary>
    IEnumerator SetDirection(int xSign, int ySign, int zSign, int xIncreament, int yIncreament, Vector3 forward)
    {

        yield return new WaitForSeconds(0.7f);
        if (!isFreezeBlast && Game_Manager.isGamePlaying)
        {
            oldXpos = xPos;
            oldYpos = yPos;
            xPos = xPos + xIncreament;
            yPos = yPos + yIncreament;
            if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1) || Level_Generation.EnemyGridArray[xPos, yPos] == 50)
            {

                StartPos = EndPos;

                // With no cube to land on, the enemy is unparented and EndPos moves by a fixed
                // offset from the last landing point; otherwise it is parented to the target cube.
                if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1) || Level_Generation.CubeArray[xPos, yPos] == 0)
                {
                    transform.parent = null;
                    EndPos += new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
                }
                else
                {
                    transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
                    EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0, yDifference, 0);
                }

                timer = 0;
                transform.eulerAngles = forward;
                thisUpdate = Character_Movement;
                PlayAnimation("Jump", 0.8f);

                // The new cell is claimed before the old one is freed; they never match because
                // every row increment is nonzero.
                if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
                    Level_Generation.EnemyGridArray[xPos, yPos] = enemyNumber;

                Level_Generation.EnemyGridArray[oldXpos, oldYpos] = 50;
            }
            else
            {
                // Blocked: the position is restored and the pattern switches, Horizontal and
                // Vertical alternating and other patterns becoming Horizontal. setNextStep starts
                // another wait, so each retry costs 0.7 seconds.
                xPos = oldXpos;
                yPos = oldYpos;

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
                if (iterationCount >= 3)
                {
                    DirectionType = "GridOut";

                }
                setNextStep();


            }
        }
    }

	bool Check_OutOfArea()
	{
		if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1)) 
		{
			return true;
		}


		if (Level_Generation.CubeArray [xPos, yPos] == 0) 
		{
			
			return true;
		}
		return false;
	}

	void CharacterOut()
	{

		// Sinks 0.2 units per playing frame and is destroyed once below -20.
		transform.position -= new Vector3 (0, 0.2f, 0);
		if (transform.position.y < -20)
		{
			DestoryThis ();
		}
	}

	public void IntitateParticles()
	{
		GameObject deadParticles = Instantiate (deadParticlesPrefab) as GameObject;
		deadParticles.transform.position = transform.position + new Vector3 (0, 0.2f, 0);
		Destroy (deadParticles,3);
        Leaderboard.ReportAchievement("destroy_any_enemy");
	}

	public void DestoryThis()
	{
		// Frees the cell only when it lies inside the array, then removes the shadow if still
		// present.
		if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
			Level_Generation.EnemyGridArray[xPos, yPos] = 50;
		if (_shadow)
			Destroy (_shadow);
		Destroy (gameObject);
	}

	/// <summary>
	/// Linear travel from start to end plus a sine bump along world up that is zero at both ends:
	/// at t 0.5 the point is the midpoint raised by the full height.
	/// </summary>
	Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 travelDirection = end - start;
		Vector3 levelDirection = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += Mathf.Sin(t * Mathf.PI) * height * levelDirection.normalized;
		return result;
	}

}

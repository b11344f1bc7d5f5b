/*
 * Drives an enemy that drops onto a grid cube from 8 units above and unselects highlighted tiles
 * along the line through its landing cell. It then hops from cube to cube in the pattern named by
 * DirectionType until it leaves the board and falls away. At each landing setNextStep picks a hop.
 * SetDirection then either commits it, moving the enemy's claim in EnemyGridArray from the old
 * cell to the new one, or, if another enemy holds the target, changes DirectionType and asks
 * setNextStep again. Update runs the routine in thisUpdate while the game plays; freeze blasts and
 * Player._StopEnemy pause it.
 */
using UnityEngine;

public class Ergan : MonoBehaviour
{
	//variable declearence
	private delegate void ThisUpdate();
	private ThisUpdate thisUpdate;

	private Vector3 StartPos;
	private Vector3 EndPos;

	private float timer = 0;
	private int xPos = 0, yPos = 0;
	/// <summary>
	/// Cell held before the last SetDirection call, kept so that a blocked move can be undone and
	/// the old cell freed.
	/// </summary>
	private int oldXpos = 0, oldYpos = 0;
	private string currentDir;
	/// <summary>
	/// Step pattern: Horizontal, Vertical, Diagonal, Random or GridOut. SetDirection overwrites it
	/// when a move is blocked, and the new pattern holds for all later hops.
	/// </summary>
	private string DirectionType;

	//Collide With Player
	private	bool isCollidedWithPlayer;

	//External Components
	public Enemy_Generator _enemyGenerator;

	//ShadowObject
	public GameObject shadowPrefab;
	private GameObject _shadow;

	//Sound
	public AudioClip LandSound;
	public AudioClip JumpSound;

	public int enemyNumber = 0;
	/// <summary>
	/// Count of blocked tries since the last landing; Character_Movement resets it, and at 3
	/// SetDirection switches to GridOut.
	/// </summary>
	public int iterationCount = 0;
	public float yDifference = 0f;
	public GameObject deadParticlesPrefab;


	//FREEZEBLAST
	private bool isFreezeBlast;
	public GameObject IceCube;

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

	void PlayAnimation(string animationName,float animationSpeed)
	{
		// Playback rate is the given speed times enemyPowerSpeed; Jump at 0.9 plays at 1.8 when
		// the speed is 2.
		this.animation [animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
		
		if (this.animation.isPlaying) 
			this.animation.Stop ();
		
		this.animation.Play (animationName);
	}


	public void FreezeBlastCall()
	{
		isFreezeBlast = true;
	}
	
	void IntitateIceCube()
	{
		// The freeze clears thisUpdate and stops the animation, and the enemy takes no collisions
		// until the thaw 3 seconds later.
		StopMovement (false);
		collider.enabled = false;
		IceCube.SetActive (true);
		Invoke ("DeactivateFreezeBlast", 3f);

	}
	
	void DeactivateFreezeBlast()
	{
		IceCube.SetActive(false);
		isFreezeBlast = false;
		collider.enabled = true;

		// timer is still at least 1 from the finished move, so Character_Movement goes straight to
		// choosing the next hop.
		thisUpdate = this.Character_Movement;
	}

	//Initlization Function:-
	public void Initilize (int _xPos, int _yPos, string _directionType,int _enemyNumber)
	{
		timer = 0;

		xPos = _xPos;
		yPos = _yPos;
		enemyNumber = _enemyNumber;
		if (xPos >= 0 && yPos >= 0) 
			Level_Generation.EnemyGridArray [xPos, yPos] = enemyNumber;

		// The coordinates must be valid grid indices, because Cube_ObjectArray is read without a
		// check.
		StartPos = Level_Generation.Cube_ObjectArray [xPos, yPos].transform.position + new Vector3 (0, 8f, 0);

		transform.parent = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild();

		EndPos = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);

		DirectionType = _directionType; 

		_shadow = Instantiate (shadowPrefab) as GameObject;
		
		Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().setShadowPos(_shadow);

		// Movement and the Drop clip both start one second after spawning; the movement starts
		// only if the game is playing then.
		Invoke ("AssignIntialUpdate", 1f);

		Invoke ("PlayIntialAnimation", 1f);
	}

	void PlayIntialAnimation()
	{
		PlayAnimation ("Drop", 0.7f);
	}

	void AssignIntialUpdate()
	{
		if (Game_Manager.isGamePlaying)
			thisUpdate = this.initialMovement;
	}

	void Update()
	{
		if (!Game_Manager.isGamePlaying)
			return;

		if(thisUpdate != null)
		{
			thisUpdate();
		}
	}

	//Boolian Monitors
	public void CollideWithPlayer()
	{
		isCollidedWithPlayer = true;
		// The hit is acted on at the next landing, where Character_Movement stops the enemy; it is
		// destroyed 3 seconds after the hit in either case.
		Invoke ("DestoryThis", 3f);
	}

	void StopMovement(bool isLevelClear)
	{
		if(isLevelClear)
		{
			thisUpdate = this.CharacterOut;
			// Cancelling the thaw keeps DeactivateFreezeBlast from replacing CharacterOut with
			// Character_Movement during the fall.
			CancelInvoke ("DeactivateFreezeBlast");
		}
		else
		{
			thisUpdate = null;
		}
		animation.Stop();
	}

	void initialMovement()
	{
		if (timer < 1) 
		{
			timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp (StartPos, EndPos,timer);
		} 
		else 
		{
			_enemyGenerator._gameManager.EnableCameraShake (0.5f);
			// Runs before a hop is chosen, while xPos and yPos are still the landing cell.
			TurnRowIntoDefaultColor();

			if(isFreezeBlast)
				IntitateIceCube();
			else
				thisUpdate = this.Character_Movement;

			transform.tag = "ERGAN";

			Destroy(_shadow);

			PlayAnimation("Drop",0.5f);

			if(PlayerPrefs.GetInt("Sound",1) == 1  && LandSound != null)
				audio.PlayOneShot(LandSound);

		}
	}

	void TurnRowIntoDefaultColor()
	{
		int row = xPos;
		int col = yPos;

		string playerIndex = _enemyGenerator.getPlayerIndex();
		// Each coordinate is one digit character, at index 0 or 2; subtracting 48, the code of
		// '0', turns '3' into 3.
		int playerXPos = System.Convert.ToInt32(playerIndex[0]) - 48;
		int playerYPos = System.Convert.ToInt32(playerIndex[2]) - 48;

		//forward Direction
		while(row < Level_Generation.CubeArray.GetLength(0) && col < Level_Generation.CubeArray.GetLength(1))
		{

			// A tile valued 2 is set back to 1 and unselected, unless the player stands on it.
			if(Level_Generation.CubeArray[row,col] == 2)
			{
				if(row != playerXPos || col != playerYPos)
				{
					Level_Generation.CubeArray[row,col] = 1;
					Level_Generation.Cube_ObjectArray[row,col].GetComponent<Cube>().unSelectCube();
				}
			}
			
			
			if(row % 2 == 0 )
			{
				row++;
				col++;
			}
			else
			{
				row++;
			}
		}

		row = xPos;
		col = yPos;
		//Backward Direction
		while(row >= 0 && col >= 0)
		{
			if(Level_Generation.CubeArray[row,col] == 2)
			{
				if(row != playerXPos || col != playerYPos)
				{
					Level_Generation.CubeArray[row,col] = 1;
					Level_Generation.Cube_ObjectArray[row,col].GetComponent<Cube>().unSelectCube();
				}
			}
			
			
			if(row % 2 == 0)
			{
				row--;	
			}
			else
			{
				row--;
				col--;
			}
		}

	}

	void Character_Movement()
	{
		if (timer < 1) 
		{
			// Hops advance 0.02 per frame at speed 1, so a hop takes about 50 frames.
			timer += 0.02f * PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		} 
		else 
		{
			// On a real tile the enemy snaps to the cube child so the hop ends exactly on the
			// cube; otherwise it ends at the computed EndPos.
			if(xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.CubeArray[xPos,yPos] != 0)
				transform.position = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);
			else
				transform.position = EndPos;

			bool isCharacterOut = Check_OutOfArea ();
			
			if (isCharacterOut)
			{
				//Free Grid Array 
				if(xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
					Level_Generation.EnemyGridArray[xPos,yPos] = 50;

				thisUpdate = this.CharacterOut;
			}
			else 
			{
				if(isCollidedWithPlayer)
				{
					StopMovement(false);
					return;
				}

				// thisUpdate is cleared before the choice, so a freeze leaves the enemy idle;
				// SetDirection sets it again once a hop is committed.
				iterationCount = 0;
				thisUpdate = null;
				
				if(isFreezeBlast)
					IntitateIceCube();
				else
				{
					setNextStep();
					
					timer = 0f;
				}

			}
			
		}
	}

	void setNextStep()
	{
		//Horizontal,Vertical,Digonal,Random->This Are the possible direction type
		if(DirectionType == "Horizontal")
		{
			// Rows are staggered, so the column step depends on row parity. Horizontal goes to
			// (x+1, y+1) from even rows and to (x+1, y) from odd rows; Vertical goes to (x+1, y)
			// and (x+1, y-1).
			if(xPos % 2 == 0)
			{
				SetDirection(1,-1,-1,1,1,new Vector3(0,135f,0));
			}
			else
			{
				SetDirection(1,-1,-1,1,0,new Vector3(0,135f,0));
			}
			
		}
		else if(DirectionType == "Vertical")
		{
			if(xPos % 2 == 0)
			{
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225f,0));
			}
			else
			{
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225f,0));
			}
			
		}
		else if(DirectionType == "Diagonal")
		{
			// Diagonal alternates the two patterns; currentDir starts as null, so the first hop is
			// a Vertical one.
			if(currentDir == "down")
			{
				currentDir = "right";
				
				if(xPos % 2 == 0)
					SetDirection(1,-1,-1,1,1,new Vector3(0,135f,0));
				else
					SetDirection(1,-1,-1,1,0,new Vector3(0,135f,0));
				
				return;
			}
			else
			{
				currentDir = "down";
				
				if(xPos % 2 == 0)
					SetDirection(-1,-1,-1,1,0,new Vector3(0,225f,0));
				else
					SetDirection(-1,-1,-1,1,-1,new Vector3(0,225f,0));
				
				return;
			}
		}
		else if(DirectionType == "Random")
		{
			// Random.Range with int bounds excludes the upper one, so random is 0 to 3: two
			// forward patterns and two that decrease x.
			int random = Random.Range(0,4);
			
			if(random == 0)
			{
				if(xPos % 2 == 0)
				{
					SetDirection(1,-1,-1,1,1,new Vector3(0,135f,0));
				}
				else
				{
					SetDirection(1,-1,-1,1,0,new Vector3(0,135f,0));
				}
			}
			else if(random == 1)
			{
				if(xPos % 2 == 0)
				{
					SetDirection(-1,-1,-1,1,0,new Vector3(0,225f,0));
				}
				else
				{
					SetDirection(-1,-1,-1,1,-1,new Vector3(0,225f,0));
				}
			}
			else if(random == 2)
			{
				if(xPos % 2 == 0)
				{
					SetDirection(-1,1,1,-1,0,new Vector3(0,315f,0));
				}
				else
				{
					SetDirection(-1,1,1,-1,-1,new Vector3(0,315f,0));
				}
			}
			else if(random == 3)
			{
				if(xPos % 2 == 0)
				{
					SetDirection(1,1,1,-1,1,new Vector3(0,45f,0));
				}
				else
				{
					SetDirection(1,1,1,-1,0,new Vector3(0,45f,0));
				}
			}
		}
		else if(DirectionType == "GridOut")
		{
			// GridOut sets x to one past the last row, so SetDirection never finds the target
			// blocked and the chain of retries ends here.
			int fwdpos = Level_Generation.CubeArray.GetLength (0) - xPos;
			SetDirection (1, 1, -1 * (fwdpos), fwdpos, 1, new Vector3 (0, 135f, 0));
		}
	}

	//Set the Direction this player is going to travel in the grid..
	public void SetDirection(int xSign,int ySign,int zSign,int xIncrement,int yIncrement,Vector3 forward)
	{
		oldXpos = xPos;
		oldYpos = yPos;

		xPos += xIncrement;
		yPos += yIncrement;

		// When the target cell holds another enemy, the move is undone and the other axis is
		// tried; after three blocked tries in a row the enemy switches to GridOut.
		if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.EnemyGridArray[xPos, yPos] != 50) 
		{	
			xPos = oldXpos;
			yPos = oldYpos;

			// Any type other than Horizontal or Vertical falls back to Horizontal; after that,
			// further blocks alternate between Horizontal and Vertical.
			if(DirectionType != "Horizontal" && DirectionType != "Vertical")
				DirectionType = "Horizontal";
			else if(DirectionType == "Horizontal")
				DirectionType = "Vertical";
			else if(DirectionType == "Vertical")
				DirectionType = "Horizontal";

			iterationCount ++;

			if(iterationCount >= 3)
				DirectionType = "GridOut";

			setNextStep();
		
			return;
		}


		StartPos = EndPos;

		// Off the board, or on a 0 tile, there is no cube to land on, so the enemy is unparented
		// and EndPos moves by the fixed hop offset.
		if(xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
		{
			transform.parent = null;
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign,0.752f * zSign);
		}
		else if(Level_Generation.CubeArray[xPos,yPos] == 0)
		{
			transform.parent = null;
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign,0.752f * zSign);
		}
		else
		{
			transform.parent = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ();
			EndPos = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);
		}

		timer = 0f;

		transform.eulerAngles = forward;

		thisUpdate = this.Character_Movement;

		PlayAnimation ("Jump", 0.9f);

		if(PlayerPrefs.GetInt("Sound",1) == 1 && JumpSound != null)
			audio.PlayOneShot(JumpSound);

		// The new cell is claimed before the old one is freed. The old cell needs no bounds check
		// because Check_OutOfArea passed for it before this hop was chosen.
		if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1)) 
			Level_Generation.EnemyGridArray [xPos, yPos] = enemyNumber;
		
		Level_Generation.EnemyGridArray [oldXpos, oldYpos] = 50;

	}

	bool Check_OutOfArea()
	{
		if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
			return true;
		else if (Level_Generation.CubeArray [xPos, yPos] == 0)
			return true;
		else
			return false;
	}

	void CharacterOut()
	{
		transform.position -= new Vector3(0,0.2f,0);

		if(transform.position.y < -20)
		{
			DestoryThis();
		}
	}
	//DESTORY FUNTIONS
	public void IntitateParticles()
	{
		GameObject _partcicle = Instantiate(deadParticlesPrefab) as GameObject;
		_partcicle.transform.position = transform.position + new Vector3(0f,0.2f,0f);
		
		Destroy(_partcicle,3f);
		
		// The achievement is reported every time particles spawn.
		Leaderboard.ReportAchievement("destroy_any_enemy");
	}
	public void DestoryThis()
	{
		// Only in-grid cells are freed, since a falling enemy's indices can lie past the board.
		if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1)) 
			Level_Generation.EnemyGridArray [xPos, yPos] = 50;
		
		if (_shadow)
			Destroy (_shadow);
		
		Destroy (gameObject);
	}
	
	Vector3 SampleParabola( Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 travelDirection = end - start;
		Vector3 levelDirecteion = Vector3.up;
		// The straight path from start to end plus height * sin(pi t) upward; the arc adds nothing
		// at t 0 or 1 and adds the full height at t 0.5.
		var result =  start + t * travelDirection;
		result += (Mathf.Sin(t*Mathf.PI) *height * levelDirecteion.normalized);
		
		return result;
	}

}

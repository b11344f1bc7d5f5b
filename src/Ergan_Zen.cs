/*
 * Runs one heavier hopping enemy through the same phases on the cube grid, switching phase through
 * the method stored in thisUpdate and run by Update. After Initilize and a 0.5 s delay it falls 10
 * units onto its cell, plays a fall sound and the Drop clip, and shakes the camera. On each
 * landing it either sinks off the grid, stops on player contact, freezes, or asks setNextStep for
 * the next cell in its DirectionType pattern. SetDirection claims cells in
 * GridManager_Zen.EnemyVaules with enemyNumber and writes 50 to the cell left behind. Player_Zen's
 * _StopEnemy event freezes it, or on level clear lifts and destroys it.
 */
using System;
using UnityEngine;

public class Ergan_Zen : MonoBehaviour
{
	delegate void ThisUpdate();
	/// <summary>
	/// null leaves the enemy idle; otherwise Update runs the held phase each frame.
	/// </summary>
	private ThisUpdate thisUpdate;

	public Vector3 StartPos;
	public Vector3 EndPos ;
	public float timer ;

	/// <summary>
	/// Cell coordinates become "x,y" keys for grid lookups and may go negative off the grid.
	/// oldXpos and oldYpos allow a blocked move to be undone.
	/// </summary>
	int xPos;
	int yPos;
	int oldXpos;
	int oldYpos;
	string currentDir;
	string DirectionType;
	bool isCollidedWithPlayer;

	public Enemy_Generator_Zen _enemyGenerator;

	public GameObject deadParticlesPrefab ;

	public GameObject shadowPrefab ;
	GameObject _shadow ;

	public AudioClip JumpSound;
	public AudioClip FallSound;

	public int enemyNumber;
	/// <summary>
	/// Blocked attempts since the last landing; reaching 3 switches DirectionType to GridOut.
	/// </summary>
	public int iterationCount;
	public float yDifference;

	bool isFreezeBlast;
	public GameObject IceCube;


	void Start()
	{
	  
	}

	void OnEnable()
	{
		// Removed again in OnDisable, so inactive enemies are not called.
		Player_Zen._StopEnemy+=StopMovement;
	}

	void OnDisable()
	{
		Player_Zen._StopEnemy-=StopMovement;
	}

	public void Initilize(int _xPos, int _yPos,string _directionType,int _enemyNumber)
	{
		timer = 0;
		xPos = _xPos;
		yPos = _yPos;

		enemyNumber = _enemyNumber;
	

		if(this.xPos >= 0 && this.yPos >= 0)
		{
			GridManager_Zen.EnemyVaules[this.xPos.ToString() + "," + this.yPos.ToString()] = enemyNumber;
		}

		transform.parent = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();

		EndPos = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position  + new Vector3(0, yDifference,0) ;

		// yDifference must be set before this call, since EndPos uses it; the fall then starts 10
		// units above the landing point.
		StartPos = EndPos + new Vector3(0,10,0);

		DirectionType = _directionType;

		Invoke("AssignIntialUpdate",0.5f);

	}

	void AssignIntialUpdate()
	{
		// Nothing is assigned if the game is not playing when the 0.5 s delay ends.
		if(GameManager_Zen.isGamePlaying)
		{
			thisUpdate = initialMovement;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Invoke-scheduled thaws and destroys still run while this check pauses the phases.
		if(!GameManager_Zen.isGamePlaying)
			return;

		if(thisUpdate != null)
			thisUpdate();
	}

	public void CollideWithPlayer()
	{
		// The stop is applied at the next landing.
		isCollidedWithPlayer = true;

	}

	public void StopMovement(bool isLevelClear)
	{
		// A pending thaw is dropped, so it cannot set the enemy moving again.
		CancelInvoke("DeactivateFreezeBlast");

		if(isLevelClear)
		{
			Invoke ("DestoryThis",3f);
			thisUpdate = CharacterUp;
		}
		else
		{
			thisUpdate = null;
		}

		animation.Stop();

	
	}

	void PlayAnimation(string animationName , float animationSpeed)
	{
		// The speed scales with the shared power speed, and any clip already playing is stopped
		// first.
		this.animation[animationName].speed = animationSpeed*PowerUpManager.enemyPowerSpeed;

		if(animation.isPlaying)
		{
			animation.Stop();
		}
		
		animation.Play(animationName);
		
		
	}

	public void IntitateParticles()
	{
		GameObject deadParticles = (GameObject)Instantiate(deadParticlesPrefab);
		// The effect spawns 0.2 units up and lives 3 s; an achievement is reported each time this
		// runs.
		deadParticles.transform.position = this.transform.position + new Vector3(0,0.2f,0);
		Destroy(deadParticles,3);
		Leaderboard.ReportAchievement("destroy_any_enemy");
	}

	public void FreezeBlastCall()
	{
		isFreezeBlast = true;
	}

	void IntitateIceCube()
	{
		// The collider is off while the ice cube shows for 3 s.
		StopMovement(false);

		collider.enabled = false;
		IceCube.SetActive(true);
		Invoke("DeactivateFreezeBlast",3f);
	}

	void DeactivateFreezeBlast()
	{
		IceCube.SetActive(false);
		isFreezeBlast = false;

		collider.enabled = true;
		// timer is already at or above 1, so the next frame lands and picks a new step at once.
		thisUpdate = Character_Movement;


	}
	void initialMovement()
	{
		if(timer < 1)
		{
			// At power speed 1 the fall takes about 34 frames (34 × 0.03 = 1.02), and Lerp clamps
			// the final frame onto EndPos.
			timer +=  0.03f*PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp(StartPos,EndPos,timer);
			
		}
		else
		{
			Destroy(_shadow);
			transform.tag = "ERGAN";

			if(isFreezeBlast)
			{
				IntitateIceCube();
			}
			else
			{
				if(PlayerPrefs.GetInt("Sound",1) == 1 && FallSound)
				{
					audio.PlayOneShot(FallSound);
				}
				
				PlayAnimation("Drop",1f);
				
				// Reaches the camera through the generator's game manager, so _enemyGenerator must
				// be assigned before landing.
				_enemyGenerator._gameManager._cameraManager.GetComponent<ShakeEffect_Zen>().EnableShake(0.5f);
				
				thisUpdate = Character_Movement;
			}
		}
		
	}

	int getIndexValue(int _xPos , int _yPos)
	{
		
		int indexValue = 0;
		// Missing cells and cells storing 0 both yield 0.
		if(GridManager_Zen.GridValues.TryGetValue(_xPos + "," + _yPos, out indexValue))
		{
			if(indexValue != 0)
			{
				return indexValue;
			}
			return 0;
		}
		return 0;
		
	}

	void Character_Movement()
	{
		if(timer < 1)
		{
			// At power speed 1 a hop takes 63 frames: 62 × 0.016 = 0.992 is still below 1, and 63
			// × 0.016 = 1.008 is not.
			timer +=  0.016f*PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola(StartPos,EndPos,1.5f,timer);
					
		}
		else
		{
			if(getIndexValue(xPos,yPos) != 0)
			{
				// The position is re-read from the cube child instead of trusting EndPos.
				transform.position = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position  + new Vector3(0,yDifference,0) ;
			}
			else
			{
				transform.position = EndPos;
			}
			
			bool _out = Check_OutOfArea();
		
			
			// A value of 0 or no entry means off the grid: the enemy frees its cell, sinks 0.2 per
			// frame and is destroyed after 3 s.
			if(_out)
			{
				if(this.xPos >= 0 && this.yPos >= 0)
				{
					GridManager_Zen.EnemyVaules[this.xPos.ToString() + "," + this.yPos.ToString()] = 50;
				}
				
				Invoke ("DestoryThis",3f);
				thisUpdate = CharacterOut;
			}
			else
			{
				if(isCollidedWithPlayer)
				{
					if(this.xPos >= 0 && this.yPos >= 0)
					{
						GridManager_Zen.EnemyVaules[this.xPos.ToString() + "," + this.yPos.ToString()] = this.enemyNumber;
					}
					StopMovement(false);
				}
				else
				{
					thisUpdate = null;
					// The reset gives each landing three blocked attempts.
					iterationCount = 0;
					if(isFreezeBlast)
					{
						IntitateIceCube();
					}
					else
					{
						// Unlike a fixed hop, the step follows DirectionType; once it is GridOut,
						// every later call stops the enemy.
						setNextStep();
						timer = 0;
					}
				}
			}
		}





	}

	/// <summary>
	/// Rows are staggered by column parity: a Vertical step from x=4 goes to (5, y), but from x=5
	/// it goes to (6, y-1). Diagonal begins with the down step because currentDir starts null, and
	/// Random draws 0–3.
	/// </summary>
	void setNextStep()
	{
		if(DirectionType == "Horizontal")
		{
			if(xPos %2 == 0)
			{
				SetDirection(1,-1,-1,1,1,new Vector3(0f,135f,0f));
			}
			else
			{
				SetDirection(1,-1,-1,1,0,new Vector3(0f,135f,0f));
			}
		}
		else if(DirectionType == "Vertical")
		{
			if(xPos %2 == 0)
			{
				SetDirection(-1,-1,-1, 1,0, new Vector3(0f,225f,0f));
			}
			else
			{
				SetDirection(-1,-1,-1, 1,-1, new Vector3(0f,225f,0f));
			}
		}
		else if(DirectionType == "Diagonal")
		{
			if(currentDir == "down")
			{
				currentDir = "right";
				if(xPos %2 == 0)
				{
					SetDirection(1,-1,-1,1,1,new Vector3(0f,135f,0f));
				}
				else
				{
					SetDirection(1,-1,-1,1,0,new Vector3(0f,135f,0f));
				}
			}
			else
			{
				currentDir = "down";
				if(xPos %2 == 0)
				{
					SetDirection(-1,-1,-1, 1,0, new Vector3(0f,225f,0f));
				}
				else
				{
					SetDirection(-1,-1,-1, 1,-1, new Vector3(0f,225f,0f));
				}
			}
		}
		else if(DirectionType == "Random")
		{
			int _random = UnityEngine.Random.Range(0,4);
			
			if(_random == 0)
			{
				if(xPos %2 == 0)
				{
					SetDirection(1,-1,-1,1,1,new Vector3(0f,135f,0f));
				}
				else
				{
					SetDirection(1,-1,-1,1,0,new Vector3(0f,135f,0f));
				}
			}
			else if(_random == 1)
			{
				if(xPos %2 == 0)
				{
					SetDirection(-1,-1,-1, 1,0, new Vector3(0f,225f,0f));
				}
				else
				{
					SetDirection(-1,-1,-1, 1,-1, new Vector3(0f,225f,0f));
				}
			}
			else if(_random == 2)
			{
				if(xPos %2 == 0)
				{
					SetDirection(-1,1,1,-1,0 , new Vector3(0f,315f,0f));
				}
				else
				{
					SetDirection(-1,1,1,-1,-1 , new Vector3(0f,315f,0f));
				}
			}
			else if(_random == 3)
			{
				if(xPos %2 == 0)
				{
					SetDirection(1,1,1, -1,1 , new Vector3(0f,45f,0f));
				}
				else
				{
					SetDirection(1,1,1, -1,0, new Vector3(0f,45f,0f));
				}
			}
			
			
		}
		else if(DirectionType == "GridOut")
		{
			Debug.Log("call");
			
			StopMovement(false);
		}
	}
	
	public void SetDirection(int xSign,int ySign,int zSign,int xIncrement , int yIncrement, Vector3 forward)
	{
		this.oldXpos = this.xPos;
		this.oldYpos = this.yPos;
		
		this.xPos = xPos + xIncrement;
		this.yPos = yPos + yIncrement;
		
		// Only an exact grid value of 1 with an enemy value other than 50 blocks the move; the
		// blocked path alternates Horizontal and Vertical and retries through setNextStep.
		if(getIndexValue(xPos, yPos) == 1 &&  GridManager_Zen.EnemyVaules[this.xPos + "," +this.yPos] != 50)
		{
			xPos = oldXpos;
			yPos = oldYpos;
			
			//called incase sudden stucked
			if(DirectionType != "Horizontal" && DirectionType != "Vertical")
			{
				DirectionType = "Horizontal";
			}
			else if(DirectionType == "Horizontal")
			{
				DirectionType = "Vertical";
			}
			else if(DirectionType == "Vertical")
			{
				DirectionType = "Horizontal";
			}
			
			iterationCount++;
			if(iterationCount >=3)
			{
				DirectionType = "GridOut";
			}
			setNextStep();
		}
		else
		{
			StartPos = EndPos;

			// Off-grid or zero-value targets unparent the enemy and offset EndPos by the signs;
			// for example, signs (-1,1,1) give (-0.752, 0.922, 0.752).
			if(this.xPos < 0 || this.yPos < 0)
			{
				transform.parent = null;
				EndPos = EndPos + new Vector3(0.752f*xSign, 0.922f*ySign, 0.752f*zSign);
			}
			else
			{
				if(getIndexValue(this.xPos, this.yPos) == 0)
				{
					transform.parent = null;
					EndPos = EndPos + new Vector3(0.752f*xSign, 0.922f*ySign, 0.752f*zSign);
				}
				else
				{
					transform.parent = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
					EndPos = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0,yDifference,0) ;
				}
			}
			
			timer = 0;
			transform.eulerAngles = forward;
			
			// The hop begins on the next frame with timer reset to 0.
			thisUpdate = Character_Movement;
			
			PlayAnimation("Jump",1);
			
			if(PlayerPrefs.GetInt("Sound",1) == 1 && JumpSound)
			{
				audio.PlayOneShot(JumpSound);
			}
			
			
			
			
			// The new cell is claimed before the old cell is set to 50. The old key is written
			// even with negative coordinates and never equals the new one.
			if(this.xPos >= 0 && this.yPos >= 0)
			{
				GridManager_Zen.EnemyVaules[this.xPos.ToString() + "," + this.yPos.ToString()] = this.enemyNumber;
			}
			
			
			GridManager_Zen.EnemyVaules[this.oldXpos.ToString() + "," + this.oldYpos.ToString()] = 50;
		}
		
		
		
	}
	
	bool Check_OutOfArea()
	{
		if( getIndexValue(xPos, yPos) == 0)
		{
			return true;
		}

		return false;

	}

	void CharacterOut()
	{
		// Sinks each frame until DestoryThis runs 3 s later.
		transform.position -= new Vector3(0,0.2f,0);
	}

	void CharacterUp()
	{
		transform.position += new Vector3(0,0.2f,0);
	}

	/// <summary>
	/// Frees the current cell if it is on the grid, removes any shadow and destroys the enemy.
	/// </summary>
	public void DestoryThis()
	{

		if(this.xPos >= 0 && this.yPos >= 0)
		{
			GridManager_Zen.EnemyVaules[this.xPos.ToString() + "," + this.yPos.ToString()] = 50;
		}
		
		if(_shadow)
		{
			Destroy(_shadow);
		}

		Destroy(gameObject);

	}

	/// <summary>
	/// Adds Sin(t·π)·height above the straight line; with height 1.5 the peak at t = 0.5 is 1.5
	/// units up.
	/// </summary>
	Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t) {
		Vector3 travelDirection = end - start;
		Vector3 levelDirection = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += Mathf.Sin(t * Mathf.PI) * height * levelDirection.normalized;
		return result;
	}

}

/*
 * Drives one hopping enemy across a grid of cubes, one phase at a time. Initilize places it above
 * its start cell, and half a second later Update starts running whichever phase method thisUpdate
 * holds. The enemy first drops onto the cell, then hops along arcs; each landing decides whether
 * it sinks off the grid, stops after touching the player, freezes in an ice cube, or moves on
 * through SetDirection. Its cell is shared with other code through GridManager_Zen.EnemyVaules:
 * the cell it enters gets enemyNumber and the cell it leaves gets 50. Player_Zen's _StopEnemy
 * event either freezes it or, on level clear, floats it up and destroys it.
 */
using System;
using UnityEngine;

public class Buster_Zen : MonoBehaviour
{
	/// <summary>
	/// thisUpdate holds the current phase method; null means the enemy is idle.
	/// </summary>
	delegate void ThisUpdate();
	private ThisUpdate thisUpdate;

	/// <summary>
	/// StartPos and EndPos are the two ends of the current drop or hop, and timer is its progress
	/// from 0 to 1.
	/// </summary>
	public Vector3 StartPos;
	public Vector3 EndPos ;
	public float timer ;

	/// <summary>
	/// Grid cell used to build "x,y" keys. It can go negative when a hop leaves the grid, and the
	/// old pair lets SetDirection undo a blocked move.
	/// </summary>
	int xPos;
	int yPos;
	int oldXpos;
	int oldYpos;
	/// <summary>
	/// currentDir matters only for Diagonal, where it alternates the step. DirectionType is
	/// rewritten whenever the enemy gets blocked.
	/// </summary>
	string currentDir;
	string DirectionType;
	bool isCollidedWithPlayer;

	public Enemy_Generator_Zen _enemyGenerator;

	public GameObject deadParticlesPrefab ;
	public GameObject shadowPrefab ;
	GameObject _shadow;
	public AudioClip JumpSound;

	public int enemyNumber;
	/// <summary>
	/// Counts blocked attempts since the last landing; at 3 the direction becomes GridOut.
	/// </summary>
	public int iterationCount;
	public float yDifference;


	/// <summary>
	/// Set by FreezeBlastCall and acted on only at the next landing.
	/// </summary>
	bool isFreezeBlast;
	public GameObject IceCube;


	void Start()
	{
	  
	}

	void OnEnable()
	{
		// The handler is removed in OnDisable, so a disabled or destroyed enemy no longer receives
		// the stop event.
		Player_Zen._StopEnemy+=StopMovement;
	}

	void OnDisable()
	{
		Player_Zen._StopEnemy-=StopMovement;
	}

	/// <summary>
	/// EndPos is computed here from yDifference, so yDifference must already be set. Only
	/// non-negative coordinates are written to EnemyVaules.
	/// </summary>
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



		EndPos = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position  + new Vector3(0,yDifference,0);
		// Subtracting (0,-15,0) adds 15 to y, so the drop starts 15 units straight above the
		// landing point.
		StartPos = EndPos- new Vector3(0f,-15f,0f);

		DirectionType = _directionType;

		Invoke("AssignIntialUpdate",0.5f);

	}

	void AssignIntialUpdate()
	{
		// If the game is not playing at the 0.5 s mark, no phase is assigned here.
		if(GameManager_Zen.isGamePlaying)
		{
			thisUpdate = initialMovement;
		}
	}
	// Update is called once per frame
	void Update ()
	{
		// While the game is not playing no phase advances, but calls scheduled with Invoke are not
		// gated by this check.
		if(!GameManager_Zen.isGamePlaying)
			return;

		if(thisUpdate != null)
			thisUpdate();
	}


	public void CollideWithPlayer()
	{
		// Only sets a flag; the stop happens at the next landing in Character_Movement.
		isCollidedWithPlayer = true;

	}

	/// <summary>
	/// Level clear makes the enemy rise for 3 s and then be destroyed; any other stop just freezes
	/// it where it is. A pending thaw is dropped.
	/// </summary>
	public void StopMovement(bool isLevelClear)
	{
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
		// The clip speed scales with the shared enemy power speed.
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
		// The effect appears 0.2 units above the enemy and is destroyed after 3 s.
		deadParticles.transform.position = this.transform.position + new Vector3(0,0.2f,0);
		deadParticles.particleSystem.renderer.material.color = new Color32(157,172,48,255);
		Destroy(deadParticles,3);
	}

	public void FreezeBlastCall()
	{
		isFreezeBlast = true;
	}

	/// <summary>
	/// Stopping clears thisUpdate, and the collider stays off for the 3 s the ice cube shows.
	/// </summary>
	void IntitateIceCube()
	{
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
		// timer is still at or above 1 here, so the next frame goes straight to the landing branch
		// and picks a new hop.
		thisUpdate = Character_Movement;
	}
	void initialMovement()
	{
		if(timer < 1)
		{
			// At power speed 1, timer grows 0.06 per frame, so the drop takes about 17 frames (17
			// × 0.06 = 1.02). Lerp clamps t, so the last frame lands exactly on EndPos.
			timer +=  0.06f*PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp(StartPos,EndPos,timer);
			
		}
		else
		{
			Destroy(_shadow);
			transform.tag = "BUSTER";
			if(isFreezeBlast)
			{
				IntitateIceCube();
			}
			else
			{
				Destroy(_shadow);
				transform.tag = "BUSTER";
				thisUpdate = Character_Movement;
				animation["Drop"].speed = 1f*PowerUpManager.enemyPowerSpeed;
				animation.Play("Drop");
			}
		}

	}
	int getIndexValue(int _xPos , int _yPos)
	{

		int indexValue = 0;
		// A missing key and a stored 0 both come back as 0, and any other value is returned as is.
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
			// At power speed 1 a hop takes about 34 frames (34 × 0.03 = 1.02).
			timer +=  0.03f*PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola(StartPos,EndPos,1.5f,timer);
			
		}
		else
		{
			if(getIndexValue(xPos,yPos) != 0)
			{
				// The position is read again from the cube child rather than taken from EndPos.
				transform.position = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position  + new Vector3(0,yDifference,0);
			}
			else
			{
				transform.position = EndPos;
			}
			


			bool _out = Check_OutOfArea();
			
			// A cell with grid value 0 or no entry counts as outside. The enemy then frees its
			// cell, sinks each frame and is destroyed after 3 s.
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
					// The count restarts so that each landing gets three blocked attempts before
					// GridOut.
					iterationCount = 0;

					if(isFreezeBlast)
					{
						IntitateIceCube();
					}
					else
					{
						// Always hops three columns back with no row change, facing 315°. Off the
						// grid, EndPos moves by (-0.752, 0.922, 2.256).
						SetDirection(-1,1,3, -3,0 , new Vector3(0f,315f,0f));
						timer = 0;
					}
				}
			}
		}


	}

	/// <summary>
	/// Rows are staggered by column parity: from x=2 a Horizontal step goes to (3, y+1), but from
	/// x=3 it goes to (4, y). Diagonal starts with the down step because currentDir begins null.
	/// Random draws 0–3, since Range excludes 4.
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

		// Only a target whose grid value is exactly 1 and whose enemy value is not 50 blocks the
		// move. Each retry through setNextStep raises iterationCount, and GridOut ends the
		// recursion by stopping.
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
			// A negative or zero-value target unparents the enemy and offsets EndPos by the signs;
			// for example, signs (1,-1,-1) give (0.752, -0.922, -0.752).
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
					EndPos = GridManager_Zen.GridObjects[this.xPos.ToString()+ "," +this.yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0,yDifference,0);
				}
			}
			
			timer = 0;
			transform.eulerAngles = forward;
			
			thisUpdate = Character_Movement;

			// Plays only when the Sound preference is 1 (the default) and a clip is assigned.
			if(PlayerPrefs.GetInt("Sound",1) == 1 && JumpSound)
			{
				audio.PlayOneShot(JumpSound);
			}
			
			if(this.xPos >= 0 && this.yPos >= 0)
			{
				GridManager_Zen.EnemyVaules[this.xPos.ToString() + "," + this.yPos.ToString()] = this.enemyNumber;
			}
				

			// The new cell is claimed first. Every increment pair has a non-zero x, so the old key
			// always differs from the new one, and it is written even when negative.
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
		// Sinks each frame until the scheduled DestoryThis runs.
		transform.position -= new Vector3(0,0.4f,0);
	}

	void CharacterUp()
	{
		transform.position += new Vector3(0,0.2f,0);
	}

	/// <summary>
	/// Frees the current cell and removes any shadow; runs 3 s after falling off the grid or after
	/// level clear.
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
	/// Straight interpolation plus Sin(t·π)·height upward: at t = 0.5 with height 1.5 the point is
	/// 1.5 units above the midpoint, and at t = 0 and t = 1 the arc adds nothing.
	/// </summary>
	Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t) {
		Vector3 travelDirection = end - start;
		Vector3 levelDirection = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += Mathf.Sin(t * Mathf.PI) * height * levelDirection.normalized;
		return result;
	}

}

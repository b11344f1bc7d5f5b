/*
 * Drives a bomb enemy that hops across the same staggered cube grid and explodes on a timer,
 * sharing cell state through GridManager_Zen's "x,y"-keyed dictionaries. Initilize places it and
 * schedules StartTicking 2 or 3 seconds later. Ticking plays the fuse animation and sound and
 * schedules the inflation animation and Blast. Blast spawns particles on the bomb's own cell and
 * four neighbours and then removes the bomb. Movement uses the same land-then-setNextStep cycle,
 * but SetDirection runs at once with no blink delay. The freeze power-up freezes the bomb
 * immediately, and Player_Zen's stop event halts it or lifts it away.
 */
using UnityEngine;

public class Bomb_Zen : MonoBehaviour 
{
	delegate void ThisUpdate();
	
	/// <summary>
	/// Current per-frame state. Null keeps the bomb still.
	/// </summary>
	ThisUpdate thisUpdate;
	
	public Vector3 StartPos;
	public Vector3 EndPos;
	public float timer;
	
	int xPos;
	int yPos;
	
	private int oldXpos;
	private int oldYpos;
	
	private string currentDir;
	
	private string DirectionType;
	
	private bool isCollidedWithPlayer;
	
	public Enemy_Generator_Zen _enemyGenerator;
	
	public GameObject deadParticlesPrefab;
	public GameObject shadowPrefab;
	private GameObject _shadow;
	
	public AudioClip JumpSound;
	public AudioClip bombTickingSound;
	public AudioClip BlastSound;
	
	public GameObject BlasParticlePrefab;
	public GameObject lightParticlePrefab;
	
	public int enemyNumber;
	
	public int iterationCount;
	
	public float yDifference;
	
	
	/// <summary>
	/// While true, landings and StartTicking defer to the freeze. Only DeactivateFreezeBlast clears
	/// it.
	/// </summary>
	private bool isFreezeBlast;
	
	public GameObject IceCube;
		
	void Start () 
	{
		
	}
	
	void OnEnable()
	{
		Player_Zen._StopEnemy += StopMovement;
	}
	
	void OnDisable()
	{
		Player_Zen._StopEnemy -= StopMovement;
	}
	
	/// <summary>
	/// thisUpdate is not set here, so the bomb stays still until AssignIntialUpdate or a thaw gives
	/// it a state. Negative coordinates are not recorded in EnemyVaules.
	/// </summary>
	public void Initilize(int _xPos,int _yPos,string _directionType,int _enemyNumber)
	{
		timer = 0;
		xPos = _xPos;
		yPos = _yPos;
		enemyNumber = _enemyNumber;
		if(xPos>=0 && yPos>=0)
			GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = enemyNumber;
		
		transform.parent = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
		EndPos = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position+new Vector3(0,yDifference,0);
		
		DirectionType = _directionType;
		
		// About half the bombs are turned onto their side.
		if(Random.Range(0,2)==0)
		{
			transform.localEulerAngles = new Vector3(0,-90,-90);
		}
		
		StartPos = EndPos;
		transform.position = EndPos;
		
		
		
		// The integer overload of Random.Range returns 2 or 3, so the first tick comes after 2 or
		// 3 seconds.
		Invoke("StartTicking",Random.Range(2,4));
	}
	
	
	private void StartTicking()
	{
		// If the game is not playing, the method returns without scheduling another attempt.
		if(!GameManager_Zen.isGamePlaying)
			return;
		if(!isFreezeBlast)
		{
		PlayAnimation("Fire",0.4f);
		
		if(PlayerPrefs.GetInt("Sound",1)==1)
		audio.PlayOneShot(bombTickingSound);
		
		// Both delays shrink with power speed. At speed 1 the bomb inflates after 1.5 s and blasts
		// after 2 s; at speed 2, after 0.75 s and 1 s.
		Invoke("PlayInflationAnimation",1.5f/PowerUpManager.enemyPowerSpeed);
		Invoke("Blast",2.0f/PowerUpManager.enemyPowerSpeed);
		
		// The light object is switched on in place, not instantiated.
		if(lightParticlePrefab)
		lightParticlePrefab.SetActive(true);
		}
		else
		{
			// A bomb frozen before it ticks is already in its ice cube; it tries to tick again once
			// the 3-second freeze is over.
			Invoke("StartTicking",3.0f);
		}
	}
	
	private void PlayInflationAnimation()
	{
		if(!GameManager_Zen.isGamePlaying)
			return;
		PlayAnimation("Inflation",1.0f);
	}
	
	private void Blast()
	{
		// If the game has stopped, the bomb does not explode and stays where it is.
		if(!GameManager_Zen.isGamePlaying)
			return;
		if(PlayerPrefs.GetInt("Sound",1)==1)
		audio.PlayOneShot(BlastSound);
		int row = xPos;
		int column  = yPos;
		
		
		
		// Death particles and the achievement report are at the bomb itself; the next call covers
		// its own cell.
		IntitateParticles();
		
		IntiateParticles(row,column);
		
		// For an even row the neighbours are (r+1,c+1), (r-1,c), (r+1,c) and (r-1,c+1). Odd rows
		// shift the column by -1, so row 3, column 2 hits (4,2), (2,1), (4,1) and (2,2). This is
		// the same stagger setNextStep uses for hops.
		if(row%2 ==0)
		{
			if(isValidIndex(row+1,column+1))
			{
				IntiateParticles(row+1,column+1);
			}
			if(isValidIndex(row-1,column))
			{
				IntiateParticles(row-1,column);
			}
			if(isValidIndex(row+1,column))
			{
				IntiateParticles(row+1,column);
			}
			if(isValidIndex(row-1,column+1))
			{
				IntiateParticles(row-1,column+1);
			}
		}
		else
		{
			if(isValidIndex(row+1,column))
			{
				IntiateParticles(row+1,column);
			}
			if(isValidIndex(row-1,column-1))
			{
				IntiateParticles(row-1,column-1);
			}
			if(isValidIndex(row+1,column-1))
			{
				IntiateParticles(row+1,column-1);
			}
			if(isValidIndex(row-1,column))
			{
				IntiateParticles(row-1,column);
			}
		}
		// Frees the cell and tears the bomb down.
		DestoryThis();
	}
	
	
	/// <summary>
	/// Also checks the cell itself. Particles go 0.6 above the grid object's local position and are
	/// removed after 0.7 seconds.
	/// </summary>
	private void IntiateParticles(int row,int column)
	{
		if(isValidIndex(row,column))
		{
			GameObject blastParticles = Instantiate(BlasParticlePrefab) as GameObject;
			blastParticles.transform.localPosition = GridManager_Zen.GridObjects[row.ToString()+","+column.ToString()].transform.localPosition+new Vector3(0,0.6f,0);
			Destroy(blastParticles, 0.7f);
		}
	}
	
	void AssignIntialUpdate()
	{
		if(GameManager_Zen.isGamePlaying)
		thisUpdate = initialMovement;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!GameManager_Zen.isGamePlaying)
			return;
		if(thisUpdate != null)
			thisUpdate();
	}
	
	public void CollideWithPlayer()
	{
		isCollidedWithPlayer = true;
	}
	
	/// <summary>
	/// Scheduled StartTicking, inflation and Blast calls are not cancelled here. Each one returns
	/// early if the game has stopped.
	/// </summary>
	public void StopMovement(bool isLevelClear)
	{
		// A pending thaw is dropped, so it cannot set the bomb moving again.
		CancelInvoke("DeactivateFreezeBlast");
		if(isLevelClear)
		{
		Invoke("DestoryThis",3.0f);
		thisUpdate = CharacterUp;
		}
		else
		thisUpdate = null;
		animation.Stop();
	}
	
	private void PlayAnimation(string animationName,float animationSpeed)
	{
		animation[animationName].speed = animationSpeed* PowerUpManager.enemyPowerSpeed;
		if(animation.isPlaying)
		{
			animation.Stop();
		}
		animation.Play(animationName);
	}
	
	public void IntitateParticles()
	{
		GameObject deadParticles = Instantiate(deadParticlesPrefab) as GameObject;
		deadParticles.transform.position = transform.position + new Vector3(0,0.2f,0);
		Destroy(deadParticles, 3.0f);
		
		Leaderboard.ReportAchievement("destroy_any_enemy");
	}
	
	/// <summary>
	/// Freezes at once, even mid-hop.
	/// </summary>
	public void FreezeBlastCall()
	{
		isFreezeBlast  = true;
		IntitateIceCube();
	}
	
	/// <summary>
	/// StopMovement(false) cancels an earlier pending thaw, so a repeated freeze restarts the
	/// 3-second count. The collider stays off while frozen.
	/// </summary>
	private void IntitateIceCube()
	{
		StopMovement(false);
		collider.enabled = false;
		IceCube.SetActive(true);
		Invoke("DeactivateFreezeBlast",3.0f);
	}
	
	private void DeactivateFreezeBlast()
	{
		IceCube.SetActive(false);
		isFreezeBlast = false;
		collider.enabled = true;
		// timer keeps its value. A bomb frozen mid-hop finishes the same arc, while one frozen on
		// landing (timer at or above 1) picks its next step on the first frame.
		thisUpdate = Character_Movement;
		
	}
	
	private void initialMovement()
	{
		if(timer < 1.0f)
		{
			// At power speed 1 the glide takes 34 frames of 0.03.
			timer += (0.03f)*PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp(StartPos, EndPos, timer);
		}
		else
		{
			Destroy(_shadow);
			transform.tag = "BLOBSTER";
			if(isFreezeBlast)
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
	/// Only checks that the key exists, so a cell stored with value 0 counts as valid here although
	/// getIndexValue treats it as empty. Blast uses this to decide where particles appear.
	/// </summary>
	bool isValidIndex(int _xPos,int _yPos)
	{	
		int value = 0;
		
		if (GridManager_Zen.GridValues.TryGetValue(_xPos.ToString() + "," + _yPos.ToString(), out value)) 
		{
			return true;
        } 
		else 
		{
			return false;
        }
	}
	
	/// <summary>
	/// Returns the cell's GridValues entry, or 0 when the key is absent. So 0 means "no tile" for
	/// every caller.
	/// </summary>
	int getIndexValue(int _xPos,int _yPos)
	{	
		int value = 0;
		
		if (GridManager_Zen.GridValues.TryGetValue(_xPos.ToString() + "," + _yPos.ToString(), out value)) 
		{
			if(value!=0)
			return value;
			else
			return 0;
        } 
		else 
		{
			return 0;
        }
	}
	
	void Character_Movement()
	{
		//Character_Movement
		if(timer < 1.0f)
		{
			// At power speed 1 a hop takes 72 frames of 0.014.
			timer += (0.014f)*PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		}
		else
		{
			
			// Snaps onto the cube child, because the arc's last sample can stop just short of or
			// past EndPos.
			if(getIndexValue(xPos,yPos)!=0)
			transform.position = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position+new Vector3(0,yDifference,0);
			else
			transform.position = EndPos;
			
			bool isOutOfArea = Check_OutOfArea();
			// Off the grid: the cell is marked vacated, CharacterOut sinks the bomb every frame,
			// and DestoryThis runs 3 seconds later.
			if(isOutOfArea)
			{
				if(xPos>=0 && yPos>=0)
					GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = 50;
				Invoke("DestoryThis",3.0f);
				thisUpdate = CharacterOut;
			}
			else
			{
				// After touching the player the bomb keeps its cell in EnemyVaules and stops
				// moving.
				if(isCollidedWithPlayer)
				{
					if(xPos>=0 && yPos>=0)
						GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = enemyNumber;
					StopMovement(false);
					return;
				}
				// There is no blink delay here, so setNextStep reassigns thisUpdate within this
				// same call unless the bomb ends in GridOut.
				thisUpdate  = null;
				iterationCount = 0;
				if(isFreezeBlast)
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
	/// Uses the same direction table and row stagger as the other hopping enemy. Here SetDirection
	/// runs synchronously, so blocked retries recurse within the same frame.
	/// </summary>
	private void setNextStep()
	{
		
		if(DirectionType == "Horizontal")
		{
			if(xPos%2==0)
			{
				SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
			}
			else
			{
				SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
			}
		}
		else
		if(DirectionType == "Vertical")
		{
			if(xPos%2==0)
			{
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
			}
			else
			{
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
			}
		}
		else
		if(DirectionType == "Diagonal")
		{
			if(currentDir == "down")
			{
				currentDir = "right";
				if(xPos%2==0)
				{
				SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
				}
				else
				{
				SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
				}
			}
			else
			{
				currentDir = "down";
				if(xPos%2==0)
				{
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
				}
				else
				{
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
				}
			}
		}
		else
		if(DirectionType == "Random")
		{
			int randomDirection = Random.Range(0,4); 
			if(randomDirection==0)
			{
				if(xPos%2==0)
				{
				SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
				}
				else
				{
				SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
				}
			}
			else
			if(randomDirection==1)
			{
				if(xPos%2==0)
				{
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
				}
				else
				{
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
				}
			}
			
			else
			if(randomDirection==2)
			{
				if(xPos%2==0)
				{
				SetDirection(-1,1,1,-1,0,new Vector3(0,315,0));
				}
				else
				{
				SetDirection(-1,1,1,-1,-1,new Vector3(0,315,0));
				}
			}
			
			else
			if(randomDirection==3)
			{
				if(xPos%2==0)
				{
				SetDirection(1,1,1,-1,1,new Vector3(0,45,0));
				}
				else
				{
				SetDirection(1,1,1,-1,0,new Vector3(0,45,0));
				}
			}
			
		}
		else
		if(DirectionType == "GridOut")
		{
			print("call");
			StopMovement(false);
		}
	}
	
	public void SetDirection(int xSign,int ySign,int zSign,int xIncrement,int yIncrement, Vector3 forward)
	{
		oldXpos = xPos;
		oldYpos = yPos;
		
		xPos+=xIncrement;		
		yPos+=yIncrement;
		
		// A target with grid value 1 whose EnemyVaules entry is not 50 blocks the hop. The
		// position is restored, Horizontal and Vertical swap (any other type becomes Horizontal),
		// and the third block in a row ends in GridOut.
		if(getIndexValue(xPos,yPos)==1 && GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] != 50)
		{
			xPos = oldXpos;
			yPos = oldYpos;
			
			if(DirectionType!="Horizontal" && DirectionType!="Vertical")
			DirectionType = "Horizontal";
			else
			if(DirectionType=="Horizontal")
			DirectionType="Vertical";
			else
			if(DirectionType=="Vertical")
			DirectionType="Horizontal";
			iterationCount++;
			if(iterationCount>=3)
			DirectionType = "GridOut";
			
			setNextStep();
			
			return;
		}
		
		StartPos = EndPos;
		
		// With no tile to land on, EndPos moves by a fixed world offset. For example, Vertical
		// signs (-1,-1,-1) give (-0.752, -0.922, -0.752), so the arc ends below the grid.
		if(xPos<0 || yPos<0)
		{
			transform.parent = null;
			
			EndPos += new Vector3(0.752f * xSign,0.922f * ySign,0.752f * zSign);
		}
		else
		if(getIndexValue(xPos,yPos)==0)
		{
			transform.parent = null;
			
			EndPos += new Vector3(0.752f * xSign,0.922f * ySign,0.752f * zSign);
		}
		else
		{
		transform.parent = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
		EndPos = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position+new Vector3(0,yDifference,0);
		}
		
		timer = 0;
		
		transform.eulerAngles = forward;
		
		thisUpdate = Character_Movement;
		// The jump clip runs at full speed here, scaled by power speed.
		PlayAnimation("Jump",1.0f);
		
		if(PlayerPrefs.GetInt("Sound",1)==1)
		{
			if(JumpSound)
			{
				audio.PlayOneShot(JumpSound);
			}
		}
		
		
		// The target cell is claimed first, then the old cell is marked vacated with 50.
		if(xPos>=0 && yPos>=0)
		
		GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = enemyNumber;
		GridManager_Zen.EnemyVaules[oldXpos.ToString()+","+oldYpos.ToString()]=50;
	}
	
	bool Check_OutOfArea()
	{
		if(getIndexValue(xPos,yPos)==0)
		{
			return true;
		}
		return false;
	}
	
	void CharacterOut()
	{
		// Moves 0.2 units down every frame until the scheduled DestoryThis runs.
		transform.position -= new Vector3(0,0.2f,0);
	}
	
	void CharacterUp()
	{
		transform.position += new Vector3(0,0.2f,0);	
	}
	
	public void DestoryThis()
	{
		if(xPos>=0 && yPos>=0)
			GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()]=50;
		// Removing the collider, dropping the movement and cancelling the pending blast and thaw
		// makes sure a destroyed bomb cannot explode, hop on or reactivate.
		thisUpdate = null;
		Destroy(gameObject.collider);
		CancelInvoke("Blast");
		CancelInvoke("DeactivateFreezeBlast");
		if(_shadow)
		Destroy(_shadow);
		// The children go at once, and the bomb object itself 2 seconds later.
		for(int i = 0;i<transform.childCount;i++)
		{
			Destroy(transform.GetChild(i).gameObject);	
		}
		Destroy(this.gameObject, 2.0f);
	}
	
	/// <summary>
	/// Blends linearly from start to end and adds height times sin(πt) upward. This peaks at t=0.5,
	/// where height 1.5 puts the bomb 1.5 above the midpoint.
	/// </summary>
	Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t) 
	{
		Vector3 travelDirection = end - start;
		
		Vector3 levelDirection = Vector3.up;
		
		Vector3 thisPosition = start + t*travelDirection;
		
		thisPosition += Mathf.Sin (t * Mathf.PI) * height * levelDirection.normalized;
	
		return thisPosition;
	}
	
}

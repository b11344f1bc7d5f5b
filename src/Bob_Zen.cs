/*
 * Drives one hopping enemy across a staggered grid of cubes. The grid's cells are keyed by "x,y"
 * strings in GridManager_Zen's shared dictionaries. Initilize places it on a cell and starts the
 * per-frame Character_Movement state, and Update runs whatever state method thisUpdate holds, but
 * only while the game is playing. Each hop follows SampleParabola. On landing the enemy sinks away
 * if it is off the grid, stops if it touched the player, freezes, or asks setNextStep for a
 * direction. The SetDirection coroutine then blinks, claims the target cell in EnemyVaules and
 * starts the next arc.
 */
using UnityEngine;
using System.Collections;

public class Bob_Zen : MonoBehaviour 
{
	delegate void ThisUpdate();
	
	/// <summary>
	/// Current per-frame state. Null keeps the enemy still, as during the blink before a hop or
	/// after StopMovement.
	/// </summary>
	ThisUpdate thisUpdate;
	
	public Vector3 StartPos;
	public Vector3 EndPos;
	/// <summary>
	/// Progress from 0 to 1 of the current hop or entry glide. Reaching 1 runs the landing logic.
	/// </summary>
	public float timer;
	
	int xPos;
	int yPos;
	
	/// <summary>
	/// Cell held before the last hop. A blocked move restores it, and a successful one marks it
	/// vacated with 50.
	/// </summary>
	private int oldXpos;
	private int oldYpos;
	
	private string currentDir;
	
	/// <summary>
	/// One of Horizontal, Vertical, Diagonal, Random or GridOut. A blocked hop rewrites it.
	/// </summary>
	private string DirectionType;
	
	private bool isCollidedWithPlayer;
	
	public Enemy_Generator_Zen _enemyGenerator;
	
	public GameObject deadParticlesPrefab;
	public GameObject shadowPrefab;
	private GameObject _shadow;
	
	public AudioClip MoaningSound;
	
	public int enemyNumber;
	
	/// <summary>
	/// Blocked attempts since the last landing. The third one turns DirectionType into GridOut.
	/// </summary>
	public int iterationCount;
	
	/// <summary>
	/// Height above a cube child at which the enemy stands.
	/// </summary>
	public float yDifference;
	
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
	/// Negative coordinates are not recorded in EnemyVaules. StartPos equals EndPos and timer is 0,
	/// so the first Character_Movement pass is a bounce in place: the sine term lifts the enemy up
	/// to 1.5 units before it lands and picks its first direction.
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
		
		StartPos = EndPos;
		transform.position = EndPos;
		
		thisUpdate = Character_Movement;
	}
	
	/// <summary>
	/// Switches to the entry glide only while the game is playing. Otherwise thisUpdate keeps its
	/// current value.
	/// </summary>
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
	
	public void StopMovement(bool isLevelClear)
	{
		// On a cleared level the enemy rises 0.2 units every frame for 3 seconds before it is
		// destroyed. Otherwise it simply stops where it is. A pending hop or thaw is dropped.
		StopAllCoroutines();
		CancelInvoke("DeactivateFreezeBlast");
		if(isLevelClear)
		{
			Invoke("DestoryThis",3.0f);
			thisUpdate = CharacterUp;
		}
		else
		{
		thisUpdate = null;
		}
		animation.Stop();
	}
	
	private void PlayAnimation(string animationName,float animationSpeed)
	{
		// Speed is scaled by PowerUpManager.enemyPowerSpeed. For example, 0.5 at power speed 2
		// plays at 1.0. Any clip already playing is stopped first.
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
	/// Only sets the flag. The freeze takes effect at the next landing or at the end of the entry
	/// glide, where IntitateIceCube is called.
	/// </summary>
	public void FreezeBlastCall()
	{
		isFreezeBlast  = true;
		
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
		// timer is still at or above 1 from the landing, so the restored Character_Movement goes
		// straight to its landing branch and picks the next step on its first frame.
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
			transform.tag = "BOB";	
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
	/// Returns the cell's GridValues entry, or 0 when the key is absent. So 0 means "no tile" for
	/// every caller, including Check_OutOfArea.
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
			
			// At power speed 1 a hop takes 100 frames of 0.01; at power speed 2 it takes 50.
			timer += (0.01f)*PowerUpManager.enemyPowerSpeed;
			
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
			// Off the grid: the cell is marked vacated, CharacterOut sinks the enemy every frame,
			// and DestoryThis removes it 3 seconds later.
			if(isOutOfArea)
			{
				if(xPos>=0 && yPos>=0)
					GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = 50;
				Invoke("DestoryThis",3.0f);
				thisUpdate = CharacterOut;
			}
			else
			{
				// After touching the player the enemy keeps its cell in EnemyVaules and stops for
				// good.
				if(isCollidedWithPlayer)
				{
					if(xPos>=0 && yPos>=0)
						GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = enemyNumber;
					StopMovement(false);
					return;
				}
				// Cleared so nothing moves during the half-second blink that SetDirection waits
				// before hopping. iterationCount restarts for the retries that follow.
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
	/// Each branch passes SetDirection a cell offset, world signs used when the target is off the
	/// grid, and a facing angle. Rows are staggered, so the y step depends on whether xPos is even.
	/// For example, Horizontal from (2,2) targets (3,3), but from (3,3) it targets (4,3).
	/// </summary>
	private void setNextStep()
	{
		if(DirectionType == "Horizontal")
		{
			if(xPos%2==0)
			{
				StartCoroutine(SetDirection(1,-1,-1,1,1,new Vector3(0,135,0)));
			}
			else
			{
				StartCoroutine(SetDirection(1,-1,-1,1,0,new Vector3(0,135,0)));
			}
		}
		else
		if(DirectionType == "Vertical")
		{
			if(xPos%2==0)
			{
				StartCoroutine(SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0)));
			}
			else
			{
				StartCoroutine(SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0)));
			}
		}
		else
		if(DirectionType == "Diagonal")
		{
			// currentDir starts null, so the first Diagonal step goes "down" with the Vertical
			// offsets, then the two alternate.
			if(currentDir == "down")
			{
				currentDir = "right";
				if(xPos%2==0)
				{
					StartCoroutine(SetDirection(1,-1,-1,1,1,new Vector3(0,135,0)));
				}
				else
				{
					StartCoroutine(SetDirection(1,-1,-1,1,0,new Vector3(0,135,0)));
				}
			}
			else
			{
				currentDir = "down";
				if(xPos%2==0)
				{
					StartCoroutine(SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0)));
				}
				else
				{
					StartCoroutine(SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0)));
				}
			}
		}
		else
		if(DirectionType == "Random")
		{
			// The integer overload returns 0 to 3. Cases 2 and 3 move toward lower x.
			int randomDirection = Random.Range(0,4); 
			if(randomDirection==0)
			{
				if(xPos%2==0)
				{
					StartCoroutine(SetDirection(1,-1,-1,1,1,new Vector3(0,135,0)));
				}
				else
				{
					StartCoroutine(SetDirection(1,-1,-1,1,0,new Vector3(0,135,0)));
				}
			}
			else
			if(randomDirection==1)
			{
				if(xPos%2==0)
				{
					StartCoroutine(SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0)));
				}
				else
				{
					StartCoroutine(SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0)));
				}
			}
			
			else
			if(randomDirection==2)
			{
				if(xPos%2==0)
				{
					StartCoroutine(SetDirection(-1,1,1,-1,0,new Vector3(0,315,0)));
				}
				else
				{
					StartCoroutine(SetDirection(-1,1,1,-1,-1,new Vector3(0,315,0)));
				}
			}
			
			else
			if(randomDirection==3)
			{
				if(xPos%2==0)
				{
					StartCoroutine(SetDirection(1,1,1,-1,1,new Vector3(0,45,0)));
				}
				else
				{
					StartCoroutine(SetDirection(1,1,1,-1,0,new Vector3(0,45,0)));
				}
			}
			
		}
		else
		if(DirectionType == "GridOut")
		{
			// Reached after three blocked tries in a row; the enemy stops where it is.
			print("call");
			StopMovement(false);
		}
	}
	
	public IEnumerator SetDirection(int xSign,int ySign,int zSign,int xIncrement,int yIncrement, Vector3 forward)
	{
		PlayAnimation("EyeBlink",0.5f);
		
		yield return new WaitForSeconds(0.5f);
		
		oldXpos = xPos;
		oldYpos = yPos;
		
		xPos+=xIncrement;		
		yPos+=yIncrement;
		
		
		// A target with grid value 1 whose EnemyVaules entry is not 50 blocks the hop. The
		// position is restored, Horizontal and Vertical swap (any other type becomes Horizontal),
		// and setNextStep retries, blinking again each time.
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
			
			yield break;
		}
		
		StartPos = EndPos;
		
		// With no tile to land on, EndPos moves by a fixed world offset instead. For example,
		// Horizontal signs (1,-1,-1) give (+0.752, -0.922, -0.752), so the arc ends below the grid
		// and the landing check then sinks the enemy.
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
		PlayAnimation("Jump",0.5f);
		
		if(PlayerPrefs.GetInt("Sound",1)==1)
		{	
			if(MoaningSound)
			{
				audio.PlayOneShot(MoaningSound);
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
		// Frees the cell in EnemyVaules before the object goes.
		if(xPos>=0 && yPos>=0)
			GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()]=50;
		if(_shadow) Destroy(_shadow);
		
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Blends linearly from start to end and adds a vertical bump of height times sin(πt). The bump
	/// is 0 at t=0 and t=1 and full at t=0.5, so height 1.5 puts the enemy 1.5 above the midpoint
	/// there.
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

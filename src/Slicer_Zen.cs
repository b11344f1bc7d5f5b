/*
 * Moves one grid enemy that hops between cubes whose rows are offset by column parity, driven by
 * the method the thisUpdate delegate holds. Initilize or AssignIntialUpdate choose the first
 * state, and Character_Movement animates each hop. On landing it calls setNextStep, which calls
 * SetDirection at once with no wait. A blocked target makes SetDirection switch pattern and call
 * setNextStep again, until the third block turns the pattern into GridOut.
 * GridManager_Zen.EnemyVaules is shared occupancy: the enemy writes its enemyNumber on its cell
 * and 50 on cells it leaves.
 */
using UnityEngine;

public class Slicer_Zen : MonoBehaviour {

		/// <summary>
		/// Per-frame behaviour run by Update; null leaves the enemy standing.
		/// </summary>
		private delegate void ThisUpdate();
		private ThisUpdate thisUpdate;
	
		public Vector3 StartPos;
		public Vector3 EndPos;		
		public float timer;
		int xPos;
		int yPos;
		int oldXpos;
		int oldYpos;
		string currentDir;
		/// <summary>
		/// Pattern for setNextStep; SetDirection rewrites it when a step is blocked.
		/// </summary>
		string DirectionType;		
		bool isCollidedWithPlayer =false;
		public Enemy_Generator_Zen _enemyGenerator;
		public GameObject deadParticlesPrefab;
		public GameObject shadowPrefab;
		GameObject _shadow;
		public AudioClip JumpSound;
		public int enemyNumber;
		/// <summary>
		/// Blocked attempts since the last landing; the third makes the pattern GridOut.
		/// </summary>
		public int iterationCount=0;
		public float yDifference;
		/// <summary>
		/// Set by FreezeBlastCall and applied at the next landing or at the end of the drop-in.
		/// </summary>
		bool isFreezeBlast;
		public GameObject IceCube;
		// Use this for initialization
		void Start()
		{
		}
		/// <summary>
		/// Paired with OnDisable so only enabled enemies receive Player_Zen._StopEnemy.
		/// </summary>
		void OnEnable()
		{
			Player_Zen._StopEnemy += StopMovement;

		}
		void OnDisable()
		{
			Player_Zen._StopEnemy -= StopMovement;

		}

		/// <summary>
		/// Claims cell (x,y) when both coordinates are non-negative and parents the enemy to the
		/// cube's child. With StartPos equal to EndPos, the first hop rises 1.5 units and lands on
		/// the same spot before a real step is chosen.
		/// </summary>
		public void Initilize(int _xPos, int _yPos, string _directionType, int _enemyNumber)
		{
			timer = 0;
			xPos = _xPos;
			yPos = _yPos;			
			enemyNumber = _enemyNumber;
			if (xPos >= 0 && yPos >= 0)
			{
				GridManager_Zen.EnemyVaules[xPos + "," + yPos] = enemyNumber;
			}
			transform.parent = GridManager_Zen.GridObjects[xPos + "," + yPos].GetComponent<Cube_Zen>().getCubeChild();
			EndPos = GridManager_Zen.GridObjects[xPos + "," + yPos].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0f,yDifference, 0f);
			DirectionType = _directionType;
			StartPos = EndPos;
			transform.position = EndPos;
			thisUpdate = Character_Movement;

		}
		/// <summary>
		/// Starts the drop-in, but only while the game is playing.
		/// </summary>
		void AssignIntialUpdate()
		{
			if (!GameManager_Zen.isGamePlaying) return;
			thisUpdate = initialMovement;
		}

		// Update is called once per frame
		void Update()
		{
			if (!GameManager_Zen.isGamePlaying)
				return;
			if (thisUpdate != null)
				thisUpdate();
		}
		public void CollideWithPlayer()
		{
			isCollidedWithPlayer = true;
		}

		public void StopMovement(bool isLevelClear)
		{
			// A pending thaw is dropped, so it cannot set the enemy moving again.
			CancelInvoke("DeactivateFreezeBlast");
			// At level clear the enemy rises for 3 seconds before DestoryThis runs; otherwise it
			// simply stands still.
			if (isLevelClear)
			{
				Invoke("DestoryThis", 3f);
				thisUpdate = CharacterUp;
			}
			else
			{
				thisUpdate = null;
			}
			animation.Stop();

		}
		/// <summary>
		/// The clip speed uses the same enemyPowerSpeed factor as the hop timer, and stopping first
		/// rewinds a clip already playing.
		/// </summary>
		void PlayAnimation(string animationName, float animationSpeed)
		{
			animation[animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
			if (animation.isPlaying)
			{
				animation.Stop();
			}
			animation.Play(animationName);
		}
		/// <summary>
		/// Spawns particles 0.2 units above the enemy for 3 seconds and reports an achievement,
		/// without destroying the enemy.
		/// </summary>
		public void IntitateParticles()
		{
			GameObject _particles = (GameObject)Instantiate(deadParticlesPrefab);
			_particles.transform.position = transform.position + new Vector3(0f, 0.2f, 0f);
			Destroy(_particles, 3f);
			Leaderboard.ReportAchievement("destroy_any_enemy");
		}
		public void FreezeBlastCall()
		{
			isFreezeBlast = true;
		}
		/// <summary>
		/// StopMovement first cancels any earlier thaw, so the enemy stays frozen for a full 3
		/// seconds from now.
		/// </summary>
		void IntitateIceCube()
		{
			StopMovement(false);
			collider.enabled = false;
			IceCube.SetActive(true);
			Invoke("DeactivateFreezeBlast", 3f);
		}
		/// <summary>
		/// Since timer is still at or above 1, the next frame runs the landing branch and picks a
		/// fresh step.
		/// </summary>
		void DeactivateFreezeBlast()
		{
			IceCube.SetActive(false);
			isFreezeBlast = false;
			collider.enabled = true;
			thisUpdate=Character_Movement;
		}
		/// <summary>
		/// Lerps in by 0.03 × factor per frame, taking 34 frames at factor 1, then removes the
		/// shadow, tags the enemy and either freezes it or starts hopping.
		/// </summary>
		void initialMovement()
		{
			if (timer < 1)
			{
				timer = timer + (0.03f * PowerUpManager.enemyPowerSpeed);
				transform.position = Vector3.Lerp(StartPos, EndPos, timer);
			}
			else
			{
				Destroy(_shadow);
				transform.tag = "SLICER";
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
		/// Yields 0 for a missing key or a stored 0, so both count as off the grid.
		/// </summary>
		int getIndexValue(int _xPos, int _yPos)
		{
			int val = 0;
            
            if (GridManager_Zen.GridValues.TryGetValue(_xPos + "," + _yPos, out val))
            {
                if (val != 0)
					return val;
                else
					return 0;
            }
            else
				return 0;
			
		}
	    /// <summary>
	    /// At factor 1 a hop lasts 100 frames. On landing the enemy snaps to the cube it stands on,
	    /// which may have moved, or keeps EndPos when off the grid.
	    /// </summary>
	    void Character_Movement ()
        {  
			  if (timer < 1)
              {
                  timer = timer + (0.01f * PowerUpManager.enemyPowerSpeed);
                  transform.position = SampleParabola(StartPos, EndPos, 1.5f, timer);
              }
              else
              {
                  if (getIndexValue(xPos, yPos) != 0)
                      transform.position = GridManager_Zen.GridObjects[xPos + "," + yPos].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0f, yDifference, 0f);
                  else
                      transform.position = EndPos;

                  bool isOutofArea = Check_OutOfArea();

                  // Releases the cell with 50 and sinks through CharacterOut for 3 seconds until
                  // DestoryThis.
                  if (isOutofArea)
                  {
                      if (xPos >= 0 && yPos >= 0)
                      {
                          GridManager_Zen.EnemyVaules[xPos + "," + yPos] = 50;
                      }
                      Invoke("DestoryThis", 3f);
                      thisUpdate = CharacterOut;
                  }
                  else
                  {
                      // The flag is never cleared here, so every later landing re-claims the cell
                      // and stops.
                      if (isCollidedWithPlayer)
                      {
                          if (xPos >= 0 && yPos >= 0)
                          {
                              GridManager_Zen.EnemyVaules[xPos + "," + yPos] = enemyNumber;
                          }
                          StopMovement(false);
                          return;
                      }
                      
                      // thisUpdate is cleared first so a GridOut stop leaves the enemy idle; a
                      // successful SetDirection sets it back to Character_Movement at once.
                      thisUpdate = null;
                      iterationCount = 0;
                      if (isFreezeBlast)
                      {
                          IntitateIceCube();
                      }
                      else
                      {
                          setNextStep();
                          timer = 0f;
                      }
                  }
              }
	    }
		/// <summary>
		/// The column parity of xPos selects the y increment: Horizontal goes from (2,3) to (3,4),
		/// then from (3,4) to (4,4). The first three arguments are the off-grid world step, and the
		/// last is the facing yaw.
		/// </summary>
		void setNextStep()
		{
			if (DirectionType == "Horizontal")
			{
				if (xPos % 2 == 0)
				{
						SetDirection(1, -1, -1, 1, 1, new Vector3(0f, 135f, 0f));
				}
				else
				{
					SetDirection(1, -1, -1, 1, 0, new Vector3(0f, 135f, 0f));
				}
			}
			else if (DirectionType == "Vertical")
			{
				
				if (xPos % 2 == 0)
				{
					SetDirection(-1, -1, -1, 1, 0, new Vector3(0f, 225f, 0f));					
				}
				else
				{
					SetDirection(-1, -1, -1, 1, -1, new Vector3(0f, 225f, 0f));
					
				}
			}
			else if (DirectionType == "Diagonal")
			{
				if (currentDir == "down")
				{
					currentDir = "right";
					if (xPos % 2 == 0)
					{
						SetDirection(1, -1, -1, 1, 1, new Vector3(0f, 135f, 0f));
					}
					else
					{
						SetDirection(1, -1, -1, 1, 0, new Vector3(0f, 135f, 0f));
					}
				}
				else
				{
					currentDir = "down";
					if (xPos % 2 == 0)
					{
						SetDirection(-1, -1, -1, 1, 0, new Vector3(0f, 225f, 0f));
					}
					else
					{
						SetDirection(-1, -1, -1, 1, -1, new Vector3(0f, 225f, 0f));
					}
				}
			}
			else if (DirectionType == "Random")
			{
				// The int overload excludes 4, giving four equally likely directions.
				int randomVal = Random.Range(0, 4);
				if (randomVal == 0)
				{
					if (xPos % 2 == 0)
					{
						SetDirection(1, -1, -1, 1, 1, new Vector3(0f, 135f, 0f));
					}
					else
					{
						SetDirection(1, -1, -1, 1, 0, new Vector3(0f, 135f, 0f));
					}
				}
				else if (randomVal == 1)
				{
					if (xPos % 2 == 0)
					{
						SetDirection(-1, -1, -1, 1, 0, new Vector3(0f, 225f, 0f));
					}
					else
					{
						SetDirection(-1, -1, -1, 1, -1, new Vector3(0f, 225f, 0f));
					}
				}
				else if (randomVal == 2)
				{
					if (xPos % 2 == 0)
					{
						SetDirection(-1, 1, 1, -1, 0, new Vector3(0f, 315f, 0f));
					}
					else
					{
						SetDirection(-1, 1, 1, -1, -1, new Vector3(0f, 315f, 0f));
					}
				}
				else if (randomVal == 3)
				{
					if (xPos % 2 == 0)
					{
						SetDirection(1, 1, 1, -1, 1, new Vector3(0f, 45f, 0f));
					}
					else
					{
						SetDirection(1, 1, 1, -1, 0, new Vector3(0f, 45f, 0f));
					}
				}
			}
			else if (DirectionType == "GridOut")
			{
				Debug.Log("call");
				StopMovement(false);
			}
		}

		/// <summary>
		/// A target with grid value 1 blocks unless its EnemyVaules entry is 50. A blocked move is
		/// undone, the pattern switches (Diagonal or Random become Horizontal, Horizontal and
		/// Vertical swap), and setNextStep is called again at once.
		/// </summary>
		public void SetDirection(int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
		{
			oldXpos = xPos;
			oldYpos = yPos;
			xPos = xPos + xIncrement;
			yPos = yPos + yIncrement;
			if (getIndexValue(xPos, yPos) == 1 && GridManager_Zen.EnemyVaules[xPos + "," + yPos] != 50)
			{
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


				return;
			}

			StartPos = EndPos;
			// Off-grid targets get a fixed world step from EndPos and no parent.
			if ((xPos < 0) || (yPos < 0))
			{
				transform.parent = null;
				EndPos = EndPos + new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
			}
			else if (getIndexValue(xPos, yPos) == 0)
			{
				transform.parent = null;
				EndPos = EndPos + new Vector3(0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
			}
			else
			{
				transform.parent = GridManager_Zen.GridObjects[xPos + "," + yPos].GetComponent<Cube_Zen>().getCubeChild();
				EndPos = GridManager_Zen.GridObjects[xPos + "," + yPos].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0f, yDifference, 0f);
			}
			timer = 0;
			transform.eulerAngles = forward;
			thisUpdate = Character_Movement;
			PlayAnimation("Jump", 0.5f);
			if ((PlayerPrefs.GetInt("Sound", 1) == 1) && JumpSound)
			{
				audio.PlayOneShot(JumpSound);
			}
			// The new cell is claimed only with non-negative coordinates; the old cell is set to
			// 50.
			if (xPos >= 0 && yPos >= 0)
			{
				GridManager_Zen.EnemyVaules[xPos + "," + yPos] = enemyNumber;
			}
			GridManager_Zen.EnemyVaules[oldXpos + "," + oldYpos] = 50;
		}
		/// <summary>
		/// True when the current cell is missing or holds grid value 0.
		/// </summary>
		bool Check_OutOfArea()
		{
			if (getIndexValue(xPos, yPos) == 0)
			{
				return true;
			}
		return false;
		}
		/// <summary>
		/// Sinks 0.2 units per frame until destruction.
		/// </summary>
		void CharacterOut()
		{
			transform.position -= new Vector3(0f, 0.2f, 0f);
		}
		/// <summary>
		/// Rises 0.2 units per frame until the level-clear DestoryThis.
		/// </summary>
		void CharacterUp()
		{
			transform.position += new Vector3(0f, 0.2f, 0f);
		}

		/// <summary>
		/// Releases a non-negative cell with 50, then removes the shadow and this object.
		/// </summary>
		public void DestoryThis()
		{
			if (xPos >= 0 && yPos >= 0)
			{
				GridManager_Zen.EnemyVaules[xPos + "," + yPos] = 50;
			}
			if (_shadow)
			{
				Destroy(_shadow);
			}
			Destroy(gameObject);
		}
		/// <summary>
		/// At t = 0.5 the result is the midpoint of start and end raised by height; at t = 0 and t
		/// = 1 it is the end points.
		/// </summary>
		Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
        {
            Vector3 travelDirection = end - start;
            Vector3 result = start + t * travelDirection;
            Vector3 levelDirection = Vector3.up;
            result += Mathf.Sin(t * Mathf.PI) * height * levelDirection.normalized;
            return result;
        }
	
}

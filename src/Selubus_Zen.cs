/*
 * Drives one grid enemy that hops from cube to cube on a grid keyed by "x,y" strings, where rows
 * are offset by column parity. Update runs whichever method the thisUpdate delegate holds, so
 * behaviour is a small state machine. Initilize or AssignIntialUpdate pick the first state, and
 * Character_Movement animates each hop. On landing it chooses the next step through setNextStep
 * and the delayed SetDirection coroutine. CharacterOut or CharacterUp take over when the enemy
 * leaves the grid or the level is cleared. Occupancy is shared through
 * GridManager_Zen.EnemyVaules: the enemy writes its enemyNumber on the cell it holds and 50 on
 * cells it leaves.
 */
using UnityEngine;
using System.Collections;

public class Selubus_Zen : MonoBehaviour {

		/// <summary>
		/// Holds the current per-frame behaviour; null means the enemy stands still while Update
		/// keeps running.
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
		/// <summary>
		/// Only read by the Diagonal pattern; it starts null, so the first Diagonal step takes the
		/// "down" branch.
		/// </summary>
		string currentDir;
		/// <summary>
		/// Step pattern read by setNextStep: Horizontal, Vertical, Diagonal, Random or GridOut;
		/// SetDirection rewrites it when a step is blocked.
		/// </summary>
		string DirectionType;		
		bool isCollidedWithPlayer =false;
		public Enemy_Generator_Zen _enemyGenerator;
		public GameObject deadParticlesPrefab;
		public GameObject shadowPrefab;
		GameObject _shadow;
		public AudioClip JumpSound;
		public AudioClip FireSound;
		public int enemyNumber;
		/// <summary>
		/// Blocked attempts since the last landing; the third one turns the pattern into GridOut
		/// and the enemy stops.
		/// </summary>
		public int iterationCount=0;
		/// <summary>
		/// Height above a cube's child transform at which the enemy stands.
		/// </summary>
		public float yDifference;
		/// <summary>
		/// Set by FreezeBlastCall and acted on only at the next landing or at the end of the
		/// drop-in.
		/// </summary>
		bool isFreezeBlast;
		public GameObject IceCube;
		public GameObject fireBallPlace;
		public GameObject FireBallPrefab;
		// Use this for initialization
		void Start()
		{
		}
		/// <summary>
		/// Subscribing here and removing in OnDisable keeps only enabled enemies on
		/// Player_Zen._StopEnemy, which calls StopMovement.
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
		/// Places the enemy on cell (x,y), claims it in EnemyVaules when both coordinates are
		/// non-negative, and parents it to the cube's child so it moves with that cube. StartPos
		/// equals EndPos, so the first Character_Movement pass is a hop in place that peaks 1.5
		/// units up, then lands and picks a real step.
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
			EndPos = GridManager_Zen.GridObjects[xPos + "," + yPos].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0f, yDifference, 0f);
			DirectionType = _directionType;
			StartPos = EndPos;
			transform.position = EndPos;
			thisUpdate = Character_Movement;

		}
		/// <summary>
		/// Switches to the drop-in movement, but only while the game is playing.
		/// </summary>
		void AssignIntialUpdate()
		{
			if (!GameManager_Zen.isGamePlaying) return;
			thisUpdate = initialMovement;
		}

		// Update is called once per frame
		void Update()
		{
			// While the game is not playing nothing advances, hop timers included.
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
			// At level clear the enemy rises for three seconds and is then destroyed. Otherwise it
			// only freezes in place. A pending hop or thaw is dropped.
			StopAllCoroutines();
			CancelInvoke("DeactivateFreezeBlast");
			if (isLevelClear)
			{
				Invoke("DestoryThis", 3f);
				thisUpdate = CharacterUp;
			}
			else
			{
				thisUpdate = null;
			}
			// The Animation component may sit on this object or on its first child.
			if (animation)
			{
				animation.Stop();
			}
			else
				transform.GetChild(0).GetComponent<Animation>().animation.Stop();

		}
		/// <summary>
		/// Speed is scaled by PowerUpManager.enemyPowerSpeed, the same factor the hop timer uses,
		/// so the clip keeps pace with the hop; stopping first rewinds a clip that is already
		/// playing.
		/// </summary>
		void PlayAnimation(string animationName, float animationSpeed)
		{
			transform.GetChild(0).GetComponent<Animation>().animation[animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
			if (transform.GetChild(0).GetComponent<Animation>().animation.isPlaying)
			{
				transform.GetChild(0).GetComponent<Animation>().animation.Stop();
			}
			transform.GetChild(0).GetComponent<Animation>().animation.Play(animationName);
		}
		/// <summary>
		/// Spawns death particles 0.2 units above the enemy, removes them after 3 seconds and
		/// reports an achievement; the enemy itself is not destroyed here.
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
		/// Freezes for 3 seconds with the collider off and the ice cube shown. StopMovement runs
		/// first and cancels any earlier DeactivateFreezeBlast, so only this new thaw stays
		/// pending.
		/// </summary>
		void IntitateIceCube()
		{
			StopMovement(false);
			collider.enabled = false;
			IceCube.SetActive(true);
			Invoke("DeactivateFreezeBlast", 3f);
		}
		/// <summary>
		/// The timer is still at or above 1 from the landing or drop-in that froze the enemy, so
		/// the next Character_Movement call goes straight to the landing branch and picks a new
		/// step.
		/// </summary>
		void DeactivateFreezeBlast()
		{
			IceCube.SetActive(false);
			isFreezeBlast = false;
			collider.enabled = true;
			thisUpdate=Character_Movement;
		}
		/// <summary>
		/// Aims by the rounded facing yaw: 225, 135 and 45 each get their own rotation, and any
		/// other yaw, such as 315, takes the last one. Sound plays only when the Sound preference
		/// is 1 (default 1) and a clip is set.
		/// </summary>
		void IntitiateFireBall()
		{
			GameObject fireBall = (GameObject)Instantiate(FireBallPrefab);
			fireBall.transform.position = fireBallPlace.transform.position;
			if(Mathf.Round(transform.eulerAngles.y)==225)
			{
				fireBall.transform.localEulerAngles=new Vector3(-45f,45f,0f);
			}
			else if(Mathf.Round(transform.eulerAngles.y)==135)
			{
				fireBall.transform.localEulerAngles=new Vector3(-45f,-45f,0f);
			}
			else if(Mathf.Round(transform.eulerAngles.y)==45)
			{
				fireBall.transform.localEulerAngles=new Vector3(50f,-135f,0f);
			}
			else
			{
				fireBall.transform.localEulerAngles=new Vector3(50f,135f,0f);
			}
			if ((PlayerPrefs.GetInt("Sound", 1) == 1) && FireSound)
			{
				audio.PlayOneShot(FireSound);
			}
			Destroy(fireBall,5f);
		}
		/// <summary>
		/// Lerps from StartPos to EndPos by 0.03 times the speed factor per frame. At factor 1 that
		/// takes 34 frames, with timer going 0.99 then 1.02, which Lerp clamps to 1. The next frame
		/// removes the shadow, sets the tag, and either freezes the enemy or starts hopping.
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
				transform.tag = "BOB";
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
		/// Returns the GridValues entry for the cell, or 0 when the key is missing, so off-grid
		/// cells and cells stored as 0 are treated alike.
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
	    /// A hop lasts 1/(0.01 × factor) frames (100 at factor 1) along SampleParabola. On landing
	    /// the enemy snaps to its cell's cube, which may have moved since EndPos was set, or stays
	    /// at EndPos when off the grid.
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

                  // Off the grid, the cell is released with 50, the enemy sinks through
                  // CharacterOut, and it is destroyed after 3 seconds.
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
                      // After touching the player the enemy re-claims its cell and stops at this
                      // landing; this class never clears the flag.
                      if (isCollidedWithPlayer)
                      {
                          if (xPos >= 0 && yPos >= 0)
                          {
                              GridManager_Zen.EnemyVaules[xPos + "," + yPos] = enemyNumber;
                          }
                          StopMovement(false);
                          return;
                      }
                      // thisUpdate stays null through SetDirection's 0.5-second wait, so the enemy
                      // rests between hops; iterationCount restarts for the new step.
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
                      // Fires at every landing that stays on the grid without a player collision,
                      // frozen or not; a thaw later fires again on its own landing pass.
                      IntitiateFireBall();
                  }
              }
	    }
		/// <summary>
		/// Picks the next cell from DirectionType and the parity of xPos, since the same direction
		/// needs a y increment one higher on even columns. For example, Horizontal goes from (2,3)
		/// to (3,4) and then from (3,4) to (4,4). The first three arguments give the world step
		/// used off the grid, and the last gives the facing yaw.
		/// </summary>
		void setNextStep()
		{
			if (DirectionType == "Horizontal")
			{
				if (xPos % 2 == 0)
				{
						StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0f, 135f, 0f)));
				}
				else
				{
                    StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0f, 135f, 0f)));
				}
			}
			else if (DirectionType == "Vertical")
			{
				
				if (xPos % 2 == 0)
				{
						StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0f, 225f, 0f)));					
				}
				else
				{
						StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0f, 225f, 0f)));
					
				}
			}
			else if (DirectionType == "Diagonal")
			{
				// Alternates a Vertical-style step with a Horizontal-style one, starting with
				// Vertical-style while currentDir is null.
				if (currentDir == "down")
				{
					currentDir = "right";
					if (xPos % 2 == 0)
					{
							StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0f, 135f, 0f)));
					}
					else
					{
							StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0f, 135f, 0f)));
					}
				}
				else
				{
					currentDir = "down";
					if (xPos % 2 == 0)
					{
							StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0f, 225f, 0f)));
					}
					else
					{
							StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0f, 225f, 0f)));
					}
				}
			}
			else if (DirectionType == "Random")
			{
				// The int overload excludes the upper bound, so 0 to 3 select one of four
				// directions.
				int randomVal = Random.Range(0, 4);
				if (randomVal == 0)
				{
					if (xPos % 2 == 0)
					{
							StartCoroutine(SetDirection(1, -1, -1, 1, 1, new Vector3(0f, 135f, 0f)));
					}
					else
					{
							StartCoroutine(SetDirection(1, -1, -1, 1, 0, new Vector3(0f, 135f, 0f)));
					}
				}
				else if (randomVal == 1)
				{
					if (xPos % 2 == 0)
					{
							StartCoroutine(SetDirection(-1, -1, -1, 1, 0, new Vector3(0f, 225f, 0f)));
					}
					else
					{
							StartCoroutine(SetDirection(-1, -1, -1, 1, -1, new Vector3(0f, 225f, 0f)));
					}
				}
				else if (randomVal == 2)
				{
					if (xPos % 2 == 0)
					{
							StartCoroutine(SetDirection(-1, 1, 1, -1, 0, new Vector3(0f, 315f, 0f)));
					}
					else
					{
							StartCoroutine(SetDirection(-1, 1, 1, -1, -1, new Vector3(0f, 315f, 0f)));
					}
				}
				else if (randomVal == 3)
				{
					if (xPos % 2 == 0)
					{
							StartCoroutine(SetDirection(1, 1, 1, -1, 1, new Vector3(0f, 45f, 0f)));
					}
					else
					{
							StartCoroutine(SetDirection(1, 1, 1, -1, 0, new Vector3(0f, 45f, 0f)));
					}
				}
			}
			else if (DirectionType == "GridOut")
			{
				// Reached after three blocked attempts; the enemy stops where it stands.
				Debug.Log("call");
				StopMovement(false);
			}
		}

		/// <summary>
		/// Waits 0.5 seconds, then tries one cell. A target with grid value 1 blocks unless its
		/// EnemyVaules entry is 50. A blocked move is undone and the pattern switches: Diagonal or
		/// Random become Horizontal, and Horizontal and Vertical swap. setNextStep then retries
		/// after another wait.
		/// </summary>
		public IEnumerator SetDirection(int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
		{
			yield return new WaitForSeconds(0.5f);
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


				yield break;
			}

			StartPos = EndPos;
			// Off the grid, EndPos moves a fixed world step and the parent is dropped, since no
			// cube exists to follow.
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
				// On the grid the enemy parents to the target cube's child so it follows that
				// cube.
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
			// The new cell is claimed only when both coordinates are non-negative; the cell left
			// behind is set to 50.
			if (xPos >= 0 && yPos >= 0)
			{
				GridManager_Zen.EnemyVaules[xPos + "," + yPos] = enemyNumber;
			}
			GridManager_Zen.EnemyVaules[oldXpos + "," + oldYpos] = 50;
		}
		/// <summary>
		/// True when the current cell is off the grid or holds grid value 0.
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
		/// Sinks 0.2 units per frame until the pending DestoryThis runs.
		/// </summary>
		void CharacterOut()
		{
			transform.position -= new Vector3(0f, 0.2f, 0f);
		}
		/// <summary>
		/// Rises 0.2 units per frame during the 3 seconds before level-clear destruction.
		/// </summary>
		void CharacterUp()
		{
			transform.position += new Vector3(0f, 0.2f, 0f);
		}

		/// <summary>
		/// Releases the cell with 50 when both coordinates are non-negative, then removes the
		/// shadow and this object.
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
		/// Blends linearly from start to end and adds sin(πt)·height upward, so t = 0.5 gives the
		/// midpoint raised by the full height, while t = 0 and t = 1 give the ends.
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

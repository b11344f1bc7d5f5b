/*
 * Drives one enemy that hops from cell to cell on a cube grid and fires ice shots on a timer.
 * Initilize parents it to a cube, records its number in GridManager_Zen.EnemyVaules and starts the
 * repeating FireCube. Update then runs whatever step method thisUpdate holds. Character_Movement
 * plays a parabolic hop from StartPos to EndPos. On landing it either sinks the enemy off the
 * grid, halts it after player contact, freezes it, or asks setNextStep for a new cell, which
 * SetDirection checks while keeping the occupancy table current. StopMovement, bound to
 * Player_Zen._StopEnemy while the enemy is enabled, and the freeze pair interrupt this loop.
 */
using System;
using UnityEngine;

public class Froster_Zen : MonoBehaviour
{
	private delegate void ThisUpdate();

	/// <summary>
	/// The current per-frame state: initialMovement, Character_Movement, CharacterOut or
	/// CharacterUp, or null to leave the enemy still. The state changes only when this field is
	/// reassigned.
	/// </summary>
	ThisUpdate thisUpdate;

	public Vector3 StartPos;

	public Vector3 EndPos;

	public float timer;

	/// <summary>
	/// Grid column of the current cell. With yPos it forms the "x,y" key used for GridValues,
	/// GridObjects and EnemyVaules, and it may go negative once the enemy steps off the grid.
	/// </summary>
	private int xPos;

	private int yPos;

	private int oldXpos;

	private int oldYpos;

	/// <summary>
	/// Only the "Diagonal" mode uses this, to alternate its steps; it starts null, so the first
	/// diagonal step goes "down".
	/// </summary>
	private string currentDir;

	/// <summary>
	/// Selects the setNextStep branch: "Horizontal", "Vertical", "Diagonal", "Random" or "GridOut".
	/// SetDirection rewrites it when a target cell is blocked.
	/// </summary>
	private string DirectionType;

	private bool isCollidedWithPlayer;

	public Enemy_Generator_Zen _enemyGenerator;       

	// Play Effects

	public GameObject deadParticlesPrefab;

	public GameObject shadowPrefab;

	private GameObject _shadow;

	//Play audio

	public AudioClip JumpSound;

	public AudioClip iceCubeFireSound;

	public int enemyNumber;

	/// <summary>
	/// Counts blocked attempts since the last landing. Character_Movement resets it, and the third
	/// one switches DirectionType to "GridOut".
	/// </summary>
	public int iterationCount;

	/// <summary>
	/// Height above the cube child's position at which the enemy stands.
	/// </summary>
	public float yDifference;

	bool isFreezeBlast = false;

	public GameObject IceCube;

	public GameObject IceCubePrefab;

	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{
		// Removed again in OnDisable so the static event stops calling this enemy once it is
		// disabled or destroyed.
		Player_Zen._StopEnemy += StopMovement;
	}
	void OnDisable ()
	{
		Player_Zen._StopEnemy -= StopMovement;
	}
	public void Initilize (int _xPos, int _yPos, string _directionType, int _enemyNumber)
	{
		timer = 0f;

		this.xPos = _xPos;

		this.yPos = _yPos;

		enemyNumber = _enemyNumber;

		// Negative coordinates are not written to EnemyVaules, but the GridObjects lookups below
		// use the same key unguarded, so the spawn cell must exist in GridObjects.
		if (this.xPos >= 0 && this.yPos >= 0) {
			GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = enemyNumber;
		}
		transform.parent = GridManager_Zen.GridObjects [this.xPos.ToString () + "," + this.yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ();
		 
		EndPos = GridManager_Zen.GridObjects [this.xPos.ToString () + "," + this.yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);

		DirectionType = _directionType;

		// About half of all spawns, chosen at random, start with this rotated orientation.
		if (UnityEngine.Random.Range (0, 2) == 0) {
			transform.localEulerAngles = new Vector3 (0f, -90f, -90f);
		}

		// Start and end coincide, so the enemy rests on its cell. Initilize does not set
		// thisUpdate, so the enemy stays still until something else assigns it.
		StartPos = EndPos;  

		transform.position = EndPos;
        
		if (!isFreezeBlast) {
			// The first shot comes after 0.5 s, then one every 1/enemyPowerSpeed seconds, e.g.
			// every 0.5 s at speed 2. An enemy that is already frozen here gets no repeating fire.
			InvokeRepeating ("FireCube", .5f, 1f / PowerUpManager.enemyPowerSpeed);
		}
	}
	void FireCube ()
	{
		// A frozen enemy holds its fire until it thaws.
		if (!GameManager_Zen.isGamePlaying || isFreezeBlast) {
			// The repeat keeps running while play is paused, so firing resumes on its own once
			// GameManager_Zen.isGamePlaying is true again.
			return;
		}
		PlayAnimation ("Fire", 1f);
		IntitiateFireCube ();
	}
	void IntitiateFireCube ()
	{                     
		GameObject iceCubeShot = Instantiate (IceCubePrefab)as GameObject;
		// Parenting first makes the 0.5 offset local to the enemy, placing the shot just above it
		// in its own frame. Unparenting afterwards lets the shot fly independently of the enemy's
		// later hops.
		iceCubeShot.transform.parent = transform;
		iceCubeShot.transform.localPosition = Vector3.zero + new Vector3 (0, 0.5f, 0);   
		// Records which enemy fired the shot.
		iceCubeShot.GetComponent <IceCubeFroster_Zen> ().intiaterFroster = gameObject;  
		iceCubeShot.transform.parent = null;
		// Shots skip colliders with this tag in their trigger checks, so shots pass through each
		// other.
		iceCubeShot.tag = "ICECUBE";
		// Sound is on unless the "Sound" preference is stored as something other than 1; a missing
		// key counts as 1.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			audio.PlayOneShot (iceCubeFireSound);  
		}                                           
		// Yaw 225 is the facing that setNextStep gives vertical steps. Such an enemy aims its shot
		// with local yaw 45, and every other facing uses -45, both tilted 40 degrees about x.
		if (Mathf.Round (transform.eulerAngles.y) == 225) {
			iceCubeShot.transform.localEulerAngles = new Vector3 (-40f, 45f, 0f);
		} else {
			iceCubeShot.transform.localEulerAngles = new Vector3 (-40f, -45f, 0f);
		}
		// A shot that hits nothing is removed after 5 seconds.
		Destroy (iceCubeShot, 5f);
	}
	void AssignIntialUpdate ()
	{
		// Switches to the entry glide only while play runs; otherwise thisUpdate is left
		// unchanged.
		if (GameManager_Zen.isGamePlaying) {
			thisUpdate = initialMovement;
		}
	}
	// Update is called once per frame
	void Update ()
	{ 
		if (!GameManager_Zen.isGamePlaying) {
			return;
		}
		if (thisUpdate != null)
			thisUpdate ();

	}
	/// <summary>
	/// Only sets a flag. Character_Movement reads it at the next landing and halts the enemy there.
	/// </summary>
	public void CollideWithPlayer ()
	{
		isCollidedWithPlayer = true;
	}
	/// <summary>
	/// When the level is cleared the enemy rises for 3 seconds and is then destroyed. Otherwise it
	/// just stops where it is. A pending thaw is dropped.
	/// </summary>
	public void StopMovement (bool isLevelClear)
	{
		CancelInvoke ("DeactivateFreezeBlast");
		if (isLevelClear) {
			Invoke ("DestoryThis", 3f);
			thisUpdate = CharacterUp;
		} else {                  
			thisUpdate = null;
		}
		animation.Stop ();
	}
	void PlayAnimation (string animationName, float animationSpeed)
	{
		// The speed scales with enemyPowerSpeed, so "Jump" at 1 plays at 1.5x when that value is
		// 1.5.
		animation [animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
		if (animation.isPlaying) {
			animation.Stop ();
		}
		animation.Play (animationName);
	}
	public void IntitateParticles ()
	{
		GameObject particles = Instantiate (deadParticlesPrefab)as GameObject;
		particles.transform.position = transform.position + new Vector3 (0, 0.2f, 0);
		// The particles are removed after 3 seconds.
		Destroy (particles, 3f);
		//Achievement Update

		Leaderboard.ReportAchievement ("destroy_any_enemy");  
	}
	public void FreezeBlastCall ()
	{
		// Freezes at once rather than waiting for a landing: the enemy stops where it is, even
		// mid-hop, and thaws 3 seconds later.
		isFreezeBlast = true;
		IntitateIceCube ();
	}                      
	void IntitateIceCube ()
	{
		// StopMovement also cancels any pending thaw, so freezing again restarts the full 3-second
		// countdown instead of stacking two thaws.
		StopMovement (false); 
		// The collider is off while frozen, so triggers and collisions ignore the enemy until
		// DeactivateFreezeBlast turns it back on.
		collider.enabled = false;
		IceCube.SetActive (true);
		Invoke ("DeactivateFreezeBlast", 3f);
	}
	void DeactivateFreezeBlast ()
	{
		IceCube.SetActive (false);
		isFreezeBlast = false;
		collider.enabled = true;
		// Resuming with the old timer matters. If frozen mid-hop (timer < 1), the hop continues
		// from where it stopped. If frozen on landing (timer ≥ 1), the next frame re-enters the
		// landing branch and picks a new step.
		thisUpdate = Character_Movement; 
	}
	/// <summary>
	/// Straight glide from StartPos to EndPos; at speed 1 the timer needs 34 steps of 0.03 to pass
	/// 1. Then the shadow goes, the enemy takes its "BLOBSTER" tag, and it either freezes or begins
	/// hopping.
	/// </summary>
	void initialMovement ()
	{
		if (timer < 1f) {
			timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp (StartPos, EndPos, timer);
		} else {
			Destroy (_shadow);
			transform.tag = "BLOBSTER";
			if (isFreezeBlast) {
				IntitateIceCube ();        
			} else {
				thisUpdate = Character_Movement;
			}
		}
	}

	/// <summary>
	/// Reads the cube value at "x,y" from GridManager_Zen.GridValues. A missing key and a stored 0
	/// both give 0, which the class treats as no cube (off the grid), while 1 marks a cell
	/// SetDirection may refuse.
	/// </summary>
	private int getIndexValue (int _xPos, int _yPos)
	{
		int value = 0;
		if (GridManager_Zen.GridValues.TryGetValue (_xPos.ToString () + "," + _yPos.ToString (), out value)) {
			if (value != 0) {               
				return value;
			} else {
				return 0;
			}
		} else {
			return 0;
		}
	}

	private void Character_Movement ()
	{   
		if (timer < 1f) {
			// Progress is counted per frame: at speed 1 a hop takes 72 frames (1 / 0.014 ≈ 71.4).
			// The timer can pass 1 by up to one step, e.g. 0.994 → 1.008, so the last sample
			// overshoots slightly.
			timer += 0.014f * PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		} else {  
			// Landing snaps the enemy to the current cube child (plus yDifference), or to EndPos
			// off the grid, which also removes that overshoot.
			if (this.getIndexValue (xPos, yPos) != 0) {
				transform.position = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);
			} else {
				transform.position = EndPos;
			}

            

			// on enter out my cube system	               
			bool isOutOfArea = Check_OutOfArea ();
			// Landing on a cell with no cube marks the cell 50, the value DestoryThis also writes
			// for an empty cell. The enemy then sinks 0.2 per frame for 3 seconds before it is
			// destroyed.
			if (isOutOfArea) {       
				if (this.xPos >= 0 && this.yPos >= 0) {
					GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = 50;
				}
                        
				Invoke ("DestoryThis", 3f);
				thisUpdate = CharacterOut;
			} else {     
				// After player contact the enemy re-claims its cell with its own number and stays
				// halted. The flag is never cleared in this class, so any later landing halts
				// again.
				if (isCollidedWithPlayer) {
					if (this.xPos >= 0 && this.yPos >= 0) {
						GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = enemyNumber;
					}
					StopMovement (false);
					return;
				}
				// Cleared first so that if setNextStep ends in "GridOut" without a successful
				// SetDirection, the enemy stays idle. A successful SetDirection sets
				// Character_Movement again.
				thisUpdate = null;
				iterationCount = 0;
				if (isFreezeBlast) {
					// on is freeze blast
					IntitateIceCube ();        
				} else {
					setNextStep ();
					// SetDirection has already zeroed the timer; this sets it to zero again after
					// the step is chosen.
					timer = 0f;
				}
			}  
		}

	}
	/// <summary>
	/// Turns DirectionType into SetDirection arguments. Columns are offset by parity: "Horizontal"
	/// moves to (x+1, y+1) from an even column but (x+1, y) from an odd one, and "Vertical" moves
	/// to (x+1, y) from even and (x+1, y-1) from odd. The signs give the world direction used off
	/// the grid, and the vector gives the yaw.
	/// </summary>
	void setNextStep ()
	{              
		if (DirectionType == "Horizontal") {
			if (xPos % 2 == 0) {                                       
				SetDirection (1, -1, -1, 1, 1, new Vector3 (0f, 135f, 0f));
			} else {                 
				SetDirection (1, -1, -1, 1, 0, new Vector3 (0f, 135f, 0f));
			}
		} else if (DirectionType == "Vertical") {
			if (xPos % 2 == 0) {                                          
				SetDirection (-1, -1, -1, 1, 0, new Vector3 (0f, 225f, 0f));
			} else {                     
				SetDirection (-1, -1, -1, 1, -1, new Vector3 (0f, 225f, 0f));
			}
		} else if (DirectionType == "Diagonal") {
			if (currentDir == "down") {
				currentDir = "right";         
				if (xPos % 2 == 0) {                                       
					SetDirection (1, -1, -1, 1, 1, new Vector3 (0f, 135f, 0f));
				} else {                 
					SetDirection (1, -1, -1, 1, 0, new Vector3 (0f, 135f, 0f));
				}
			} else {      
				currentDir = "down";          
				if (xPos % 2 == 0) {                                       
					SetDirection (-1, -1, -1, 1, 0, new Vector3 (0f, 225f, 0f));
				} else {                 
					SetDirection (-1, -1, -1, 1, -1, new Vector3 (0f, 225f, 0f));
				}
			}
		} else if (DirectionType == "Random") {
			// Range(0, 4) on ints returns 0 to 3. Values 0 and 1 repeat the horizontal and
			// vertical steps, while 2 and 3 step to x-1 with yaw 315 or 45.
			int randomDirection = UnityEngine.Random.Range (0, 4);
			if (randomDirection == 0) {
				if (xPos % 2 == 0) {                                       
					SetDirection (1, -1, -1, 1, 1, new Vector3 (0f, 135f, 0f));
				} else {                 
					SetDirection (1, -1, -1, 1, 0, new Vector3 (0f, 135f, 0f));
				}
			} else if (randomDirection == 1) {
				if (xPos % 2 == 0) {                                          
					SetDirection (-1, -1, -1, 1, 0, new Vector3 (0f, 225f, 0f));
				} else {                     
					SetDirection (-1, -1, -1, 1, -1, new Vector3 (0f, 225f, 0f));
				}
			} else if (randomDirection == 2) {
				if (xPos % 2 == 0) {
					SetDirection (-1, 1, 1, -1, 0, new Vector3 (0f, 315f, 0f));
				} else {
					SetDirection (-1, 1, 1, -1, -1, new Vector3 (0f, 315f, 0f));
				}
			} else if (randomDirection == 3) {
				if (xPos % 2 == 0) {                                       
					SetDirection (1, 1, 1, -1, 1, new Vector3 (0f, 45f, 0f));
				} else {
					SetDirection (1, 1, 1, -1, 0, new Vector3 (0f, 45f, 0f));
				}
			}
		} else if (DirectionType == "GridOut") {
			Debug.Log ("call");
			// Reached after three blocked attempts in one landing; the enemy halts on its cell.
			StopMovement (false);
		}
	}

	/// <summary>
	/// Moves to the target cell, or reverts and retries when that cell has cube value 1 and its
	/// EnemyVaules entry is anything but the empty marker 50.
	/// </summary>
	public void SetDirection (int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
	{                          
		oldXpos = xPos;
		oldYpos = yPos;

		xPos += xIncrement;

		yPos += yIncrement;  
		         
		if (getIndexValue (xPos, yPos) == 1 && GridManager_Zen.EnemyVaules [xPos.ToString () + "," + yPos.ToString ()] != 50) {
		
			// On a retry, "Diagonal" and "Random" fall back to "Horizontal", and the other two
			// swap. Traced from "Horizontal": blocked (count 1) → "Vertical" blocked (2) →
			// "Horizontal" blocked (3) → "GridOut", so setNextStep halts the enemy.
			xPos = oldXpos;
			yPos = oldYpos;                  
			//Change Horizontal To Vertical  
			if (DirectionType != "Horizontal" && DirectionType != "Vertical") {
				DirectionType = "Horizontal";
			} else if (DirectionType == "Horizontal") {
				DirectionType = "Vertical";
			} else if (DirectionType == "Vertical") {
				DirectionType = "Horizontal";
			}
			iterationCount++;
			if (iterationCount >= 3) {
				DirectionType = "GridOut";
			}
			setNextStep ();	
			return;
		}


		StartPos = EndPos;
		// Off the grid (a negative coordinate or no cube), the enemy detaches and EndPos shifts by
		// a fixed world step. "Horizontal" signs (1, -1, -1) add (0.752, -0.922, -0.752).
		if (xPos < 0 || yPos < 0) {
			transform.parent = null;
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
		} else if (getIndexValue (xPos, yPos) == 0) {
			transform.parent = null;    
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
		} else {
			// On a cube, the enemy is parented to the cube child so it follows that cube, and
			// EndPos is taken from the child.
			transform.parent = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ();   
			EndPos = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);
		}
		timer = 0f;
		// IntitiateFireCube reads this yaw to aim its shot.
		transform.eulerAngles = forward;     
		thisUpdate = Character_Movement; 
		PlayAnimation ("Jump", 1f);
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			if (JumpSound) {
                
                
				audio.PlayOneShot (JumpSound);
			}
		}
		//Set Values
		if (xPos >= 0 && yPos >= 0) {
			// The new cell is claimed first, then the previous cell is set to the empty marker 50.
			GridManager_Zen.EnemyVaules [xPos.ToString () + "," + yPos.ToString ()] = enemyNumber;
		}
		GridManager_Zen.EnemyVaules [oldXpos.ToString () + "," + oldYpos.ToString ()] = 50;
	}

	private bool Check_OutOfArea ()
	{
		if (getIndexValue (xPos, yPos) == 0) {    
			return true;
		}
		return false;
	}

	void CharacterOut ()
	{
		// Sinks 0.2 units per frame until the invoked DestoryThis removes it.
		transform.position -= new Vector3 (0f, 0.2f, 0f);
	}

	void CharacterUp ()
	{
		// Rises 0.2 units per frame after a level clear until DestoryThis runs 3 seconds later.
		transform.position += new Vector3 (0f, 0.2f, 0f);
	}

	public void DestoryThis ()
	{
		//Set Empty
		if (this.xPos >= 0 && this.yPos >= 0) {
			// Frees the cell so SetDirection no longer treats it as occupied.
			GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = 50;
		}
		if (_shadow) {
			Destroy (_shadow);
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Follows a straight path from start to end plus an upward lift of sin(πt)·height. At t = 0.5
	/// with height 1.5 the point is the midpoint raised by 1.5, and at t = 0 and t = 1 there is no
	/// lift.
	/// </summary>
	private Vector3 SampleParabola (Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 travelDirection = end - start;
		Vector3 levelDirecteion = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += ((Mathf.Sin (t * Mathf.PI)) * height) * levelDirecteion.normalized; 
		return result;
	}
}

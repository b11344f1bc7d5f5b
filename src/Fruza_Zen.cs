/*
 * Drives one enemy that hops across a cube grid without firing. Initilize parents it to a cube,
 * records its number in GridManager_Zen.EnemyVaules and sets Character_Movement at once, and
 * Update runs that step each frame while play is on. Each hop is a parabola from StartPos to
 * EndPos. On landing the enemy sinks away off the grid, halts after player contact, freezes, or
 * lets setNextStep and SetDirection choose and claim the next cell. StopMovement, bound to
 * Player_Zen._StopEnemy while the enemy is enabled, and the freeze pair interrupt the loop.
 */
using System;
using UnityEngine;

public class Fruza_Zen : MonoBehaviour
{
	private delegate void ThisUpdate();

	/// <summary>
	/// The per-frame state method, or null when the enemy is idle. Every state change is a
	/// reassignment of this field.
	/// </summary>
	ThisUpdate thisUpdate;

	public Vector3 StartPos;

	public Vector3 EndPos;

	public float timer;

	/// <summary>
	/// With yPos, forms the "x,y" key into the GridManager_Zen dictionaries; it may go negative off
	/// the grid.
	/// </summary>
	private int xPos;

	private int yPos;

	private int oldXpos;

	private int oldYpos;

	/// <summary>
	/// Used to alternate "Diagonal" steps; it is null at first, so the first diagonal step goes
	/// "down".
	/// </summary>
	private string currentDir;

	/// <summary>
	/// Chooses the setNextStep branch. SetDirection rewrites it on blocked cells, ending in
	/// "GridOut".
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

	public int enemyNumber;

	/// <summary>
	/// Counts blocked attempts since the last landing; the third switches DirectionType to
	/// "GridOut".
	/// </summary>
	public int iterationCount;

	public float yDifference;

	bool isFreezeBlast = false;

	public GameObject IceCube;

	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{
		// Removed in OnDisable so the static event no longer reaches a disabled or destroyed
		// enemy.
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

		// Negative coordinates skip EnemyVaules, but the lookups below use the key unguarded, so
		// the spawn cell must exist in GridObjects.
		if (this.xPos >= 0 && this.yPos >= 0) {
			GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = enemyNumber;
		}
		transform.parent = GridManager_Zen.GridObjects [this.xPos.ToString () + "," + this.yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ();

		EndPos = GridManager_Zen.GridObjects [this.xPos.ToString () + "," + this.yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);

		DirectionType = _directionType;

		StartPos = EndPos;  

		transform.position = EndPos;
			        
		// StartPos equals EndPos here, so the first hop rises and falls in place (peaking 1.5
		// above the cell) before the first real step is chosen.
		thisUpdate = Character_Movement;
	}
	void AssignIntialUpdate ()
	{
		if (GameManager_Zen.isGamePlaying) {
			// Switches to the entry glide only while play runs.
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
	public void CollideWithPlayer ()
	{
		isCollidedWithPlayer = true;
	}
	/// <summary>
	/// On level clear the enemy rises and is destroyed after 3 seconds. Otherwise it only halts. A
	/// pending thaw is dropped.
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
		// The "Jump" speed is scaled by enemyPowerSpeed, e.g. 2x at speed 2.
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
		Destroy (particles, 3f);
		//Achievement Update

		Leaderboard.ReportAchievement ("destroy_any_enemy");  
	}
	public void FreezeBlastCall ()
	{
		// Only sets the flag. The freeze starts at the next landing in Character_Movement or at
		// the end of initialMovement, never mid-hop.
		isFreezeBlast = true;
	}                      
	void IntitateIceCube ()
	{
		// Cancels any pending thaw, so a new freeze restarts the full 3 seconds.
		StopMovement (false);
		collider.enabled = false;
		IceCube.SetActive (true);
		Invoke ("DeactivateFreezeBlast", 3f);
	}
	void DeactivateFreezeBlast ()
	{
		IceCube.SetActive (false);
		isFreezeBlast = false;
		collider.enabled = true;
		// The timer is still at or past 1, so the next frame re-enters the landing branch and
		// picks a new step.
		thisUpdate = Character_Movement; 
	}
	/// <summary>
	/// Straight glide into place, about 34 frames at speed 1. Then the shadow is removed, the tag
	/// becomes "FRUZA", and the enemy freezes or starts hopping.
	/// </summary>
	void initialMovement ()
	{
		if (timer < 1f) {
			timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp (StartPos, EndPos, timer);
		} else {
			Destroy (_shadow);
			transform.tag = "FRUZA";
			if (isFreezeBlast) {
				IntitateIceCube ();        
			} else {
				thisUpdate = Character_Movement;
			}
		}
	}

	/// <summary>
	/// Returns 0 for a missing key or a stored 0, meaning no cube; 1 marks a cell SetDirection may
	/// refuse.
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
			// At speed 1 a hop takes 63 frames (1 / 0.016 = 62.5), and the last step may push the
			// timer slightly past 1.
			timer += 0.016f * PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		} else {  
			// Snapping to the cube child, or to EndPos, removes that overshoot.
			if (this.getIndexValue (xPos, yPos) != 0) {
				transform.position = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);
			} else {
				transform.position = EndPos;
			}



			// on enter out my cube system	               
			bool isOutOfArea = Check_OutOfArea ();
			// With no cube under the landing cell, the cell is marked with the empty marker 50 and
			// the enemy sinks for 3 seconds before DestoryThis runs.
			if (isOutOfArea) {       
				if (this.xPos >= 0 && this.yPos >= 0) {
					GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = 50;
				}

				Invoke ("DestoryThis", 3f);
				thisUpdate = CharacterOut;
			} else {     
				// The enemy re-claims its cell and halts. The flag is not cleared here, so later
				// landings halt too.
				if (isCollidedWithPlayer) {
					if (this.xPos >= 0 && this.yPos >= 0) {
						GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = enemyNumber;
					}
					StopMovement (false);
					return;
				}
				// Cleared so a "GridOut" outcome leaves the enemy idle; a successful SetDirection
				// restores Character_Movement.
				thisUpdate = null;
				iterationCount = 0;
				if (isFreezeBlast) {
					// on is freeze blast
					IntitateIceCube ();        
				} else {
					setNextStep ();
					timer = 0f;
				}
			}  
		}

	}
	/// <summary>
	/// Column parity offsets the grid: "Horizontal" goes to (x+1, y+1) from even columns and (x+1,
	/// y) from odd ones, and "Vertical" goes to (x+1, y) from even and (x+1, y-1) from odd.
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
			// Gives values 0 to 3; 2 and 3 step to x-1 with yaw 315 or 45.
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
			// Reached after three blocked attempts; the enemy halts in place.
			StopMovement (false);
		}
	}

	public void SetDirection (int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
	{                          
		oldXpos = xPos;
		oldYpos = yPos;

		xPos += xIncrement;

		yPos += yIncrement;  

		// A cell is blocked when it has cube value 1 and an EnemyVaules entry other than 50.
		if (getIndexValue (xPos, yPos) == 1 && GridManager_Zen.EnemyVaules [xPos.ToString () + "," + yPos.ToString ()] != 50) {

			// Reverts and retries: "Horizontal" and "Vertical" swap and the others become
			// "Horizontal", e.g. Horizontal → Vertical → Horizontal → GridOut after three blocks.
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
		// Off the grid the enemy detaches, and EndPos moves by 0.752, 0.922 and 0.752 world units
		// on the three axes, with the given signs.
		if (xPos < 0 || yPos < 0) {
			transform.parent = null;
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
		} else if (getIndexValue (xPos, yPos) == 0) {
			transform.parent = null;    
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
		} else {
			// On a cube, parenting makes the enemy ride along with the cube child.
			transform.parent = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ();   
			EndPos = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent <Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);
		}
		timer = 0f;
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
			// The new cell is claimed, then the old one is set to 50.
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
		// Sinks 0.2 per frame until DestoryThis runs.
		transform.position -= new Vector3 (0f, 0.2f, 0f);
	}

	void CharacterUp ()
	{
		// Rises 0.2 per frame until DestoryThis runs, 3 seconds after a level clear.
		transform.position += new Vector3 (0f, 0.2f, 0f);
	}

	public void DestoryThis ()
	{
		//Set Empty
		if (this.xPos >= 0 && this.yPos >= 0) {
			// Frees the cell for other enemies' SetDirection checks.
			GridManager_Zen.EnemyVaules [this.xPos.ToString () + "," + this.yPos.ToString ()] = 50;
		}
		if (_shadow) {
			Destroy (_shadow);
		}
		Destroy (gameObject);
	}

	private Vector3 SampleParabola (Vector3 start, Vector3 end, float height, float t)
	{
		// Straight interpolation plus an upward sin(πt)·height: a lift of 1.5 at t = 0.5 and none
		// at either end.
		Vector3 travelDirection = end - start;
		Vector3 levelDirecteion = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += ((Mathf.Sin (t * Mathf.PI)) * height) * levelDirecteion.normalized; 
		return result;
	}
}

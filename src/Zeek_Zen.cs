using UnityEngine;
using System.Collections;

/// <summary>
/// Grid-hopping enemy driven by a swappable per-frame delegate; grid cells are keyed by "x,y"
/// strings and EnemyVaules marks a cell free with 50 or taken with this enemy's number.
/// </summary>
public class Zeek_Zen : MonoBehaviour
{
	private delegate void ThisUpdate ();
	private ThisUpdate thisUpdate;
	public Vector3 StartPos;
	public Vector3 EndPos;
	public float timer;
	int xPos;
	int yPos;
	int oldXpos;
	int oldYpos;
	string currentDir;
	string DirectionType;
	bool isCollidedWithPlayer;
	public Enemy_Generator_Zen _enemyGenerator;
	public GameObject deadParticlesPrefab;
	public GameObject shadowPrefab;
	GameObject _shadow;
	public AudioClip JumpSound;
	public int enemyNumber;
	public int iterationCount;
	public float yDifference;
	public GameObject ElectricSparkPrefab;
	bool isFreezeBlast;
	public GameObject IceCube;

	// Use this for initialization
	void Start ()
	{
		
	}

	void OnEnable ()
	{
		// Subscribing only while enabled keeps a destroyed enemy from receiving the stop event.
		Player_Zen._StopEnemy += StopMovement;
	}

	void OnDisable ()
	{
		Player_Zen._StopEnemy -= StopMovement;
	}

	/// <summary>
	/// Must run before the first Update, since it sets the cell, parent cube, and the first
	/// movement delegate.
	/// </summary>
	public void Initilize (int _xPos, int _yPos, string _directionType, int _enemyNumber)
	{
		timer = 0f;
		xPos = _xPos;
		yPos = _yPos;
		enemyNumber = _enemyNumber;
		// Negative indices have no cell in EnemyVaules, so only on-grid spawns claim one.
		if (xPos >= 0 && yPos >= 0)
			GridManager_Zen.EnemyVaules [xPos + "," + yPos] = enemyNumber;
		// Parenting to the cube child makes the enemy follow the cube if the cube moves; this
		// lookup throws if the key is not in GridObjects.
		transform.parent = GridManager_Zen.GridObjects [xPos + "," + yPos].GetComponent<Cube_Zen> ().getCubeChild ();
		EndPos = GridManager_Zen.GridObjects [xPos + "," + yPos].GetComponent<Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);
		DirectionType = _directionType;
		// StartPos equals EndPos so the first parabola has zero travel and lands in place, which
		// hands over to setNextStep.
		StartPos = EndPos;
		transform.position = EndPos;
		thisUpdate = Character_Movement;
	}

	void AssignIntialUpdate ()
	{
		if (GameManager_Zen.isGamePlaying)
			thisUpdate = initialMovement;
	}

	// Update is called once per frame
	void Update ()
	{
		// Game-over or pause freezes every state, including the falling and rising ones.
		if (!GameManager_Zen.isGamePlaying)
			return;
		if (thisUpdate != null)
			thisUpdate ();
	}

	public void CollideWithPlayer ()
	{
		isCollidedWithPlayer = true;
	}

	/// <summary>
	/// On level clear the enemy floats upward for three seconds and then is destroyed; otherwise it
	/// simply halts where it is. A pending hop or thaw is dropped.
	/// </summary>
	public void StopMovement (bool isLevelClear)
	{
		StopAllCoroutines ();
		CancelInvoke ("DeactivateFreezeBlast");
		if (isLevelClear) {
			Invoke ("DestoryThis", 3f);
			thisUpdate = CharacterUp;
		} else
			thisUpdate = null;
		GetComponent<Animation> ().Stop ();
	}

	void PlayAnimation (string animationName, float animationSpeed)
	{
		// The clip speed is scaled by the same power-up factor as the hop timer, so the animation
		// stays in step with the movement.
		GetComponent<Animation> () [animationName].speed = (animationSpeed * PowerUpManager.enemyPowerSpeed);
		if (GetComponent<Animation> ().isPlaying) {
			GetComponent<Animation> ().Stop ();
		}
		GetComponent<Animation> ().Play (animationName);
	}

	public void IntitateParticles ()
	{
		// Object destroyed after three seconds, so repeated kills leave nothing behind.
		GameObject _Particle = Instantiate (deadParticlesPrefab)as GameObject;
		_Particle.transform.position = transform.position + new Vector3 (0f, 0.2f, 0f);
		Destroy (_Particle, 3f);	
		Leaderboard.ReportAchievement ("destroy_any_enemy");
	}
	//function for freeze blast
	public void FreezeBlastCall ()
	{
		// Only a flag; it is acted on at the next landing, so a freeze never interrupts a hop
		// mid-air.
		isFreezeBlast = true;
	}
	//setting object according to freeze blast
	void IntitateIceCube ()
	{	
		//stopping the current animation
		StopMovement (false);
		//disable collider
		GetComponent<Collider> ().enabled = false;
		//set acitve true
		IceCube.SetActive (true);
		// after certain time calll this , so that this object will activate again , 
		Invoke ("DeactivateFreezeBlast", 3f);
	}
	//deactivating freeze blast
	void DeactivateFreezeBlast ()
	{
		//set false to ice cube
		IceCube.SetActive (false);
		//set freeze blast flase objects can move agian
		isFreezeBlast = false;
		//set box collider for character back
		GetComponent<Collider> ().enabled = true;
		//continue object movemnt
		thisUpdate = Character_Movement;
	}
	// thie function inistiate particles for electric spark 
	void CheckForPlayerAround ()
	{	
		//current influence radius is one at all direction 
		//starting at x,y position 
		int rowNumber = xPos;
		// Staggered grid: the diagonal neighbours sit at column y and y+1 on even rows, and at y-1
		// and y on odd rows, so each enemy sparks its own cell plus four neighbours.
		int columnNumber = yPos;

		//we are shown particle at that place for at certain time
		IntiateParticles (rowNumber, columnNumber);

		//neighbour indices depend on whether the row is even or odd

		if (rowNumber % 2 == 0) {
			if (isValidIndex (rowNumber + 1, columnNumber + 1)) {
				IntiateParticles (rowNumber + 1, columnNumber + 1);
			}
			if (isValidIndex (rowNumber - 1, columnNumber)) {
				IntiateParticles (rowNumber - 1, columnNumber);
			}
			if (isValidIndex (rowNumber + 1, columnNumber)) {
				IntiateParticles (rowNumber + 1, columnNumber);
			}
			if (isValidIndex (rowNumber - 1, columnNumber + 1)) {
				IntiateParticles (rowNumber - 1, columnNumber + 1);
			}

		} else {
			if (isValidIndex (rowNumber + 1, columnNumber)) {
				IntiateParticles (rowNumber + 1, columnNumber);
			}
			if (isValidIndex (rowNumber - 1, columnNumber - 1)) {
				IntiateParticles (rowNumber - 1, columnNumber - 1);
			}
			if (isValidIndex (rowNumber + 1, columnNumber - 1)) {
				IntiateParticles (rowNumber + 1, columnNumber - 1);
			}
			if (isValidIndex (rowNumber - 1, columnNumber)) {
				IntiateParticles (rowNumber - 1, columnNumber);
			}

		}
	}
	//this function is for instantiate electric effect at given current x and y position 
	void IntiateParticles (int rowNumber, int columnNumber)
	{
		//first instantiate the particles
		GameObject _Particle = Instantiate (ElectricSparkPrefab)as GameObject;

		//assigning position 
		_Particle.transform.localPosition = GridManager_Zen.GridObjects [rowNumber + "," + columnNumber].transform.localPosition + new Vector3 (0f, 0.6f, 0f);
		//distroy after some seconds
		Destroy (_Particle, 0.7f);

	}
	//this function call a zeeks original position 
	void initialMovement ()
	{
		/* animation time for current position 
			position will change base on time
			actual position is end position
		*/
		if (timer < 1f) {
			// Step is 0.03 per frame, about 34 frames at speed 1, three times faster than a normal
			// hop.
			timer += (0.03f * PowerUpManager.enemyPowerSpeed);
			transform.position = Vector3.Lerp (StartPos, EndPos, timer);
		} else {
			//destroy the shadow after animation 
			Destroy (_shadow);
	
			//if it is freeze blast call then intiate ice cube
			tag = "BOB";
			// The tag is set before the freeze check, so it is applied even when the enemy lands
			// frozen.
			if (isFreezeBlast) {
				IntitateIceCube ();
				return;
			}
			/*
				if no freeze blast is called then continue 
				call next fun for move zeek to next 
			*/
			thisUpdate = Character_Movement;
		}
	}

	//check valid index for current index
	bool isValidIndex (int _xPos, int _yPos)
	{
		// Presence test only: a cell whose value is 0 still counts as valid, unlike getIndexValue.
		int indexValue = 0;
		//get current index position value 
		if (GridManager_Zen.GridValues.TryGetValue (_xPos + "," + _yPos, out indexValue)) {
			return true;
		} else
			return false;
	}
	//this function return current index value 
	int getIndexValue (int _xPos, int _yPos)
	{
		// Missing keys and stored zeros both return 0, so callers treat off-grid and empty cells
		// the same.
		int indexValue = 0;
		//this grid vlaue is the static value determine by layout 
		if (GridManager_Zen.GridValues.TryGetValue (_xPos + "," + _yPos, out indexValue)) {
			if (indexValue != 0) {	
				return indexValue;
			} else
				return 0;
		} else
			return 0;
	}

	void Character_Movement ()
	{
		/*
			Zeeks movement is modeled as parabolic path
			so this function is for create that parabolic motion
		*/
		if (timer < 1f) {
			// 0.01 per frame gives about 100 frames per hop at speed 1; the arc peaks 1.5 units up
			// at t = 0.5.
			timer += (0.01f * PowerUpManager.enemyPowerSpeed);
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		} else {
			//fixing  the error if the player is moving on the ocean , then 
			// not give the chance to zeek to go down
			if (getIndexValue (xPos, yPos) != 0) {
				// Snapping to the current cube position rather than EndPos absorbs any cube
				// movement during the hop.
				transform.position = GridManager_Zen.GridObjects [xPos + "," + yPos].GetComponent<Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);
			} else {
				transform.position = EndPos;
			}
			//check if the index position is out of grid . default -1,-1
			//so time to destory
			bool isOut = Check_OutOfArea ();
			// An empty or missing cell means the hop left the board: the cell is freed, the enemy
			// sinks, and it is destroyed after three seconds.
			if (isOut) {
			    if (xPos >= 0 && yPos >= 0) 
					GridManager_Zen.EnemyVaules [xPos + "," + yPos] = 50;
				Invoke ("DestoryThis", 3f);
				thisUpdate = CharacterOut;
				return;
			} else {

				//this will be called only player and zeek are collided
				if (isCollidedWithPlayer) {
					if (xPos >= 0 && yPos >= 0)
						GridManager_Zen.EnemyVaules [xPos + "," + yPos] = enemyNumber;
					StopMovement (false);
					return;
				}
				/*
					if it is under grid then check for next segment and move according to rule
				*/
				thisUpdate = null;
				// Resetting here lets each landing start a fresh set of up to three blocked
				// retries.
				iterationCount = 0;
				//check freeze blast first 
				if (isFreezeBlast) {
					IntitateIceCube ();
				} else {
					setNextStep ();    
					timer = 0f;
				}
				CheckForPlayerAround ();
				if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
					if (JumpSound)
						GetComponent<AudioSource> ().PlayOneShot (JumpSound);              
				}
			}
		}
	}

	/// <summary>
	/// Each pattern pairs a world-space step with a grid increment; on odd rows the y increment is
	/// one lower, because of the staggered layout.
	/// </summary>
	void setNextStep ()
	{
		/*
		according to direction type , the movement of each zeek will be different
		Horizontal ,vertical , diagonally forward , random direction and grid out its 5 type 
		*/
		if (DirectionType == "Horizontal") {
			if (xPos % 2 == 0) {
				/*
				after certai time it going to call, the set direction method.the parameters are 
					xSign
					ySign
					zSign
					xIncrement
					yIncrement
					forward
				 */		                
				StartCoroutine (SetDirection (1, -1, -1, 1, 1, new Vector3 (0, 135, 0)));
			} else {
				StartCoroutine (SetDirection (1, -1, -1, 1, 0, new Vector3 (0, 135, 0)));
			}
		} else if (DirectionType == "Vertical") {
			if (xPos % 2 == 0) {
				StartCoroutine (SetDirection (-1, -1, -1, 1, 0, new Vector3 (0f, 225f, 0f)));
			} else {
				StartCoroutine (SetDirection (-1, -1, -1, 1, -1, new Vector3 (0f, 225f, 0f)));
			}
		} else if (DirectionType == "Diagonal") {
			/*
			in diagonal movement, zeek alternates between a down step and a right step,
			so a direction varaible is kept which is unset initially and the first
			step goes down
			 */			
			if (currentDir == "down") {
				currentDir = "right";
				if (xPos % 2 == 0) {
					StartCoroutine (SetDirection (1, -1, -1, 1, 1, new Vector3 (0, 135, 0)));
				} else {
					StartCoroutine (SetDirection (1, -1, -1, 1, 0, new Vector3 (0, 135, 0)));
				}	
			} else {
				currentDir = "down";
				if (xPos % 2 == 0) {
					StartCoroutine (SetDirection (-1, -1, -1, 1, 0, new Vector3 (0f, 225f, 0f)));
				} else {
					StartCoroutine (SetDirection (-1, -1, -1, 1, -1, new Vector3 (0f, 225f, 0f)));
				}
			}
		} else if (DirectionType == "Random") {
			/*
			in random movement , zeek can move all directions 
			so take a random number by 0 to 3 to determine
			each random motion will be according to forward value
			 */
			int randomNumber = Random.Range (0, 4);
			if (randomNumber == 0) {	
				if (xPos % 2 == 0) {
					StartCoroutine (SetDirection (1, -1, -1, 1, 1, new Vector3 (0, 135, 0)));
				} else {
					StartCoroutine (SetDirection (1, -1, -1, 1, 0, new Vector3 (0, 135, 0)));
				}
			} else if (randomNumber == 1) {
				if (xPos % 2 == 0) {
					StartCoroutine (SetDirection (-1, -1, -1, 1, 0, new Vector3 (0f, 225f, 0f)));
				} else {
					StartCoroutine (SetDirection (-1, -1, -1, 1, -1, new Vector3 (0f, 225f, 0f)));
				}
			} else if (randomNumber == 2) {	
				if (xPos % 2 == 0) {
					StartCoroutine (SetDirection (-1, 1, 1, -1, 0, new Vector3 (0f, 315f, 0f)));
				} else {
					StartCoroutine (SetDirection (-1, 1, 1, -1, -1, new Vector3 (0f, 315f, 0f)));
				}
			} else if (randomNumber == 3) {
				if (xPos % 2 == 0) {
					StartCoroutine (SetDirection (1, 1, 1, -1, 1, new Vector3 (0, 45, 0)));
				} else {
					StartCoroutine (SetDirection (1, 1, 1, -1, 0, new Vector3 (0, 45, 0)));
				}
			}
		} else if (DirectionType == "GridOut") {
			/*
			grid out stops the zeek
			 */	
			Debug.Log ("call");
			StopMovement (false);
		}
	}



	/// <summary>
	/// Waits 0.5 s, then commits a move, or on a blocked cell flips the pattern and retries; the
	/// third failed retry switches to GridOut.
	/// </summary>
	public IEnumerator SetDirection (int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward)
	{
		yield return new  WaitForSeconds (0.5f);
		//assigng the current position as previous the current position holding
		oldXpos = xPos;
		oldYpos = yPos;
		//changing the position according to parameters 
		xPos += xIncrement;
		yPos += yIncrement;
		/*
		checcking if it is invalid(white cube ) cube. then 
		start from old position and increment iteration count
		then call next step
		 */			
		if (getIndexValue (xPos, yPos) == 1 && GridManager_Zen.EnemyVaules [xPos + "," + yPos] != 50) {
			xPos = oldXpos;
			yPos = oldYpos;
			//horizontal and vertical have special cse for horizontal it become vertical and vice versa			
			if (DirectionType != "Horizontal" && DirectionType != "Vertical") {
				DirectionType = "Horizontal";
			} else if (DirectionType == "Horizontal") {
				DirectionType = "Vertical";
			} else if (DirectionType == "Vertical") {
				DirectionType = "Horizontal";
			}
			iterationCount++;
			//if iteration is too high than grid out the zeek
			if (iterationCount >= 3) {
				DirectionType = "GridOut";
			}
			setNextStep ();
			yield break;
		}

		//assigning the start posiition
		StartPos = EndPos;
	

		// Off the grid there is no cube to parent to, so the enemy unparents and moves one fixed
		// world step, 0.752 sideways and 0.922 down, before falling.
		if (xPos < 0 || yPos < 0) {
			transform.parent = null;
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
		} else if (getIndexValue (xPos, yPos) == 0) {
			transform.parent = null;
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);	
		} else {
			transform.parent = GridManager_Zen.GridObjects [xPos + "," + yPos].GetComponent<Cube_Zen> ().getCubeChild ();
			EndPos = GridManager_Zen.GridObjects [xPos + "," + yPos].GetComponent<Cube_Zen> ().getCubeChild ().position + new Vector3 (0f, yDifference, 0f);
		}
			
		/*
		setting animations and set every values to default
		 */
		timer = 0f;
		transform.eulerAngles = forward;
		thisUpdate = Character_Movement;
		this.PlayAnimation ("Jump", 0.5f);
		/*
		updating current position in enemy grid
		earlier position need to assig 50 , so that others can use it
		 */
		if (xPos >= 0 && yPos >= 0)
			GridManager_Zen.EnemyVaules [xPos + "," + yPos] = enemyNumber;
		// The old cell is freed after the new one is claimed; if both keys are the same, the cell
		// ends up free.
		GridManager_Zen.EnemyVaules [oldXpos + "," + oldYpos] = 50;
	}

	//check if current index is out of the grid
	bool Check_OutOfArea ()
	{
		if (getIndexValue (xPos, yPos) == 0) {
			return true;
		} else
			return false;
	}
	//down the character
	void CharacterOut ()
	{
		transform.position -= new Vector3 (0, 0.2f, 0f);
	}
	//up the character
	void CharacterUp ()
	{
		transform.position += new Vector3 (0, 0.2f, 0f);
	}
	//distroy the character
	public void DestoryThis ()
	{
		if (xPos >= 0 && yPos >= 0)
			GridManager_Zen.EnemyVaules [xPos + "," + yPos] = 50;
		if (_shadow)
			Destroy (_shadow);
		Destroy (gameObject);
		
	}


	#region spline Parabola

	/// <summary>
	/// Linear interpolation plus sin(πt)·height; for example t = 0.5 gives the midpoint raised by
	/// the full height, and t = 0 or 1 gives no rise.
	/// </summary>
	Vector3 SampleParabola (Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 travelDirection = end - start;
		Vector3 levelDirection = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += ((Mathf.Sin (t * Mathf.PI)) * height) * levelDirection.normalized;
		return result;
	}

	#endregion
}

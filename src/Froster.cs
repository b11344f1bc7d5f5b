/*
 * Drives an enemy that drops onto a grid cube from 25 units above and stands there firing ice
 * cubes on a repeating timer. It then hops once past the far row and falls until it destroys
 * itself. Firing stops and the hop begins when GetOutOfGrid fires or when Player._freezeEvent
 * names this object. Invoke timers carry the enemy from phase to phase, so StopMovement and the
 * freeze blast cancel them. After the 3-second freeze, firing restarts together with a shorter
 * exit timer. Update runs thisUpdate only while the game plays.
 */
using UnityEngine;

public class Froster : MonoBehaviour
{
	//variable declearence
	private delegate void ThisUpdate();
	private ThisUpdate thisUpdate;

	private Vector3 StartPos;
	private Vector3 EndPos;

	private float timer = 0;
	private int xPos = 0, yPos = 0;
	private string currentDir;
	private string DirectionType;

	//Collide With Player
	private	bool isCollidedWithPlayer;

	//External Components
	public Enemy_Generator _enemyGenerator;

	//ShadowObject
	public GameObject shadowPrefab;
	private GameObject _shadow;

	//Sound
	public AudioClip JumpSound;
	public AudioClip iceCubeFireSound;


	//CubeFire Prefab
	public GameObject IceCubePrefab;


	public int enemyNumber = 0;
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
		// Both events are static; the handlers are removed in OnDisable, which also runs on
		// Destroy.
		Player._freezeEvent += AssingCharacterMovement;
	}
	
	void OnDisable() 
	{
		Player._StopEnemy -= StopMovement;
		Player._freezeEvent -= AssingCharacterMovement;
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
		StartPos = Level_Generation.Cube_ObjectArray [xPos, yPos].transform.position + new Vector3 (0, 25f, 0);

		transform.parent = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild();

		EndPos = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);

		DirectionType = _directionType; 

		_shadow = Instantiate (shadowPrefab) as GameObject;


		Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().setShadowPos(_shadow);

		// The drop starts half a second later, and only if the game is playing at that moment.
		Invoke ("AssignIntialUpdate", 0.5f);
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
	}

	void StopMovement(bool isLevelClear)
	{
		if(isLevelClear)
		{
			thisUpdate = this.CharacterOut;
		}
		else
		{
			thisUpdate = null;
		}

		// Stopping also cancels the pending drop, thaw, fire and leave timers so they cannot restart
		// movement.
		CancelInvoke("AssignIntialUpdate");
		CancelInvoke("DeactivateFreezeBlast");
		CancelInvoke("FireCube");
		CancelInvoke("GetOutOfGrid");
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
			transform.position = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);
			Destroy(_shadow);

			transform.tag = "FROSTER";

			// While the enemy stands on its cube, only the Invoke timers below act, until
			// GetOutOfGrid or the freeze event assigns Character_Movement.
			thisUpdate = null;

			PlayAnimation("Drop",1);

			if(!isFreezeBlast)
			{
				// The first shot comes after 0.5 seconds and later shots repeat at a period
				// computed from enemyPowerSpeed; the exit comes after 15 times enemyPowerSpeed
				// seconds.
				InvokeRepeating("FireCube",0.5f,(1/PowerUpManager.enemyPowerSpeed));
				Invoke("GetOutOfGrid",15 * PowerUpManager.enemyPowerSpeed);
			}
			else
				IntitateIceCube();

		}
	}

	//freeze Blast Related function
	public void FreezeBlastCall()
	{
		isFreezeBlast = true;
		// Until the enemy has landed (tagged FROSTER) the freeze starts only when initialMovement
		// checks isFreezeBlast; if it is already moving it stays unfrozen.
		if(thisUpdate == null && transform.tag == "FROSTER")
			IntitateIceCube();
	}
	
	void IntitateIceCube()
	{
		StopMovement (false);
		// The collider stays off while the enemy is frozen, and DeactivateFreezeBlast turns it
		// back on.
		collider.enabled = false;
		IceCube.SetActive (true);
		CancelInvoke ("FireCube");
		CancelInvoke ("GetOutOfGrid");
		Invoke ("DeactivateFreezeBlast", 3f);
		
	}
	
	void DeactivateFreezeBlast()
	{
		IceCube.SetActive(false);
		isFreezeBlast = false;
		collider.enabled = true;

		// After a thaw the exit timer is 5 times enemyPowerSpeed rather than 15.
		InvokeRepeating("FireCube",0.5f,(1/PowerUpManager.enemyPowerSpeed));
		Invoke("GetOutOfGrid",5 * PowerUpManager.enemyPowerSpeed);
	}

	//Fire Cube Funtions
	void PlayAnimation(string animationName,float animationSpeed)
	{
		animation [animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
		
		if (animation.isPlaying) 
			animation.Stop ();
		
		animation.Play (animationName);
	}

	void FireCube()
	{
		// InvokeRepeating keeps running while isGamePlaying is false, so each shot checks the flag
		// itself.
		if (!Game_Manager.isGamePlaying)
			return;

		PlayAnimation("Fire",1);
		
		IntitiateFireCube ();
	}

	void IntitiateFireCube()
	{
		GameObject _iceCube = Instantiate (IceCubePrefab) as GameObject;
		// Parenting places the cube 0.5 units up in the enemy's local frame; unparenting
		// afterwards keeps the cube from moving with the enemy.
		_iceCube.transform.parent = transform;
		_iceCube.transform.localPosition = Vector3.zero + new Vector3 (0, 0.5f, 0);
		_iceCube.GetComponent<IceCubeFroster> ().intiaterFroster = gameObject;
		_iceCube.transform.parent = null;

		_iceCube.tag = "ICECUBE";

		if(PlayerPrefs.GetInt("Sound",1) == 1)
			audio.PlayOneShot (iceCubeFireSound);

		GameObject player = _enemyGenerator.getPlayerObject ();

		//Left
		if(Mathf.Round(transform.eulerAngles.y) == 225f){
			_iceCube.transform.localEulerAngles = new Vector3(-40f,45f,0f);
		}
		else{
			_iceCube.transform.localEulerAngles = new Vector3 (-40f, -45f, 0f);
		}

		Destroy (_iceCube, 5f);
	}

	//CALLBACK FUNCTION
	void AssingCharacterMovement(GameObject g)
	{
		// The event reaches every Froster; only the one passed in reacts.
		if (g != gameObject)
			return;

		CancelInvoke ("FireCube");
		// timer is still at least 1 from the drop, so on the next frame Character_Movement starts
		// the exit hop.
		thisUpdate = this.Character_Movement;
	}

	void GetOutOfGrid()
	{
		CancelInvoke ("FireCube");
		thisUpdate = this.Character_Movement;
	}

	void Character_Movement()
	{
		if (timer < 1) 
		{
			timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		} 
		else 
		{
			timer = 0f;

			bool isCharacterOut = Check_OutOfArea ();

			if (isCharacterOut) {
				thisUpdate = this.CharacterOut;
			} else {
				
				// fwdpos moves xPos to one past the last row, so this one hop leaves the grid and
				// the next landing starts the fall.
				int fwdpos = Level_Generation.CubeArray.GetLength (0) - xPos;
				SetDirection (1, 1, -1 * (fwdpos), fwdpos, 1, new Vector3 (0, 135f, 0));
				return;
			}
		}
	}
	
	//Set the Direction this player is going to travel in the grid..
	public void SetDirection(int xSign,int ySign,int zSign,int xIncrement,int yIncrement,Vector3 forward)
	{
		StartPos = EndPos;
		EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign,0.752f * zSign);

		timer = 0f;

		// Frees the current cell before moving; it lies in the grid because Check_OutOfArea just
		// returned false.
		Level_Generation.EnemyGridArray [xPos, yPos] = 50;

		xPos += xIncrement;
		yPos += yIncrement;

		transform.eulerAngles = forward;

		thisUpdate = this.Character_Movement;

		if(PlayerPrefs.GetInt("Sound",1) == 1 && JumpSound != null)
			audio.PlayOneShot(JumpSound);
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
		// Sinks 0.2 units a frame; from y 0 it passes -20 after about 100 frames.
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
		
		Leaderboard.ReportAchievement("destroy_any_enemy");
	}

	public void DestoryThis()
	{
		// Only in-grid cells are freed, since after the exit hop xPos lies past the board.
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
		// Adds height * sin(pi t) upward to the straight path, so a hop with height 1.5 peaks 1.5
		// units above the midpoint.
		var result =  start + t * travelDirection;
		result += (Mathf.Sin(t*Mathf.PI) *height * levelDirecteion.normalized);
		
		return result;
	}
}

/*
 * Drives an enemy that drops onto a grid cube from 12 units above, lands, then makes a single hop
 * past the far row and falls until it destroys itself. Each frame, Update runs whichever routine
 * thisUpdate points to, and only while Game_Manager.isGamePlaying is true; each phase hands over
 * to the next by reassigning thisUpdate. Player._StopEnemy can freeze the enemy or send it
 * falling. It shares Level_Generation.EnemyGridArray with other enemies, writing enemyNumber into
 * the cell it holds and 50 into a cell it leaves.
 */
using UnityEngine;

public class Buster : MonoBehaviour 
{
	
	private delegate void ThisUpdate();
	/// <summary>
	/// Current phase routine: null while idle or stopped, then initialMovement, Character_Movement
	/// and CharacterOut in turn.
	/// </summary>
	private ThisUpdate thisUpdate;

	private Vector3 StartPos;
	private Vector3 EndPos;

	private float timer = 0;
	/// <summary>
	/// Grid cell the enemy occupies, used to index CubeArray, Cube_ObjectArray and EnemyGridArray;
	/// xPos passes the last row during the exit hop.
	/// </summary>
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

	public int enemyNumber = 0;
	public float yDifference = 0f;
	public GameObject deadParticlesPrefab;

	void Start() 
	{
		
	}

	void OnEnable() 
	{
		// The event is static, so the handler is removed in OnDisable, which Unity also calls on
		// Destroy.
		Player._StopEnemy += StopMovement;
	}
	
	void OnDisable() 
	{
		Player._StopEnemy -= StopMovement;
	}

	public void Initilize (int _xPos, int _yPos, string _directionType,int _enemyNumber)
	{
		timer = 0;

		xPos = _xPos;
		yPos = _yPos;
		enemyNumber = _enemyNumber;
		if (xPos >= 0 && yPos >= 0) 
			Level_Generation.EnemyGridArray [xPos, yPos] = enemyNumber;
	
		// The coordinates must be valid grid indices, because Cube_ObjectArray is read here with
		// no check; the non-negative test above guards only EnemyGridArray.
		StartPos = Level_Generation.Cube_ObjectArray [xPos, yPos].transform.position + new Vector3 (0, 12f, 0);

		transform.parent = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ();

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
		// A cleared level sends the enemy falling away; any other stop freezes it in place.
		if(isLevelClear)
		{
			thisUpdate = this.CharacterOut;
		}
		else
		{
			thisUpdate = null;
		}
	}

	void initialMovement()
	{
		if (timer < 1) 
		{
			timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			// timer grows by 0.03 times enemyPowerSpeed each frame, so at speed 1 the drop takes
			// 34 frames, because 33 steps only reach 0.99.
			transform.position = Vector3.Lerp (StartPos, EndPos,timer);
		} 
		else 
		{
			transform.position = Level_Generation.Cube_ObjectArray [xPos, yPos].GetComponent<Cube> ().getCubeChild ().position + new Vector3 (0, yDifference, 0);
			Destroy(_shadow);
			transform.tag = "BUSTER";
			// timer is still at least 1, so on the next frame Character_Movement takes its else
			// branch and starts the exit hop at once.
			thisUpdate = this.Character_Movement;

			this.animation ["Drop"].speed = 1 * PowerUpManager.enemyPowerSpeed;
			this.animation.Play ("Drop");
		}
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
				// fwdpos is the number of rows to one past the far edge; on a grid 7 rows tall at
				// xPos 2 it is 5, so one hop lands beyond the last row and the enemy leaves the
				// board.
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
		// Off the grid there is no cube to aim at, so the hop ends at a fixed offset: with fwdpos
		// 5 the z part is -3.76.
		EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign,0.752f * zSign);

		timer = 0f;
		
		// Frees the cell before the indices move; it lies in the grid because Check_OutOfArea just
		// returned false.
		Level_Generation.EnemyGridArray [xPos, yPos] = 50;
		
		xPos += xIncrement;
		yPos += yIncrement;

		transform.eulerAngles = forward;

		thisUpdate = this.Character_Movement;

		if(PlayerPrefs.GetInt("Sound",1) == 1  && JumpSound != null)
			audio.PlayOneShot(JumpSound);
	}
	
	/// <summary>
	/// Indices outside the grid and tiles valued 0 both count as off the board.
	/// </summary>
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

	//particle if the enemy is destory...
	//DESTORY FUNTIONS
	public void IntitateParticles()
	{
		GameObject _partcicle = Instantiate(deadParticlesPrefab) as GameObject;
		_partcicle.transform.position = transform.position + new Vector3(0f,0.2f,0f);
		
		Destroy(_partcicle,3f);
		
	}

	public void DestoryThis()
	{
		// Only in-grid cells are freed, since a falling enemy's indices can lie past the board.
		if (xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1)) 
			Level_Generation.EnemyGridArray [xPos, yPos] = 50;
		
		if (_shadow)
			Destroy (_shadow);
		
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Moves in a straight line and adds height * sin(pi t) upward, which is zero at both ends;
	/// start at the origin, end (0.752, 0.922, -0.752) and t 0.5 give (0.376, 1.961, -0.376).
	/// </summary>
	Vector3 SampleParabola( Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 travelDirection = end - start;
		Vector3 levelDirecteion = Vector3.up;
		var result =  start + t * travelDirection;
		result += (Mathf.Sin(t*Mathf.PI) *height * levelDirecteion.normalized);
		
		return result;
	}
}

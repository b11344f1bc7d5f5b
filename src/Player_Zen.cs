/*
 * Controls the player on a staggered grid of cubes keyed "row,column" in GridManager_Zen. Input
 * picks a diagonal hop, a parabolic jump carries the player there, and the landing presses the
 * cube, scores, removes rows and checks the cube's value for hazards. Per-frame behaviour lives in
 * the swappable delegate thisUpdate, which Update calls after a timed row-removal step; each mode
 * (intro drop, jump, input wait, capture, teleport, rocket, sink) hands over by reassigning it,
 * often after an Invoke delay. OnTriggerEnter dispatches contacts by tag to damage, capture,
 * power-up activation or enemy destruction. AssignGameManager must run before Initialize.
 */
using UnityEngine;

public class Player_Zen : MonoBehaviour
{
	
	/// <summary>
	/// Raised with false from DecreaseLife, PlayerOutGameOver and GameOver; being static, it
	/// reaches subscribers of every instance.
	/// </summary>
	public delegate void StopEnemy (bool isLevelClear);
	public static event StopEnemy _StopEnemy;
	
	delegate void ThisUpdate ();
	
	/// <summary>
	/// Current per-frame mode, run by Update after CubeFunctionality; null means the player waits
	/// while an Invoke delay runs. OnTriggerEnter compares it with a new PlayerMovement delegate,
	/// and delegate equality checks target and method, to tell whether a jump is in progress.
	/// </summary>
	Player_Zen.ThisUpdate thisUpdate;
	
	/// <summary>
	/// Swipe press and current pointer positions; takeInput lets one press yield only one swipe
	/// move.
	/// </summary>
	Vector3 TouchStartPos,TouchCurrPos;
	bool takeInput;
	
	/// <summary>
	/// Endpoints of whichever movement mode is active; timer runs from 0 towards 1 across that
	/// movement and each mode resets it before starting.
	/// </summary>
	Vector3 StartPos,EndPos;
	float timer;
	
	/// <summary>
	/// yPos is the column (0 to 4 as the teleport and rocket pickers choose it) and xPos the row,
	/// which only grows; together they form the "x,y" key for every grid dictionary lookup.
	/// </summary>
	int yPos;
	int xPos;
	
	//position of the player on top of cube
	public float yPlayerDifference;
	
	/// <summary>
	/// CubeFunctionality lowers this with each timed row removal. Each landing removes rows until
	/// it is below 2 and then adds one, and teleport and rocket jumps add their row gain up front
	/// and subtract one on arrival. Example: at 2, a normal landing removes one row and returns it
	/// to 2.
	/// </summary>
	int upperCubeCount;
	/// <summary>
	/// Seconds since the last row removal or landing; reaching 1.5 removes a row.
	/// </summary>
	float cubeTimer;
	
	GameManager_Zen _gameManager;
	
	//score calculation
	int score;
	int coin;
	
	//player size gets zero on zap which needs to be regained so this is being used 
	Vector3 originalScale;
	
	public float movingSpeed;
	public float animSpeed;
	public Animation _animation;
	string idealAnimationName;
	
	//no input while player is blobster captured
	//this store the collided enemy game object so that on player break it can 
	//be destroyed
	GameObject capturingEnemy;
	/// <summary>
	/// Presses counted while captured; the sixth press frees the player.
	/// </summary>
	int tapCount;
	/// <summary>
	/// Initialize sets this to 1, so a single damaging hit brings it to zero in DecreaseLife.
	/// </summary>
	int life;
	
	
	public Material CharacterMaterial;
	public Texture zombieTexture;
	public Texture normalTexture;
	public GameObject haloObject;
	/// <summary>
	/// While true, landings neither press the cube nor add to the score; a BOB hit sets it and
	/// MakeDefaultColorPlayer clears it.
	/// </summary>
	bool isZombieEffect;
	
	//dead particle effect
	public GameObject DeadPartice;
	
	//sounds
	public AudioClip JumpSound;
	public AudioClip EnemyTouchSound;
	public AudioClip DeadSound;
	public AudioClip PlayerOutSound;
	
	//power sounds
	public AudioClip freezeSound;
	public AudioClip zeekSound;
	public AudioClip coinCollectionSound;
	public AudioClip shieldSound;
	public AudioClip seedSound;
	public AudioClip frostBlastSound;
	public AudioClip rocketLaunchSound;
	public AudioClip teleportSound;
	public AudioClip watchSound;
	
	//ice block object
	public GameObject IceCubePrefab;
	/// <summary>
	/// Ice block parented to the player on an ICECUBE capture; destroyed when the player breaks
	/// free.
	/// </summary>
	GameObject iceCube;
	
	//power ups
	public GameObject shieldObject;
	/// <summary>
	/// While true, most enemy contacts destroy the enemy instead of hurting or capturing the
	/// player.
	/// </summary>
	public bool isShieldPower;
	
	//check to stop the input
	bool isCharacterFroze;
	
	public GameObject FreezeBlastParticlePrefab;
	public GameObject TeleportParticlePrefab;
	
	public GameObject rocketObject;
	/// <summary>
	/// Set on the first accepted jump so the how-to-play UI is hidden only once.
	/// </summary>
	bool isHowToPlay;
	
	/// <summary>
	/// Falls back to the legacy animation component when none was assigned in the inspector.
	/// </summary>
	void Start()
	{
		if (!_animation) {
			_animation = animation;
		}
	}
	
	/// <summary>
	/// Must be called before Initialize, which writes to this manager's UI.
	/// </summary>
	public void AssignGameManager (GameManager_Zen _game)
	{
		_gameManager=_game;
	}
	
	#region Initial
	/// <summary>
	/// Places the player on the cube at row 0, column 2 and starts initialMovement, which lerps
	/// from the current position to above that cube. When the lerp ends, timer is already past 1,
	/// so PlayerMovement runs its landing branch at once: the starting cube is pressed and the
	/// score becomes 1. Also resets score, coins and life, starts the idle animation loop and
	/// restores normal enemy speed.
	/// </summary>
	public void Initialize ()
	{
		MakeDefaultColorPlayer ();
		StartPos=transform.position;
		xPos=0;
		yPos=2;
		
		originalScale=transform.localScale;
		
		upperCubeCount=2;
	
		//initial player setting under the cube
		transform.parent=GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
		EndPos=GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position+new Vector3(0,yPlayerDifference,0);
		thisUpdate=initialMovement;
		
		//game parameters
		score=0;
		coin=0;
		
		life=1;
		
		_gameManager._gameUI.UpdateScoreText (score);
		_gameManager._gameUI.UpdateCoinText (coin);
		
		idealAnimationName="EyeBlink";
		
		// The object named RodTod(Clone) alternates its idle clips every 0.8 s instead of 1.2 s.
		if(transform.name!=("RodTod(Clone)"))
			InvokeRepeating("PlayIdealAnimation",1.2f,1.2f);
		else
			InvokeRepeating("PlayIdealAnimation",0.8f,0.8f);
		
		PowerUpManager.enemyPowerSpeed=1f;
		
		// Watch slow-down length in seconds: WatchPower 0 gives 5 and WatchPower 2 gives 15.
		normalSpeedTime=(PlayerPrefs.GetInt("WatchPower",0)+1)*5;
	}
	#endregion
	
	#region Main
	
	/// <summary>
	/// Returns the key of the player's current cell in the same "x,y" form the grid dictionaries
	/// use.
	/// </summary>
	public string getPlayerIndex ()
	{
		return xPos.ToString ()+","+yPos.ToString ();
	}
	
	/// <summary>
	/// Checks run in order. Coins count even while captured, and a capture then blocks everything
	/// else. Next, teleport, rocket flight or pending rocket hops destroy whatever is touched
	/// through DetectForBehaviour, including power-up pickups, which are then not activated. After
	/// that each tag is checked in turn: a shield turns enemy contact into destroying the enemy,
	/// and otherwise most enemies cost a life.
	/// </summary>
	void OnTriggerEnter (Collider col)
	{
		//check if we are in a level which is not finished
		if (!GameManager_Zen.isGamePlaying) {
			return;
		}
		
		//COin
		if (col.transform.tag == "COIN") {
			// Each coin is saved at once under "Coins", as in the story mode.
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",10000) + 1);
			// Coin_Zen handles the coin object itself; the run's coin count here only feeds the UI
			// text.
			col.GetComponent<Coin_Zen>().InCollisionWithPlayer ();
			coin++;
			_gameManager._gameUI.UpdateCoinText (coin);
			
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (coinCollectionSound);
			}
		}
		
		//froze positoin player cant die
		if (isCharacterFroze) {
			return;
			}
		
		
		
		//detect hit by teleport power up while teleport is active
		if (isTeleportPower) {
			DetectForBehaviour (col.gameObject);
			return;
		}
		
		
		//detect hit by rocket power up while rocket is active
		if (isRocketPowerUp) {
			DetectForBehaviour (col.gameObject);
			return;
		}
		
		//detect hit by rocket power up power is taken
		if (rocketUpgrade > 0) {
			DetectForBehaviour (col.gameObject);
			return;
		}
		
		
		
		//col with blobster
		if (col.transform.tag == "BLOBSTER" && thisUpdate!=new Player_Zen.ThisUpdate(PlayerMovement)) {
			
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			//sol for the spawning blobster colliding with player who is jumping
			if (col.GetComponent<Blobster_Zen>().timer < 0.7f) {
				return;
			}
			
			// Capture: the player stops taking input, is forced to unit scale and must press six
			// times in BlobsterCaptureUpdate. The blobster is remembered so AssignPlayerUpdate can
			// destroy it on release. Contact during a jump does nothing unless a shield is active.
			StopPlayerForTimeSpan (5, col.gameObject);
			thisUpdate = BlobsterCaptureUpdate;
			transform.localScale = new Vector3 (1,1,1);
			col.GetComponent<Blobster_Zen>().CollideWithPlayer ();
			}
		else if (col.transform.tag == "BLOBSTER" && thisUpdate==new Player_Zen.ThisUpdate(PlayerMovement) && isShieldPower) {
			DetectForBehaviour (col.gameObject);
			return;
		}
		
		//col with fruza
		if (col.transform.tag == "FRUZA") {
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		//col with selubus
		if (col.transform.tag == "SELUBUS") {
			
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);	
				return;
			}
			
			DecreaseLife (false);	
			}
		
		//col with slicer
		if (col.transform.tag == "SLICER") {
			
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		//col with bob
		if (col.transform.tag == "BOB") {
			
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			// The zombie effect lasts 10 s: the texture and halo mark it, and landings stop
			// scoring until StopZombieEffect runs.
			isZombieEffect = true;
			CharacterMaterial.mainTexture = zombieTexture;
			haloObject.SetActive (true);
			Invoke ("StopZombieEffect", 10);
			}
		
		//col with fire ball
		if (col.transform.tag == "FIREBALL") {
			
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		//collider with zeek
		if (col.transform.tag == "ZEEK") {
			
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		//collider with froster
		if (col.transform.tag == "FROSTER") {
			
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		if (col.transform.tag == "ICECUBE" && thisUpdate!=new Player_Zen.ThisUpdate(PlayerMovement)) {
			
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			// Ice capture mirrors the blobster one but adds a half-size, slightly raised ice block
			// facing the player's way; it is also released after six presses.
			iceCube = Instantiate (IceCubePrefab)as GameObject;
			iceCube.transform.parent = transform;
			iceCube.transform.localPosition = new Vector3 (0,0.3f,0);
			iceCube.transform.forward = transform.forward;
			iceCube.transform.localScale = new Vector3 (0.5f,0.5f,0.5f);
			
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
			
			StopPlayerForTimeSpan (5, col.gameObject);
			thisUpdate = BlobsterCaptureUpdate;
			transform.localScale = new Vector3 (1,1,1);
			}
		else if (col.transform.tag == "ICECUBE" && thisUpdate==new Player_Zen.ThisUpdate(PlayerMovement) && isShieldPower) {
			DetectForBehaviour (col.gameObject);
			return;
		}
		
		//bomb
		if (col.transform.tag == "BOMB") {
			
			//shield power
			if (isShieldPower) {
				// A shielded bomb contact destroys the bomb with its particles directly.
				col.GetComponent<Bomb_Zen>().IntitateParticles ();
				col.GetComponent<Bomb_Zen>().DestoryThis ();
				return;
			}
			
			DecreaseLife (false);
			}
		else if (col.transform.tag == "BOMBPARTICLE") {
			
			//shield power
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		//buster
		if (col.transform.tag == "BUSTER") {
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			DecreaseLife (false);
			}
		
		//ergan
		if (col.transform.tag == "ERGAN") {
			
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		//spike
		if (col.transform.tag == "SPIKE") {
			
			if (isShieldPower) {
				DetectForBehaviour (col.gameObject);
				return;
			}
			
			DecreaseLife (false);
			}
		
		// Pickups activate their power and then remove the pickup object.
		if (col.transform.tag == "ROCKET") {
			ActivateRocketPower ();
			col.GetComponent<PowerCommon>().DestroyThis ();
		}
		
		if (col.transform.tag == "SHIELD") {
			ActiavateShield ();
			col.GetComponent<PowerCommon>().DestroyThis ();
		}
		
		if (col.transform.tag == "WATCH") {
			ActivateWatch ();
			col.GetComponent<PowerCommon>().DestroyThis ();
		}
		
		if (col.transform.tag == "FREEZEBLAST") {
			ActivateFreezeBlastPowerUp ();
			col.GetComponent<PowerCommon>().DestroyThis ();
		}
		
		//if collided with ice block around the enemy
		if (col.transform.tag == "ICECUBEENEMY") {
			// The tagged collider is the ice block, so its parent object is what gets destroyed,
			// with or without a shield.
			DetectForBehaviour (col.transform.parent.gameObject);
		}
		
		//teleport and rocket
		if (col.transform.tag == "TELEPORT") {
			// Teleport and rocket only set a flag here; PlayerMovement starts the power at the
			// next landing.
			ActivateTeleportPower ();
			col.GetComponent<PowerCommon>().DestroyThis ();
		}
		
		if (col.transform.tag == "ROCKET") {
			ActivateRocketPower ();
			col.GetComponent<PowerCommon>().DestroyThis ();
		}
		
	}
	
	#region ShieldPowerUp
	/// <summary>
	/// Shield duration in seconds is (ShieldPower + 1) × 3, and level 0 gives 3; ShieldPower 2
	/// gives 9 s. The shield sound loops on the shared AudioSource until DeactivateShield stops it.
	/// CancelInvoke makes a second pickup restart the full duration instead of ending at the
	/// earlier deadline.
	/// </summary>
	public void ActiavateShield ()
	{
		isShieldPower = true;
		shieldObject.SetActive (true);
		
		float time = 0;
		if (PlayerPrefs.GetInt ("ShieldPower", 0) == 0) {
			time = 3;
		} else {
			time = (PlayerPrefs.GetInt ("ShieldPower", 0) + 1) * 3;
		}
		
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			audio.clip = shieldSound;
			audio.loop = true;
			audio.Play ();
		}
		
		CancelInvoke ("DeactivateShield");
		Invoke ("DeactivateShield", time);
	}
	
	void DeactivateShield ()
	{
		shieldObject.SetActive (false);
		isShieldPower = false;
		audio.Stop ();
	}
	#endregion
	#region WatchPowerUp
	/// <summary>
	/// Slows enemies to 35% through the shared PowerUpManager.enemyPowerSpeed for normalSpeedTime
	/// seconds; CancelInvoke makes a new pickup restart the countdown.
	/// </summary>
	void ActivateWatch ()
	{
		PowerUpManager.enemyPowerSpeed = 0.35f;
		CancelInvoke ("BackToNormalSpeed");
		Invoke ("BackToNormalSpeed", normalSpeedTime);
		
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			audio.PlayOneShot (watchSound);
		}
	}
	
	/// <summary>
	/// Initialize reassigns this with the same formula.
	/// </summary>
	float normalSpeedTime = (PlayerPrefs.GetInt ("WatchPower", 0) + 1) * 5;
	
	void BackToNormalSpeed ()
	{
		PowerUpManager.enemyPowerSpeed = 1f;
	}
	#endregion
	
	#region FreezePowerUp
	void ActivateFreezeBlastPowerUp ()
	{
		FreezeEnemies ();
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			audio.PlayOneShot (frostBlastSound);
		}
	}
	
	/// <summary>
	/// Freezes enemies on the player's own cube and along the facing diagonal. A y rotation of 135,
	/// set by a right move, walks the "Left" path, and 225, set by a left move, walks the "Up"
	/// path; any other facing freezes the own cube only. Reach is FrostBlastPower + 1 cubes.
	/// </summary>
	void FreezeEnemies ()
	{
		if (Mathf.RoundToInt (transform.eulerAngles.y) == 135) {
			SubLevelFreezeBlast (xPos, yPos, PlayerPrefs.GetInt ("FrostBlastPower", 0) + 1, "Left");
		} else if (Mathf.RoundToInt (transform.eulerAngles.y) == 225) {
			SubLevelFreezeBlast (xPos, yPos, PlayerPrefs.GetInt ("FrostBlastPower", 0) + 1, "Up");
		}
		GotTheEnemy (xPos, yPos);
	}
	
	/// <summary>
	/// Moves one row forward per step with the same column rule as InputGiven, stopping when _count
	/// runs out or the next cell is missing. Example facing 135 from (2,2) with _count 2: even row
	/// 2 goes to (3,3), then odd row 3 goes to (4,3).
	/// </summary>
	void SubLevelFreezeBlast (int x, int y, int _count, string dir)
	{
		switch (dir) {
		case "Left":
			if (_count <= 0)
				return;
			_count--;
			if (x % 2 == 0) {
				if (isValidIndex (x + 1, y + 1)) {
					GotTheEnemy (x + 1, y + 1);
					SubLevelFreezeBlast (x + 1, y + 1, _count, dir);
				}
			} else {
				if (isValidIndex (x + 1, y)) {
					GotTheEnemy (x + 1, y);
					SubLevelFreezeBlast (x + 1, y, _count, dir);
				}
			}
			break;
			
		case "Up":
			if (_count <=0)
				return;
			_count--;
			if (x % 2 == 0)
			{
				if (isValidIndex (x+1, y)) 
				{
					GotTheEnemy (x + 1, y);
					SubLevelFreezeBlast (x+1, y, _count, dir);
				}
			}
			else 
			{
				if (isValidIndex (x+1, y - 1))
				{
					GotTheEnemy(x+1, y-1);
					SubLevelFreezeBlast(x+1, y-1, _count, dir);
				}
			}
			break;
        }
	}
	
	/// <summary>
	/// Shows the blast particle above the cube and removes it after 2 s. Unless the cell's
	/// EnemyVaules entry is 50, every child of the cube child is passed on; the player, parented
	/// there too, matches no enemy type and is ignored.
	/// </summary>
	void GotTheEnemy(int x, int y)
    {
		if (isValidIndex(x, y))
		{
			GameObject freezParticle = Instantiate(FreezeBlastParticlePrefab) as GameObject;
			freezParticle.transform.position = GridManager_Zen.GridObjects[x.ToString() + "," + y.ToString()].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0, 0.9f, 0);
			Destroy(freezParticle, 2);
			if (GridManager_Zen.EnemyVaules[x.ToString() + "," + y.ToString()] != 50) 
			{
				Transform cubeChilds = GridManager_Zen.GridObjects[x.ToString() + "," + y.ToString()].GetComponent<Cube_Zen>().getCubeChild();
				for (int i = 0; i < cubeChilds.childCount; i++) 
				{
					DetectForBehaviourFreezeBlast(cubeChilds.GetChild(i).gameObject);
				}
			}
		}
	}

    /// <summary>
    /// Only the first matching enemy component is frozen, and each freeze plays the freeze sound,
    /// so several frozen enemies play it several times.
    /// </summary>
    void DetectForBehaviourFreezeBlast (GameObject col)
	{
		//freeze blast power up
		if (col.GetComponent<Blobster_Zen>() != null) {
			col.GetComponent<Blobster_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Bomb_Zen>() != null) {
			col.GetComponent<Bomb_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Ergan_Zen>() != null) {
			col.GetComponent<Ergan_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Froster_Zen>() != null) {
			col.GetComponent<Froster_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Fruza_Zen>() != null) {
			col.GetComponent<Fruza_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Selubus_Zen>() != null) {
			col.GetComponent<Selubus_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Slicer_Zen>() != null) {
			col.GetComponent<Slicer_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Zeek_Zen>() != null) {
			col.GetComponent<Zeek_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		} else if (col.GetComponent<Bob_Zen>() != null) {
			col.GetComponent<Bob_Zen>().FreezeBlastCall ();
			if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
				audio.PlayOneShot (freezeSound);
			}
		}
	}
	#endregion
	
	#region TelePort_Power
	/// <summary>
	/// Set on pickup and kept true through the whole teleport, which pauses CubeFunctionality in
	/// Update and makes contacts destroy enemies.
	/// </summary>
	bool isTeleportPower;
	void ActivateTeleportPower ()
	{
		isTeleportPower = true;
	}
	
	/// <summary>
	/// Picks a random existing cell 1 to 4 rows ahead in any column. It updates xPos, yPos, the
	/// parent and upperCubeCount at once, and forces that cube's value to 1 so the later landing
	/// check finds no hazard. The visible part runs in TeleportMovement after 0.5 s: sink 1.5 units
	/// while shrinking at the old cube, pause, then rise at the new one.
	/// </summary>
	void TelePortPower ()
	{
		isTeleportPower = true;
		
		StartPos = EndPos;
		EndPos = EndPos - new Vector3 (0, 1.5f, 0);
		
		startScale = transform.localScale;
		endScale = Vector3.zero;
		
		// Null pauses per-frame movement until AssignTeleportMovement fires.
		thisUpdate = null;
		teleportMovementCount = 0;
		timer = 0;
		
		int _xIndex;
		int _yIndex;
		
		// Retries until the random row and column name a key in GridValues; the key's value is not
		// checked.
		do {
			rowIncrement = Random.Range (1, 5);
			_xIndex = xPos + rowIncrement;
			_yIndex = Random.Range (0, 5);
		} while (!isValidIndex (_xIndex, _yIndex));
		upperCubeCount += rowIncrement;
		
		anotherCubePos = GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().getCubeChild ().position + new Vector3 (0, yPlayerDifference, 0);
		transform.parent = GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().getCubeChild ();
		
		//disable automatic deactivate
		if (GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().value != 1) {
			GridManager_Zen.GridValues [_xIndex.ToString () + "," + _yIndex.ToString ()] = 1;
			GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().AssignMaterials (1);
		}
		
		//First Cube Movement
		//Particle Instantiate
		GameObject oldCubeParticle = Instantiate (TeleportParticlePrefab)as GameObject;
		// Must run before xPos and yPos are reassigned below, since it marks the old cube.
		oldCubeParticle.transform.position = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent<Cube_Zen>().getCubeChild ().position + new Vector3 (0, yPlayerDifference, 0) + new Vector3 (0, 0.15f, 0);
		Destroy (oldCubeParticle, 2.1f);
		
		//move to next cube directly
		xPos = _xIndex;
		yPos = _yIndex;
		
		//Second Cube Movement
		//Particle Instantiate
		GameObject newCubeParticle = Instantiate (TeleportParticlePrefab)as GameObject;
		newCubeParticle.transform.position = anotherCubePos + new Vector3 (0, 0.15f, 0);
		Destroy (newCubeParticle, 2.1f);
		
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			audio.PlayOneShot (teleportSound);
		}
		
		Invoke ("AssignTeleportMovement", 0.5f);
	}
	
	void AssignTeleportMovement ()
	{
		thisUpdate = TeleportMovement;
	}

	/// <summary>
	/// timer gains 0.03 per frame, so each phase takes 34 frames. The end of the first phase (count
	/// 0) sets up the rise from 1.5 below the new cube, with scale going from zero back to the
	/// start scale, and waits 0.5 s. The end of the second phase snaps onto the cube, clears the
	/// flag and hands back to PlayerMovement, whose landing branch runs at once because timer is
	/// past 1; the decrement offsets that landing's increment.
	/// </summary>
	void TeleportMovement ()
	{
		if (timer < 1) {
			timer += 0.03f;
			transform.position = Vector3.Lerp (StartPos, EndPos, timer);
			transform.localScale = Vector3.Lerp (startScale, endScale, timer);
		}else {
			if (teleportMovementCount == 0) {
				StartPos = anotherCubePos - new Vector3 (0, 1.5f, 0);
				EndPos = anotherCubePos;
				
				endScale = startScale;
				startScale = Vector3.zero;
				
				thisUpdate = null;
				timer = 0;
				Invoke ("AssignTeleportMovement", 0.5f);
			} else {
				upperCubeCount--;
				isTeleportPower = false;
				transform.position = GridManager_Zen.GridObjects [xPos.ToString () + "," + yPos.ToString ()].GetComponent<Cube_Zen>().getCubeChild ().position + new Vector3 (0, yPlayerDifference, 0);
				thisUpdate = PlayerMovement;
				}
		teleportMovementCount++;
			}
		}
	#endregion
	#region Rocket_Power
	/// <summary>
	/// Set by a pickup and again for each extra hop; while it is true, landing hazards are skipped
	/// and contacts destroy enemies.
	/// </summary>
	bool isRocketPowerUp;
	
	void ActivateRocketPower ()
	{
		isRocketPowerUp = true;
	}
	
	/// <summary>
	/// The number of hops is RocketPower + 1, and FindCubeToJump_Rocket spends one each time.
	/// Example: RocketPower 1 gives 2 hops, and PlayerMovement's landing starts the second through
	/// MoreRocket without the 0.5 s wait.
	/// </summary>
	void RocketPowerUp ()
	{
		isRocketPowerUp = true;
		thisUpdate = null;
		rocketUpgrade = PlayerPrefs.GetInt ("RocketPower", 0) + 1;
		
		FindCubeToJump_Rocket ();
		Invoke ("CallRocketPower", 0.5f);
	}
	
	void MoreRocket ()
	{
		FindCubeToJump_Rocket ();
		CallRocketPower ();
	}
	
	/// <summary>
	/// Each hop goes exactly 2 rows ahead to a random existing column. It moves the indices, parent
	/// and upperCubeCount at once and forces the target value to 1, as the teleport does.
	/// </summary>
	void FindCubeToJump_Rocket ()
	{
		int _xIndex;
		int _yIndex;
		
		do {
			rowIncrement =2;
			_xIndex = xPos + rowIncrement;
			_yIndex = Random.Range (0, 5);
		} while (!isValidIndex (_xIndex, _yIndex));
		upperCubeCount += rowIncrement;
		
		anotherCubePos = GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().getCubeChild ().position + new Vector3 (0, yPlayerDifference, 0);
		transform.parent = GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().getCubeChild ();
		
		//disable automatic deactivate
		if (GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().value != 1) {
			GridManager_Zen.GridValues [_xIndex.ToString () + "," + _yIndex.ToString ()] = 1;
			GridManager_Zen.GridObjects [_xIndex.ToString () + "," + _yIndex.ToString ()].GetComponent<Cube_Zen>().AssignMaterials (1);
		}
		
		xPos = _xIndex;
		yPos = _yIndex;
		
		StartPos = EndPos;
		EndPos =anotherCubePos;
		
		// Rotation is saved because the flight spins the player; it is restored on arrival.
		angles = transform.eulerAngles;
		
		rocketObject.SetActive (true);
		
		timer = 0f;
		rocketUpgrade--;
		
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			audio.PlayOneShot (rocketLaunchSound);
		}
	}
	
	void CallRocketPower ()
	{
		thisUpdate = RocketPowerMovement;
	}

	public float parabolaHeight = 1;
	/// <summary>
	/// Flies on an arc 6 units high, gaining 0.02 × movingSpeed per frame (50 frames at speed 1)
	/// and spinning 20° per frame. On arrival it restores rotation, hides the rocket, snaps onto
	/// the cube and returns to PlayerMovement, whose immediate landing either starts the next hop
	/// or resumes input.
	/// </summary>
	void RocketPowerMovement ()
	{
		if (timer < 1) {
			timer += 0.02f * movingSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 6f, timer);
			transform.eulerAngles += new Vector3 (0, 20, 0);

		} else {
			transform.eulerAngles = angles;
			rocketObject.SetActive (false);
			isRocketPowerUp = false;
			transform.position =GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position+new Vector3(0,yPlayerDifference,0);
			upperCubeCount--;
			thisUpdate = PlayerMovement;
			}
		}
	#endregion
	
	/// <summary>
	/// True when the key exists in GridValues, whatever its value, so a 0-valued cell counts as
	/// valid here.
	/// </summary>
	bool isValidIndex (int _xPos, int _yPos)
	{
		int cubeValue = 0;
		if (GridManager_Zen.GridValues.TryGetValue (_xPos.ToString () + "," + _yPos.ToString (), out cubeValue)) {
			return true;
			}
		return false;
		}
	
	void StopZombieEffect ()
	{
		MakeDefaultColorPlayer ();
		haloObject.SetActive (false);
		}
	
	/// <summary>
	/// Also clears the zombie flag, which ends the suppression of scoring.
	/// </summary>
	void MakeDefaultColorPlayer ()
	{
		isZombieEffect = false;
		CharacterMaterial.color = Color.white;
		CharacterMaterial.mainTexture = normalTexture;
	
	}
	
	/// <summary>
	/// With life starting at 1, the first call ends the run. The collider is disabled so no more
	/// triggers arrive, enemies are stopped and movement halts; the dead particle appears at 0.5 s
	/// and GameOver runs at 1 s.
	/// </summary>
	void DecreaseLife (bool isZap)
	{
		life--;
		if (life <= 0) {
			life = 0;
			
            CancelInvoke("PlayIdealAnimation");
			PlayAnimation ("Death", 1);
			
			collider.enabled = false;
			_StopEnemy (false);
			thisUpdate = null;
			Invoke ("InstiateDeadParticle", 0.5f);
			Invoke ("GameOver", 1);
			if (PlayerPrefs.GetInt ("Sound", 1) == 1 && DeadSound) {
				audio.PlayOneShot (DeadSound);
			}
			}
		}
	
	//if player captured by blobster tap count can make it free
	void BlobsterCaptureUpdate ()
	{
		// Counts presses, not swipes; on the sixth, tapCount > 5 releases the player.
		if (Input.GetMouseButtonDown (0)) {
			tapCount++;
			if (tapCount > 5) {
				AssignPlayerUpdate ();
			}
			}
		}
	
	/// <summary>
	/// Only resets the press counter, sets the frozen flag and stores the enemy; release comes from
	/// presses, not from a timer.
	/// </summary>
	void StopPlayerForTimeSpan (int time, GameObject _enemyObject)
	{
		tapCount = 0;
		isCharacterFroze = true;
		capturingEnemy = _enemyObject;
	}
	
	/// <summary>
	/// Restores scale and hands control to PlayerMovement with timer still past 1, so its landing
	/// branch reruns on the current cube, pressing it and scoring again. The upperCubeCount
	/// decrement here offsets that branch's increment. The captor is destroyed and any ice block
	/// removed. Nothing happens once the game has ended.
	/// </summary>
	void AssignPlayerUpdate ()
	{
		if (!GameManager_Zen.isGamePlaying) {
			return;
		}
		
		transform.localScale = originalScale;
		upperCubeCount--;
		thisUpdate = PlayerMovement;
		
		isCharacterFroze = false;
		
		DetectForBehaviour (capturingEnemy);
		
		if (iceCube) {
			Destroy (iceCube);
			}
		
		}
	
	/// <summary>
	/// The first listed enemy type found gets its particles and its own destroy call; any other
	/// object is destroyed outright unless tagged CUBE. The early return catches null as well as
	/// objects Unity has already destroyed.
	/// </summary>
	void DetectForBehaviour (GameObject col) {
		
		if (!col) {
			return;
		}
		//blobster
		if (col.GetComponent<Blobster_Zen>() != null) {
			col.GetComponent<Blobster_Zen>().IntitateParticles ();
			col.GetComponent<Blobster_Zen>().DestoryThis ();
		}
		//bomb
		else if (col.GetComponent<Bomb_Zen>() != null) {
			col.GetComponent<Bomb_Zen>().IntitateParticles ();
			col.GetComponent<Bomb_Zen>().DestoryThis ();
		}
		//ergon
		else if (col.GetComponent<Ergan_Zen>() != null) {
			col.GetComponent<Ergan_Zen>().IntitateParticles ();
			col.GetComponent<Ergan_Zen>().DestoryThis ();
		}
		//froster
		else if (col.GetComponent<Froster_Zen>() != null) {
			col.GetComponent<Froster_Zen>().IntitateParticles ();
			col.GetComponent<Froster_Zen>().DestoryThis ();
		}
		//fruza
		else if (col.GetComponent<Fruza_Zen>() != null) {
			col.GetComponent<Fruza_Zen>().IntitateParticles ();
			col.GetComponent<Fruza_Zen>().DestoryThis ();
		}
		//selubus
		else if (col.GetComponent<Selubus_Zen>() != null) {
			col.GetComponent<Selubus_Zen>().IntitateParticles ();
			col.GetComponent<Selubus_Zen>().DestoryThis ();
		} 
		//slicer
		else if (col.GetComponent<Slicer_Zen>() != null) {
			col.GetComponent<Slicer_Zen>().IntitateParticles ();
			col.GetComponent<Slicer_Zen>().DestoryThis ();
		} 
		//zeek
		else if (col.GetComponent<Zeek_Zen>() != null) {
			col.GetComponent<Zeek_Zen>().IntitateParticles ();
			col.GetComponent<Zeek_Zen>().DestoryThis ();
		} 
		//bob
		else if (col.GetComponent<Bob_Zen>() != null) {
			col.GetComponent<Bob_Zen>().IntitateParticles ();
			col.GetComponent<Bob_Zen>().DestoryThis ();
		} 
		//spike
		else if (col.GetComponent<Spike_Zen>() != null) {
			col.GetComponent<Spike_Zen>().IntitateParticles ();
			col.GetComponent<Spike_Zen>().DestoryThis ();
		} 
		else if (col.tag != "CUBE") {
			Destroy (col);
		}
	}
	
	/// <summary>
	/// Hides the player with zero scale, since the player object itself stays.
	/// </summary>
	public void InstiateDeadParticle ()
	{
		GameObject deadPar = Instantiate (DeadPartice)as GameObject;
		deadPar.transform.position = transform.position;
		Destroy (deadPar, 3);
		
		transform.localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Writes the score to Score_Zen and raises BestScore_Zen when none is stored yet or the score
	/// beats it; a best of 12 and a score of 15 store 15. It then stops enemies and the idle loop
	/// and notifies the game manager.
	/// </summary>
	public void GameOver ()
	{
		GameManager_Zen.isGamePlaying = false;
		thisUpdate = null;
		PlayerPrefs.SetInt ("Score_Zen", score);
		if (PlayerPrefs.HasKey ("BestScore_Zen")) {
			if (PlayerPrefs.GetInt ("BestScore_Zen") < score) {
				PlayerPrefs.SetInt ("BestScore_Zen", score);
				}
		} else {
			PlayerPrefs.SetInt ("BestScore_Zen", score);
			}
		
		_StopEnemy (false);
		CancelInvoke ("PlayIdealAnimation");
		_gameManager.GameOver ();
		}
	#endregion
	#region Animation
	/// <summary>
	/// Returns early when the legacy animation component lacks the clip. Speed is the given speed ×
	/// movingSpeed × animSpeed, so 2 × 1 × 1.5 gives 3. The current clip is stopped first so the
	/// new one starts at once.
	/// </summary>
	void PlayAnimation (string animationName, float animationSpeed)
	{
		if (animation && !animation [animationName]) {
			return;
			}
		_animation [animationName].speed = animationSpeed * movingSpeed * animSpeed;
		if (_animation.isPlaying) {
			_animation.Stop ();
			}
		_animation.Play (animationName);
		}
	
	/// <summary>
	/// Alternates EyeBlink and Ideal on each InvokeRepeating tick but only starts one when no clip
	/// is playing, so jump and death clips are not cut off; skipped while captured.
	/// </summary>
	void PlayIdealAnimation ()
	{
		if (isCharacterFroze) {
			return;
			}
		if (idealAnimationName == "EyeBlink") {
			idealAnimationName = "Ideal";
			} else {
			idealAnimationName = "EyeBlink";
		}
		
		_animation [idealAnimationName].speed = 1;
		if (!_animation.isPlaying) {
			_animation.Play (idealAnimationName);
			}
		}

	#endregion
	#region Player Move
	/// <summary>
	/// Does nothing after the game ends. Rows are removed on a timer before the current mode runs,
	/// except during a teleport.
	/// </summary>
	void Update ()
	{
		if (!GameManager_Zen.isGamePlaying) {
			return;
			}
		
		if (!isTeleportPower) {
			CubeFunctionality ();
		}
		
		if (thisUpdate != null) {
			thisUpdate ();
		}
	}
	
	/// <summary>
	/// Example: standing still for 3 s removes two rows and lowers upperCubeCount by two; each
	/// landing resets cubeTimer.
	/// </summary>
	void CubeFunctionality ()
	{
		cubeTimer += Time.deltaTime;
		if (cubeTimer >= 1.5f) {
			cubeTimer = 0;
			upperCubeCount--;
			GridManager_Zen.DestroyRow ();
			}
		}
	
	/// <summary>
	/// Jump phase: timer gains 0.06 × movingSpeed per frame, about 17 frames at speed 1, along an
	/// arc 1.5 high. The else branch is the landing, and it runs once per jump because it always
	/// replaces thisUpdate.
	/// </summary>
	void PlayerMovement ()
	{
		if (timer < 1) {
			timer += 0.06f * movingSpeed;
			transform.position = SampleParabola (StartPos, EndPos, 1.5f, timer);
		}else {
			transform.position = EndPos;
			cubeTimer = 0;
			// Example: a count of 3 after a rocket arrival removes two rows, leaving 1, and then
			// becomes 2.
			while (upperCubeCount >= 2) {
				upperCubeCount--;
				GridManager_Zen.DestroyRow ();
			}
			upperCubeCount++;
			// The camera target sits 6 above and 15 behind the landing point at a fixed x.
			CameraManager_Zen.setTargetPosition (new Vector3 (-0.58f, transform.position.y+6, transform.position.z-15));
			
			if (!isOutOfGrid ()) {
				if (!isZombieEffect) {
					PressCube ();
					score++;
					_gameManager._gameUI.UpdateScoreText (score);
				}
				// Snaps onto the cube again; transform.parent is the cube child, and the object
				// above it holds the Cube_Zen.
				transform.position=transform.parent.parent.GetComponent<Cube_Zen>().getCubeChild().position+new Vector3(0,yPlayerDifference,0);
				
				// Input is armed first; the power-up calls below may replace it with null or a
				// movement mode.
				thisUpdate = GetInput_Mouse;
				{
					if (isTeleportPower) {
						TelePortPower ();
					}
				}
				
				if (isRocketPowerUp) {
					RocketPowerUp ();
				}
				
				if (!isRocketPowerUp && rocketUpgrade > 0) {
					isRocketPowerUp=true;
					MoreRocket ();
				}
				
				// Hazards by cube value, skipped while a shield, rocket or teleport is active.
				// Value 2 sinks the player with the cube after 1 s unless an input cancels it, 3
				// costs a life and 4 sinks at once. Value 0 and missing keys were already handled
				// as off the grid.
				if (!isShieldPower && !isRocketPowerUp && !isTeleportPower) {
					switch (getCubeValue ()) {
					case 2: 
						Invoke ("SendPlayerDownWithCube", 1);
						break;
					case 3: 
						DecreaseLife (false);
						break;
					case 4: 
						SendPlayerDownWithCube ();
						break;
						}
					}
			} else {
				// Off the grid: the player drops 0.2 units per frame in GameOverUpdate until
				// GameOver fires 1 s later and Update stops running modes.
				thisUpdate = GameOverUpdate;
				PlayerOutGameOver ();
			}
		}
		
	}
	
	/// <summary>
	/// Clears the mode before asking the cube to sink; the player stays parented under the cube
	/// child, so any movement of that cube carries the player along.
	/// </summary>
	void SendPlayerDownWithCube ()
	{
		thisUpdate = null;
		transform.parent.parent.GetComponent<Cube_Zen>().sendDownCube ();
		PlayerOutGameOver ();
	}
	
	void PlayerOutGameOver ()
	{
		Invoke ("GameOver", 1);
		_StopEnemy (false);
			
		if (PlayerPrefs.GetInt ("Sound", 1) == 1 && PlayerOutSound) {
			audio.PlayOneShot (PlayerOutSound);
			}
		}
	
	/// <summary>
	/// Intro drop: a straight lerp at 0.03 per frame, about 34 frames. It then plays the Drop clip
	/// and switches to PlayerMovement, which lands at once.
	/// </summary>
	void initialMovement ()
	{
		if (timer < 1) {
			timer += 0.03f;
			transform.position = Vector3.Lerp (StartPos, EndPos, timer);
		} else {
			PlayAnimation ("Drop", 2);
			thisUpdate = PlayerMovement;
		}
		}
	
	void GameOverUpdate ()
	{
		transform.position -= new Vector3 (0, 0.2f, 0);
		}
	
	/// <summary>
	/// Control_Zen 0 uses presses, with the left half of the screen (x up to width / 2) meaning
	/// left. The default 1 uses swipes, which fire once the pointer is more than 50 pixels from the
	/// press, with the direction taken from the x change. Every accepted input cancels a pending
	/// SendPlayerDownWithCube, which is how the player escapes a value-2 cube.
	/// </summary>
	void GetInput_Mouse ()
	{
		if (Input.GetMouseButtonDown (0)) {
			TouchStartPos = Input.mousePosition;
			takeInput = true;
			
			if (PlayerPrefs.GetInt ("Control_Zen", 1) == 0) {
				if (Input.mousePosition.x <= Screen.width / 2f) {
					CancelInvoke ("SendPlayerDownWithCube");
					InputGiven ("left");
				} else {
					CancelInvoke ("SendPlayerDownWithCube");
					InputGiven ("right");
					}
				}
		} else if (PlayerPrefs.GetInt ("Control_Zen", 1) == 1 && Input.GetMouseButton (0) && takeInput == true) {
			TouchCurrPos = Input.mousePosition;
			//drag
			if (Vector3.Distance (TouchStartPos, TouchCurrPos) > 50) {
				takeInput = false;
				
				if (TouchCurrPos.x > TouchStartPos.x) {
					CancelInvoke ("SendPlayerDownWithCube");
					InputGiven ("right");
				} else {
					CancelInvoke ("SendPlayerDownWithCube");
					InputGiven ("left");
					}
				}
			}
		}
	
	void GetInput_KeyBoard ()
	{
		if (Input.GetKeyDown (KeyCode.D)) {
			CancelInvoke ("SendPlayerDownWithCube");
			InputGiven ("right");
		} else if (Input.GetKeyDown (KeyCode.A)) {
			CancelInvoke ("SendPlayerDownWithCube");
			InputGiven ("left");
			}
		}
	
	/// <summary>
	/// Each row is offset by half a column, so the column step depends on row parity. Right adds 1
	/// on even rows and 0 on odd rows; left adds 0 on even rows and −1 on odd rows. Example from
	/// (0,2): right to (1,3), right to (2,3), left to (3,3), left to (4,2). Rotation 135 faces
	/// right and 225 faces left.
	/// </summary>
	void InputGiven (string _input)
	{
		switch (_input) {
		case "right":
			if (xPos % 2 == 0) {
				SetDirection (1, -1, -1, 1, 1, new Vector3 (0, 135, 0));
			} else {
				SetDirection (1, -1, -1, 0, 1, new Vector3 (0, 135, 0));
			}
			break;
		case "left":
			if (xPos % 2 == 0) {
				SetDirection (-1, -1, -1, 0, 1, new Vector3 (0, 225, 0));
			} else {
				SetDirection (-1, -1, -1, -1, 1, new Vector3 (0, 225, 0));
			}
			break;
			}
		}
	
	/// <summary>
	/// Returns 0 when the current cell has no entry.
	/// </summary>
	int getCubeValue ()
	{
		int cubeValue = 0;
		
		if (GridManager_Zen.GridValues.TryGetValue (xPos.ToString () + "," + yPos.ToString (), out cubeValue)) {
			return cubeValue;
		} else {
			Debug.Log ("No Data ");
			return 0;
			}
		}
	
	/// <summary>
	/// A missing key and a value of 0 both count as off the grid.
	/// </summary>
	bool isOutOfGrid ()
	{
		int cubeValue = 0;
		
		if (GridManager_Zen.GridValues.TryGetValue (xPos.ToString () + "," + yPos.ToString (), out cubeValue)) {
			if (cubeValue == 0) {
				Debug.Log ("Value id 0 ");
				return true;
			} else {
				return false;
				}
		} else {
			Debug.Log ("No Data ");
			return true;
			}			
		}
	
	void PressCube ()
	{
		GameObject selectedCube = null;
		
		if (GridManager_Zen.GridObjects.TryGetValue (xPos.ToString () + "," + yPos.ToString (), out selectedCube)) {
			if (selectedCube != null) {
				selectedCube.GetComponent<Cube_Zen>().selectCube ();
			} else {
				Debug.Log ("Value id 0 ");
			}
		} else {
			Debug.Log ("No Data ");
			}			
		}
	
	void SetDirection (int xSign, int ySign, int zSign, int columnStep, int rowStep, Vector3 forward)
	{
		// Callers pass the column shift as columnStep and the row step as rowStep (always 1).
		yPos += columnStep;
		xPos += rowStep;
		
		int cubeValue = 0;
		
		//Check for blast area cube so that player cant move there.
		if (GridManager_Zen.GridValues.TryGetValue (xPos.ToString () + "," + yPos.ToString (), out cubeValue)) {
			// Values 5 and 6 block the move: the indices are restored and nothing else changes, so
			// the player stays put and waits for another input.
			if (cubeValue == 5 || cubeValue == 6) {
				yPos -= columnStep;
				xPos -= rowStep;
				return;
			}
		}
		
		transform.eulerAngles = forward;
		StartPos = EndPos;
		timer = 0;
		
		GameObject selectedCube = null;
		
		// A missing or null cube still gets a jump, unparented, by a fixed diagonal offset that
		// drops 0.922 units, so the player jumps into empty space.
		if (GridManager_Zen.GridObjects.TryGetValue (xPos.ToString () + "," + yPos.ToString (), out selectedCube)) {
			if (selectedCube != null) {
				transform.parent = selectedCube.GetComponent<Cube_Zen>().getCubeChild ();
				EndPos = selectedCube.GetComponent<Cube_Zen>().getCubeChild ().position + new Vector3 (0, yPlayerDifference, 0);
			} else {
				transform.parent = null;
				EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
				}
		} else {
			transform.parent = null;
			EndPos += new Vector3 (0.752f * xSign, 0.922f * ySign, 0.752f * zSign);
			}			
		
		thisUpdate = PlayerMovement;
		PlayAnimation ("Jump", 2);
		if (PlayerPrefs.GetInt ("Sound", 1) == 1 && JumpSound) {
			audio.PlayOneShot (JumpSound);
			}
		// The first accepted jump hides the how-to-play prompt once.
		if (!isHowToPlay) {
			isHowToPlay=true;
			_gameManager._gameUI.HowToPlayDisable ();
		}
		}

	/// <summary>
	/// Linear interpolation from start to end plus sin(t·π) × height upward, so the arc peaks at t
	/// = 0.5 and meets the line again at t = 1. Example: start (0,0,0), end (2,0,0), height 1.5 and
	/// t 0.5 give (1,1.5,0). On the last frame t can slightly exceed 1, say 1.02, giving a point
	/// just past end and a little below; the landing snaps to EndPos on the next frame.
	/// </summary>
	Vector3 SampleParabola (Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 travelDirection = end - start;
		Vector3 result = start + t * travelDirection;
		Vector3 levelDirection = Vector3.up;
		result += ((Mathf.Sin (t * Mathf.PI)) * height) * levelDirection.normalized;
		return result;
	}			
	
	#endregion
	
	#region Data_Variables
	/// <summary>
	/// 0 during the sink phase of a teleport and 1 during the rise.
	/// </summary>
	int teleportMovementCount;
	/// <summary>
	/// Rows gained by the current teleport or rocket hop.
	/// </summary>
	int rowIncrement;
	/// <summary>
	/// Target point above the destination cube for a teleport or rocket hop.
	/// </summary>
	Vector3 anotherCubePos;
	Vector3 startScale;
	Vector3 endScale;
	
	Vector3 angles;
	/// <summary>
	/// Rocket hops still to start; above zero it also makes contacts destroy enemies.
	/// </summary>
	int rocketUpgrade;
	#endregion
}

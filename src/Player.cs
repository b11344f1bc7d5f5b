/*
 * Drives the player piece on a grid of cubes whose columns alternate in row offset, so the row
 * change of each move depends on whether xPos is even or odd. Each frame, Update runs whichever
 * routine thisUpdate holds. Input routines call InputGiven, SetDirection picks the target cell and
 * EndPos, and PlayerMovement flies the hop, presses the landed cube, scores it, and checks for
 * falling off or clearing the level. Triggers handle enemy contact, lives and temporary immunity,
 * while public power-up methods swap in their own routines. State is shared through
 * Level_Generation's static grids and this class's static events and counters, and timed steps run
 * through Invoke by method name.
 */
using UnityEngine;
public class Player : MonoBehaviour {
	/// <summary>
	/// Raised through StopEnemies with true on a level clear and false on death or falling off;
	/// StopEnemies disables this collider before raising it.
	/// </summary>
	public delegate void StopEnemy(bool isLevelClear);
	public static event StopEnemy _StopEnemy;

	/// <summary>
	/// Queried after each landing and after a rocket burst; with several subscribers, C# returns
	/// only the last handler's answer.
	/// </summary>
	public delegate bool CheckForLevelClear();
	public static event CheckForLevelClear _checkLevelClear;

	/// <summary>
	/// Raised on death from GameOver and on falling off from PlayerMovement, in both cases after
	/// Score has been saved to PlayerPrefs.
	/// </summary>
	public delegate void GameOverEvent();
	public static event GameOverEvent _gameOverEvent;

	/// <summary>
	/// Raised when an ICECUBE hits a grounded player, passing the Froster object recorded on that
	/// ice.
	/// </summary>
	public delegate void FreezeEvent(GameObject g);
	public static event FreezeEvent _freezeEvent;

	/// <summary>
	/// StartPos and EndPos are the endpoints of the current hop or tween; each new move copies
	/// EndPos into StartPos, so EndPos is where the player should end up.
	/// </summary>
	private Vector3 StartPos;
	private Vector3 EndPos;
	/// <summary>
	/// Shared progress value for whichever movement routine is running; routines reset it to 0
	/// before starting and treat 1 or more as finished.
	/// </summary>
	private float timer;

	private Vector3 TouchStartPos;
	private Vector3 TouchCurrPos;
	/// <summary>
	/// Set on mouse-down and cleared once a drag passes 20 pixels, so one press yields at most one
	/// move.
	/// </summary>
	private bool takeInput;

	/// <summary>
	/// Grid column and row of the cube the player stands on or is jumping to; Start and StartGame
	/// set 0,2, and SetDirection changes them before the hop begins.
	/// </summary>
	private int xPos;
	private int yPos;

	private delegate void ThisUpdate();
	/// <summary>
	/// Current per-frame behaviour. Assigning a different method is how the class changes state,
	/// and power-ups compare against it to see whether the player is idle.
	/// </summary>
	private ThisUpdate thisUpdate;

	public Material CharacterMaterial;
	public Texture zombieTexture;
	public Texture normalTexture;
	public Color32 painColor;
	public Color32 zombieColor;
	/// <summary>
	/// painCounter counts colour flips in PainEffect; isInPain blocks DecreaseLife until
	/// MakeDefaultColorPlayer clears it.
	/// </summary>
	private int painCounter;
	private bool isInPain;
	public GameObject haloObject;
	/// <summary>
	/// Scale captured in Start and restored by AssignPlayerUpdate after squash effects.
	/// </summary>
	private Vector3 originalScale;

	private string idealAnimationName;
	/// <summary>
	/// True while StopPlayerForTimeSpan holds the player; enemy triggers, input and power-ups are
	/// ignored, and idle animations skip, during that time.
	/// </summary>
	private bool isCharacterFroze;
	public GameObject IceCubePrefab;

	public AudioClip JumpSound;
	public AudioClip EnemyTouchSound;
	public AudioClip DeadSound;
	public AudioClip PlayerOutSound;
	public AudioClip freezeSound;
	public AudioClip zeekSound;
	public AudioClip coinCollectionSound;
	public AudioClip shieldSound;
	public AudioClip seedSound;
	public AudioClip frostBlastSound;
	public AudioClip rocketLaunchSound;
	public AudioClip teleportSound;
	public AudioClip watchSound;

	public GameObject zapRemoveParticlePrefab;
	private bool isZombieEffect;
	public float yPlayerDifference;
	public GameObject DeadPartice;
	public float movingSpeed;
	/// <summary>
	/// Multiplied with movingSpeed and the requested speed in PlayAnimation.
	/// </summary>
	public float animSpeed; 
	public Animation _animation;
	/// <summary>
	/// Static, so every Player instance and other classes share one run score and coin count;
	/// StartGame zeroes both.
	/// </summary>
	public static int score;
	public static int coin;
	/// <summary>
	/// Lives left; StartGame sets 3 and DecreaseLife counts down, ending the run at 0.
	/// </summary>
	private int life;
	public UITexture[] heartArray;

	public bool isRocketPowerUp;
	private GameObject rocketObject;

	private GameObject shieldObject;
	private bool isShieldPower;

	public bool isTeleportPower;
	public GameObject TeleportParticlePrefab;

	public bool isSeedPower;
	public GameObject GrassPrefab;

	public GameObject FreezeBlastParticlePrefab;

	/// <summary>
	/// angles holds the rotation before a rocket spin so it can be restored; teleportMovementCount
	/// tells the sink phase (0) from the rise phase (1) of a teleport.
	/// </summary>
	private Vector3 angles;
	private int teleportMovementCount;
	private Vector3 anotherCubePos;
	private Vector3 startScale;
	private Vector3 endScale;
	private GameObject grass;
	/// <summary>
	/// Cell reserved in EnemyGridArray by the seed power and released in DisableSeedPower.
	/// </summary>
	private int seedXPos;
	private int seedYPos;

  /// <summary>
  /// Scales the arc height of normal hops; PlayerMovement passes 1.5 times this value to
  /// SampleParabola.
  /// </summary>
  public float parabolaHeight = 1.0f;

	void Start () {
		// Falls back to the component returned by the legacy animation property when none is
		// assigned.
		if (!_animation)
			_animation = animation;

		// The spawn position becomes the start of the drop that initialMovement plays after
		// StartGame.
		StartPos = transform.position;
		xPos = 0;
		yPos = 2;

		originalScale = transform.localScale;

		// The Shield and Rocket children must exist, since FindChild's result is used without a
		// check; both stay hidden until their power-up runs.
		shieldObject = transform.FindChild("Shield").gameObject;
		shieldObject.SetActive(false);

		rocketObject = transform.FindChild("Rocket").gameObject;
		rocketObject.SetActive(false);
	}
	
	/// <summary>
	/// Turns every SkinnedMeshRenderer below this object on or off; FindRender recurses through
	/// each child's subtree, and the root itself is not checked.
	/// </summary>
	private void GetAllRendersInChild(bool isActive)
	{
		for (int i = 0; i < transform.childCount; i++)
			FindRender(transform.GetChild(i).gameObject, isActive);
	}

	private void FindRender(GameObject g, bool isActive)
	{
		if (g.GetComponent<SkinnedMeshRenderer>() != null)
			g.GetComponent<SkinnedMeshRenderer>().enabled = isActive;

		for(int i=0; i<g.transform.childCount; i++)
			FindRender(g.transform.GetChild(i).gameObject, isActive);
	}

	/// <summary>
	/// Returns the player's cell as "x,y", so column 3 row 4 gives "3,4"; it is handed to
	/// Enemy_Generator through OnEnable.
	/// </summary>
	private string getIndexOfPlayer()
	{
		return xPos.ToString() + "," + yPos.ToString();
	}

	private GameObject getPlayer()
	{
		return gameObject;
	}

	private bool isTutorial;

	/// <summary>
	/// StartGame shows every entry and DecreaseLife indexes it by the remaining lives 2, 1 and 0,
	/// so the array needs at least three hearts before play.
	/// </summary>
	public void setLifeHearts(UITexture[] _hearts, bool isTutorialScene)
	{
		heartArray = _hearts;
		isTutorial = isTutorialScene;
	}

	/// <summary>
	/// Resets the run: three lives, zero score and coins, all hearts shown, and the player placed
	/// on cell 0,2 and parented to that cube so it moves with it. initialMovement then drops it
	/// from the spawn position onto the cube.
	/// </summary>
	public void StartGame()
	{
		life = 3;

		score = 0;
		NGUI_Manager.UpdateScoreText(score);

		coin = 0;
		NGUI_Manager.UpdateCoinText(coin);

		for (int a = 0; a < heartArray.Length; a++)
			heartArray[a].gameObject.SetActive(true);

		xPos = 0;
		yPos = 2;
		transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
		EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + 
			new Vector3(0, yPlayerDifference, 0);
		thisUpdate = initialMovement;
		CharacterMaterial.color = Color.white;
		CharacterMaterial.mainTexture = normalTexture;

		Game_Manager.isGamePlaying = true;

		// Idle animations alternate on a repeating timer; the object named "RodTod(Clone)" uses
		// 0.8 seconds instead of 1.2. GameOver cancels this timer.
		idealAnimationName = "EyeBlink";
		if(transform.name != "RodTod(Clone)")
			InvokeRepeating("PlayIdealAnimation", 1.2f, 1.2f);
		else
			InvokeRepeating("PlayIdealAnimation", 0.8f, 0.8f);
	}

	/// <summary>
	/// Registers with the level and enemy generators so they can start the run, ask for the
	/// player's cell and object, and apply a zap. OnDisable removes the same handlers so a disabled
	/// player is not called.
	/// </summary>
	private void OnEnable() {
		Level_Generation._startGame += StartGame;
		Enemy_Generator._getPlayerIndex += getIndexOfPlayer;
		Enemy_Generator._zapEffect += zapEffect;
		Enemy_Generator._getPlayer += getPlayer;
	}

	private void OnDisable() {
		Level_Generation._startGame -= StartGame;
		Enemy_Generator._getPlayerIndex -= getIndexOfPlayer;
		Enemy_Generator._zapEffect -= zapEffect;
		Enemy_Generator._getPlayer -= getPlayer;
	}

	/// <summary>
	/// Nothing moves while Game_Manager.isGamePlaying is false, so every state routine pauses with
	/// the game.
	/// </summary>
	void Update () {
		if (!Game_Manager.isGamePlaying)
			return;

		if(thisUpdate!=null)
			thisUpdate();
	}

	#region trigger calls
	/// <summary>
	/// Handles every trigger contact. Several checks compare thisUpdate with PlayerMovement to tell
	/// a player in mid-hop from one standing on a cube, and the branches fall through, so a
	/// collider is tested against each tag in turn.
	/// </summary>
	void OnTriggerEnter(Collider col) {
		if (!Game_Manager.isGamePlaying)
			return;

		#region Coin Collection
		// Coins count even during immunity because they are checked first. The stored total reads
		// 10000 when the key is unset, and each coin adds 5 to the score.
		if (col.transform.tag == "COIN") {
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 10000) + 1);
			col.GetComponent<Coin>().InCollisionWithPlayer();
			coin++;
			NGUI_Manager.UpdateCoinText(coin);
			score += 5;
			NGUI_Manager.UpdateScoreText(score);
			if(PlayerPrefs.GetInt("Sound", 1)==1)
				audio.PlayOneShot(coinCollectionSound);
		}
		#endregion

		#region immune states
		// While frozen, zombie-walking, rocketing or seeded, enemy contact has no effect.
		if (isCharacterFroze || isZombieEffect || isRocketPowerUp || isSeedPower)
			return;
		#endregion

		#region TeleportPower
		// While teleporting, whatever the player touches is destroyed if it carries a known enemy
		// component.
		if (isTeleportPower)
		{
			DetectForBehaviour(col.gameObject);
			return;
		}
		#endregion

		#region IceCube init
		// Touching the ice around a frozen enemy destroys that enemy, whose object is the ice's
		// parent; no shield is needed.
		if (col.transform.tag == "ICECUBEENEMY")
			DetectForBehaviour(col.transform.parent.gameObject);
		#endregion 

		#region Blobster
		// On a grounded hit, a shield destroys the Blobster. A Blobster whose timer is below 0.7
		// is ignored. Otherwise the player is set to unit scale, held for 3 seconds and loses a
		// life. A Blobster met in mid-hop hurts nothing.
		if (col.transform.tag == "BLOBSTER" && thisUpdate != PlayerMovement) {
			if (isShieldPower) {
				col.GetComponent<Blobster>().IntitateParticles();
				col.GetComponent<Blobster>().DestoryThis();
				return;
			}

			if (col.GetComponent<Blobster>().timer < 0.7f)
				return;
			thisUpdate = NoUpdate;
			transform.localScale = new Vector3(1,1,1);
			StopPlayerForTimeSpan(3);
			col.GetComponent<Blobster>().CollideWithPlayer();
			DecreaseLife(false);
		}
		else if (col.transform.tag == "BLOBSTER" && thisUpdate == PlayerMovement) {
			if (isShieldPower) {
				col.GetComponent<Blobster>().IntitateParticles();
				col.GetComponent<Blobster>().DestoryThis();
			}
		}
		#endregion

		#region Buster
		// A Buster squashes the player to 0.1 height. After 3 seconds, characterProperScale sets
		// height 1.3 and AssignPlayerUpdate restores originalScale, both scheduled for the same
		// moment. With a shield, a collider without a Buster component goes to DetectForBehaviour.
		if (col.transform.tag == "BUSTER" && thisUpdate != PlayerMovement) {
			if (isShieldPower) {
				if (col.GetComponent<Buster>() != null) {
					col.GetComponent<Buster>().IntitateParticles();
					col.GetComponent<Buster>().DestoryThis();
				}
				else {
					DetectForBehaviour(col.gameObject);
				}
				return;
			}
			thisUpdate = NoUpdate;
			transform.localScale = new Vector3(transform.localScale.x, 0.1f, transform.localScale.z);
			if (col.GetComponent<Buster>())
				col.GetComponent<Buster>().CollideWithPlayer();
			Invoke("characterProperScale", 3);
			StopPlayerForTimeSpan(3);
			DecreaseLife(false);
		}
		#endregion

		#region Ergan
		if (col.transform.tag == "ERGAN") {
			if (isShieldPower) {
				col.GetComponent<Ergan>().IntitateParticles();
				col.GetComponent<Ergan>().DestoryThis();
				return;
			}
			DecreaseLife(false);
		}
		#endregion

		#region Zeek
		// On a grounded Zeek hit, the player is held 2 seconds and the zap particle and shake
		// start after 1 second. The life loss uses the darkened zap look instead of flashing.
		if (col.transform.tag == "ZEEK" && thisUpdate!=PlayerMovement) {
			if (isShieldPower) {
				if (col.GetComponent<Zeek>() != null) {
					col.GetComponent<Zeek>().IntitateParticles();
					col.GetComponent<Zeek>().DestoryThis();
				}
				return;
			}

			thisUpdate = NoUpdate;
			StopPlayerForTimeSpan(2);
			Invoke("GenerateZapRemoveParticle", 1);
			DecreaseLife(true);
			
		}
		else if (col.transform.tag == "ZEEK" && thisUpdate == PlayerMovement) {
			if (isShieldPower) {
				if (col.GetComponent<Zeek>() != null) {
					col.GetComponent<Zeek>().IntitateParticles();
					col.GetComponent<Zeek>().DestoryThis();
				}
				return;
			}
			collider.enabled = false;
		}
		#endregion

		#region Fruza
		if (col.transform.tag == "FRUZA") {
			if (isShieldPower) {
				col.GetComponent<Fruza>().IntitateParticles();
				col.GetComponent<Fruza>().DestoryThis();
				return;
			}

			DecreaseLife(false);
			col.GetComponent<Fruza>().ChangeDirectionType();
		}
		#endregion

		#region Slicer
		if (col.transform.tag == "SLICER") {
			if (isShieldPower) {
				col.GetComponent<Slicer>().IntitateParticles();
				col.GetComponent<Slicer>().DestoryThis();
				return;
			}

			DecreaseLife(false);
			col.GetComponent<Slicer>().ChangeDirectionType();
		}
		#endregion

		#region Selubus
		if (col.transform.tag == "SELUBUS") {
			if (isShieldPower) {
				col.GetComponent<Selubus>().IntitateParticles();
				col.GetComponent<Selubus>().DestoryThis();
				return;
			}

			DecreaseLife(false);
		}
		#endregion

		#region Fireball
		// The shield does not destroy fireballs; it only makes the hit harmless.
		if (col.transform.tag == "FIREBALL" && thisUpdate!=PlayerMovement) {
			if (isShieldPower)
				return;

			thisUpdate = NoUpdate;
			StopPlayerForTimeSpan(2);
			Invoke("GenerateZapRemoveParticle", 1);
			DecreaseLife(true);
		}
		else if (col.transform.tag == "FIREBALL" && thisUpdate == PlayerMovement) {
			if (isShieldPower)
				return;

			collider.enabled = false;
		}
		#endregion

		#region Bob
		// A Bob starts a 10-second zombie walk. The player keeps hopping right with the zombie
		// texture and halo until StopZombieEffect, and each landing unpresses cubes instead of
		// pressing them.
		if (col.transform.tag == "BOB") {
			if (isShieldPower) {
				col.GetComponent<Bob>().IntitateParticles();
				col.GetComponent<Bob>().DestoryThis();
				return;
			}

			isZombieEffect = true;
			InputGiven("right");
			thisUpdate = PlayerMovement;
			CharacterMaterial.mainTexture = zombieTexture;
			haloObject.SetActive(true);
			Invoke("StopZombieEffect", 10);
		}
		#endregion

		#region Bomb
		if (col.transform.tag == "BOMB") {
			if (isShieldPower) {
				col.GetComponent<Bomb>().IntitateParticles();
				col.GetComponent<Bomb>().DestoryThis();
				return;
			}

			DecreaseLife(false);
		}
		else if (col.transform.tag == "BOMBPARTICLE") {
			if (isShieldPower)
				return;

			DecreaseLife(false);
		}
		#endregion

		#region Froster
		if (col.transform.tag == "FROSTER") {
			if (isShieldPower) {
				col.GetComponent<Froster>().IntitateParticles();
				col.GetComponent<Froster>().DestoryThis();
				return;
			}

			DecreaseLife(false);
		}
		else if (col.transform.tag == "ICECUBE" && thisUpdate!=PlayerMovement) {
			if (isShieldPower)
				return;

			thisUpdate = NoUpdate;
			StopPlayerForTimeSpan(3);
			_freezeEvent(col.GetComponent<IceCubeFroster>().intiaterFroster);

			GameObject iceCube = Instantiate(IceCubePrefab) as GameObject;
			iceCube.transform.parent = transform;
			iceCube.transform.localPosition = new Vector3(0,0.3f,0);
			iceCube.transform.forward = transform.forward;
			iceCube.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			Destroy(iceCube, 3);
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
			DecreaseLife(false);
		}
		else if (col.transform.tag == "ICECUBE" && thisUpdate == PlayerMovement) {
			if (isShieldPower)
				return;

			collider.enabled = false;
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Flips the material between white and painColor every 0.1 seconds by rescheduling itself.
	/// After 14 flips (about 1.4 seconds) it resets the colour and ends the pain window that blocks
	/// further life loss.
	/// </summary>
	private void PainEffect() {
		painCounter++;
		if (CharacterMaterial.color == Color.white)
			CharacterMaterial.color = painColor;
		else
			CharacterMaterial.color = Color.white;

		if (painCounter >= 14) {
			painCounter = 0;
			MakeDefaultColorPlayer();
		}
		else
			Invoke("PainEffect", 0.1f);
	}

	private void MakeDefaultColorPlayer() {
		isInPain = false;
		CharacterMaterial.color = Color.white;
		CharacterMaterial.mainTexture = normalTexture;
	}

	/// <summary>
	/// Runs one second after a zap hit. It does nothing once the game has stopped; otherwise it
	/// spawns a 3-second particle above the player and enables ShakeEffect.
	/// </summary>
	private void GenerateZapRemoveParticle() {

		if (!Game_Manager.isGamePlaying)
			return;

		GameObject ZapRemove = Instantiate(zapRemoveParticlePrefab) as GameObject;
		ZapRemove.transform.localPosition = transform.position + new Vector3(0,0.7f,0);
		ZapRemove.transform.parent = transform;
		Destroy(ZapRemove, 3);
		GetComponent<ShakeEffect>().enabled = true;
	}

	/// <summary>
	/// Ends the Bob walk after 10 seconds; a hop still under way finishes and then lands through
	/// the normal pressing branch.
	/// </summary>
	private void StopZombieEffect() {
		isZombieEffect = false;
		MakeDefaultColorPlayer();
		haloObject.SetActive(false);
	}

	/// <summary>
	/// Takes a life only outside the pain window. With 3 lives, a hit leaves 2 and hides
	/// heartArray[2]; the third hit leaves 0, hides heartArray[0], plays Death and calls GameOver
	/// one second later. A zap darkens the material for 2 seconds instead of flashing, and isInPain
	/// stays set until MakeDefaultColorPlayer runs.
	/// </summary>
	private void DecreaseLife(bool isZap) {
		if (!isInPain) {
			life--;
			if (life <= 0) {
				life = 0;
				PlayAnimation("Death",1);
				collider.enabled = false;
				StopEnemies(false);
				thisUpdate = NoUpdate;
				Invoke("GameOver", 1);
			}
			else {
				if (!isZap) {
					PainEffect();
					if (PlayerPrefs.GetInt("Sound", 1) == 1 && EnemyTouchSound)
					audio.PlayOneShot(EnemyTouchSound);
				}
				else {
					CharacterMaterial.color = new Color32(70, 70, 70, 255);
					Invoke("MakeDefaultColorPlayer", 2);
				}
				painCounter = 0;
				isInPain = true;
			}

			heartArray[life].gameObject.SetActive(false);
		}
	}

	private void zapEffect() {
		DecreaseLife(true);
	}

	/// <summary>
	/// Disables this collider before telling enemies to stop, so no further hits arrive after the
	/// result is decided.
	/// </summary>
	private void StopEnemies(bool isWin) {
		collider.enabled = false;
		if (_StopEnemy != null) {
			_StopEnemy(isWin);
		}
	}

	/// <summary>
	/// Hides the player by zero scale, leaves a death particle, stops idle animations and the state
	/// machine, saves Score and raises the game-over event.
	/// </summary>
	private void GameOver() {
		transform.localScale = Vector3.zero;
		GameObject _deadParticle = Instantiate(DeadPartice) as GameObject;
		_deadParticle.transform.position = transform.position;
		Destroy(_deadParticle, 3);
		if (PlayerPrefs.GetInt("Sound", 1) == 1 && DeadSound)
		audio.PlayOneShot(DeadSound);
		CancelInvoke("PlayIdealAnimation");
		thisUpdate = NoUpdate;
		PlayerPrefs.SetInt("Score", score);
		if (_gameOverEvent != null)
			_gameOverEvent();
	}
	
	/// <summary>
	/// Holds the player for time seconds: isCharacterFroze is set now and cleared by
	/// AssignPlayerUpdate when the delay ends.
	/// </summary>
	private void StopPlayerForTimeSpan(int time) {
		Invoke("AssignPlayerUpdate", time);
		isCharacterFroze = true;
	}

	private void characterProperScale() {
		transform.localScale = new Vector3(transform.localScale.x, 1.3f, transform.localScale.z);
	}

	/// <summary>
	/// Ends a hold only while the game is playing. Setting PlayerMovement after the last hop has
	/// finished runs the landing branch once, which snaps the player to its cube and returns it to
	/// the input state.
	/// </summary>
	public void AssignPlayerUpdate() {
		if(!Game_Manager.isGamePlaying)
			return;

		transform.localScale = originalScale;
		thisUpdate = PlayerMovement;
		isCharacterFroze = false;
	}
	
	/// <summary>
	/// Skips clips the legacy Animation lacks. Speed multiplies three factors: Jump at 2 with
	/// movingSpeed 1.5 and animSpeed 1 plays at 3. Any running clip is stopped first.
	/// </summary>
	private void PlayAnimation(string animationName, float animationSpeed)
    {
		if (animation && !animation[animationName])
			return;
        _animation[animationName].speed = animationSpeed * movingSpeed * animSpeed;
        if (_animation.isPlaying)
            _animation.Stop();

        _animation.Play(animationName);
    }
	
	/// <summary>
	/// Alternates between the EyeBlink and Ideal clips each tick, starting with Ideal. It only
	/// starts a clip when nothing else is playing, so jumps and death are not cut off.
	/// </summary>
	private void PlayIdealAnimation()
    {
		if (isCharacterFroze)
			return;

        if (idealAnimationName == "EyeBlink")
            idealAnimationName = "Ideal";
        else
            idealAnimationName = "EyeBlink";
		
        _animation[idealAnimationName].speed = 1;
        if (!_animation.isPlaying)
            _animation.Play(idealAnimationName);
	}
	
	#region Shield Life
	/// <summary>
	/// The shield lasts 3 seconds when ShieldPower is 0, otherwise (level + 1) * 3, so level 2
	/// gives 9 seconds. The shield clip loops on the main AudioSource until DeactivateShield stops
	/// it.
	/// </summary>
	public void ActiavateShield()
	{
		isShieldPower = true;
		shieldObject.SetActive(true);

		float _spanTime = 0;
		if (PlayerPrefs.GetInt("ShieldPower", 0) == 0)
			_spanTime = 3;
		else
			_spanTime = (PlayerPrefs.GetInt("ShieldPower", 0)+1)*3;

		if (PlayerPrefs.GetInt("Sound", 1) == 1) {
			audio.clip = shieldSound;
			audio.loop = true;
			audio.Play();
		}

		Invoke("DeactivateShield", _spanTime);
	}

	private void DeactivateShield()
	{
		shieldObject.SetActive(false);
		isShieldPower = false;
		audio.Stop();
	}

	/// <summary>
	/// Destroys, with particles, the first known enemy component found on the object, checked in a
	/// fixed order; objects with none are left alone.
	/// </summary>
	private void DetectForBehaviour(GameObject col)
	{
		if (col.GetComponent<Blobster>() != null)
		{
			col.GetComponent<Blobster>().IntitateParticles();
			col.GetComponent<Blobster>().DestoryThis();
		}
		else if (col.GetComponent<Bomb>() != null)
		{
			col.GetComponent<Bomb>().IntitateParticles();
			col.GetComponent<Bomb>().DestoryThis();
		}
		else if (col.GetComponent<Ergan>() != null)
		{
			col.GetComponent<Ergan>().IntitateParticles();
			col.GetComponent<Ergan>().DestoryThis();
		}
		else if (col.GetComponent<Froster>() != null)
		{
			col.GetComponent<Froster>().IntitateParticles();
			col.GetComponent<Froster>().DestoryThis();
		}
		else if (col.GetComponent<Fruza>() != null)
		{
			col.GetComponent<Fruza>().IntitateParticles();
			col.GetComponent<Fruza>().DestoryThis();
		}
		else if (col.GetComponent<Selubus>() != null)
		{
			col.GetComponent<Selubus>().IntitateParticles();
			col.GetComponent<Selubus>().DestoryThis();
		}
		else if (col.GetComponent<Slicer>() != null)
		{
			col.GetComponent<Slicer>().IntitateParticles();
			col.GetComponent<Slicer>().DestoryThis();
		}
		else if (col.GetComponent<Zeek>() != null)
		{
			col.GetComponent<Zeek>().IntitateParticles();
			col.GetComponent<Zeek>().DestoryThis();
		}
		else if (col.GetComponent<Bob>() != null)
		{
			col.GetComponent<Bob>().IntitateParticles();
			col.GetComponent<Bob>().DestoryThis();
		}
	}

	#endregion

	#region Rocket Power
	/// <summary>
	/// Starts only from an idle state (NoUpdate or an input routine) while playing and not held.
	/// The spin begins one second later through CallRocketPower, and the return value is the
	/// current isRocketPowerUp.
	/// </summary>
	public bool RocketPowerUp()
	{
		if (thisUpdate == NoUpdate || thisUpdate == GetInput_Mouse || thisUpdate == GetInput_KeyBoard)
		{
			if (Game_Manager.isGamePlaying && !isCharacterFroze)
			{
				isRocketPowerUp = true;
				angles = transform.eulerAngles;
				rocketObject.SetActive(true);
				timer = 0;
				if (PlayerPrefs.GetInt("Sound", 1) == 1)
					audio.PlayOneShot(rocketLaunchSound);

				Invoke("CallRocketPower", 1);
			}
		}
		return isRocketPowerUp;
	}
	
	private void CallRocketPower()
	{
		thisUpdate = RocketPowerMovement;
	}

	/// <summary>
	/// Spins the player 20 degrees a frame on an arc that rises up to 6 units above EndPos and
	/// returns to it, with timer advancing 0.02 * movingSpeed per frame. On landing it restores the
	/// rotation, snaps to the cube, returns to the input state, presses cubes around it and checks
	/// for a level clear.
	/// </summary>
	void RocketPowerMovement()
	{
		if (timer < 1) {
			timer += 0.02f * movingSpeed;
			transform.position = SampleParabola(EndPos, EndPos, 6, timer);
			transform.eulerAngles += new Vector3(0,20,0);
		}
		else
		{
			transform.eulerAngles = angles;
			rocketObject.SetActive(false);

			isRocketPowerUp = false;
			transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position +
				new Vector3(0, yPlayerDifference, 0);

			if (PlayerPrefs.GetInt("Control", 0) == 1)
				thisUpdate = GetInput_Mouse;
			else
				thisUpdate = NoUpdate;

			// Number of extra cells pressed beyond the first ring along each of the four lines,
			// taken from the RocketPower level.
			int _count = PlayerPrefs.GetInt("RocketPower", 0);

			#region Checking Level Clear
			// The four neighbours follow the same parity rule as InputGiven: from an even column
			// the rows are y+1 and y, from an odd column y and y-1. From 2,3 the order is 3,4,
			// then 1,3, then 3,3, then 1,4.
			if (xPos % 2 == 0)
			{
				if (xPos + 1 < Level_Generation.CubeArray.GetLength(0) && xPos + 1 >= 0 &&
					    yPos + 1 < Level_Generation.CubeArray.GetLength(1) && yPos + 1 >= 0) {
					MakePressed(xPos+1, yPos+1);
					SubLevelRocket(xPos+1, yPos+1, _count, "Left");
				}
				
				if (xPos - 1 < Level_Generation.CubeArray.GetLength(0) && xPos - 1 >= 0 &&
					    yPos < Level_Generation.CubeArray.GetLength(1) && yPos >= 0) {
					MakePressed(xPos-1, yPos);
					SubLevelRocket(xPos-1, yPos, _count, "Right");
				}
				
				
				if (xPos + 1 < Level_Generation.CubeArray.GetLength(0) && xPos + 1 >= 0 &&
					    yPos < Level_Generation.CubeArray.GetLength(1) && yPos >= 0) {
					MakePressed(xPos+1, yPos);
					SubLevelRocket(xPos+1, yPos, _count, "Up");
				}
				
				
				if (xPos - 1 < Level_Generation.CubeArray.GetLength(0) && xPos - 1 >= 0 &&
					    yPos + 1 < Level_Generation.CubeArray.GetLength(1) && yPos + 1 >= 0) {
					MakePressed(xPos-1, yPos+1);
					SubLevelRocket(xPos-1, yPos+1, _count, "Down");
				}
			}
			else
			{
				if (xPos + 1 < Level_Generation.CubeArray.GetLength(0) && xPos + 1 >= 0 &&
					    yPos < Level_Generation.CubeArray.GetLength(1) && yPos >= 0) {
					MakePressed(xPos+1, yPos);
					SubLevelRocket(xPos+1, yPos, _count, "Left");
				}
				
				
				if (xPos - 1 < Level_Generation.CubeArray.GetLength(0) && xPos - 1 >= 0 &&
					    yPos - 1 < Level_Generation.CubeArray.GetLength(1) && yPos - 1 >= 0) {
					MakePressed(xPos-1, yPos-1);
					SubLevelRocket(xPos-1, yPos-1, _count, "Right");
				}
				
				
				if (xPos + 1 < Level_Generation.CubeArray.GetLength(0) && xPos + 1 >= 0 &&
					    yPos - 1 < Level_Generation.CubeArray.GetLength(1) && yPos - 1 >= 0) {
					MakePressed(xPos+1, yPos-1);
					SubLevelRocket(xPos+1, yPos-1, _count, "Up");
				}
				
				
				if (xPos - 1 < Level_Generation.CubeArray.GetLength(0) && xPos - 1 >= 0 &&
					    yPos < Level_Generation.CubeArray.GetLength(1) && yPos >= 0) {
					MakePressed(xPos-1, yPos);
					SubLevelRocket(xPos-1, yPos, _count, "Down");
				}
			}
			#endregion
			if (_checkLevelClear != null)
			{
				bool isLevelClear = _checkLevelClear();
				if (isLevelClear)
				{
					thisUpdate = NoUpdate;
					StopEnemies(true);
				}
			}
		}
	}

	/// <summary>
	/// Walks one line of cells, pressing each and recursing with the count reduced by one until it
	/// reaches 0 or leaves the grid. Each label keeps its own offsets: "Left" steps as
	/// InputGiven("right") does, "Right" as left, "Up" as down and "Down" as up.
	/// </summary>
	private void SubLevelRocket(int x, int y, int _count, string dir)
	{
		switch (dir)
		{
			case "Left":
				{
					if (_count <= 0)
						return;
					_count--;

					if (x % 2 == 0)
					{
						if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
						    y + 1 < Level_Generation.CubeArray.GetLength(1) && y + 1 >= 0)
						{
							MakePressed(x + 1, y + 1);
							SubLevelRocket(x + 1, y + 1, _count, "Left");
						}
					}
					else
					{
						if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
						    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
						{
							MakePressed(x + 1, y);
							SubLevelRocket(x + 1, y, _count, "Left");
						}
					}
				}
				break;
			case "Right":
				{
					if (_count <= 0)
						return;
					_count--;

					if (x % 2 == 0)
					{
						if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
						    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
						{
							MakePressed(x - 1, y);
							SubLevelRocket(x - 1, y, _count, "Right");
						}
					}
					else
					{
						if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
						    y - 1 < Level_Generation.CubeArray.GetLength(1) && y - 1 >= 0)
						{
							MakePressed(x - 1, y - 1);
							SubLevelRocket(x - 1, y - 1, _count, "Right");
						}
					}
				}
				break;
			case "Up":
				{
					if (_count <= 0)
						return;
					_count--;

					if (x % 2 == 0)
					{
						if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
						    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
						{
							MakePressed(x + 1, y);
							SubLevelRocket(x + 1, y, _count, "Up");
						}
					}
					else
					{
						if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
						    y - 1 < Level_Generation.CubeArray.GetLength(1) && y - 1 >= 0)
						{
							MakePressed(x + 1, y - 1);
							SubLevelRocket(x + 1, y - 1, _count, "Up");
						}
					}
				}
				break;
			case "Down":
				{
					if (_count <= 0)
						return;
					_count--;

					if (x % 2 == 0)
					{
						if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
							y + 1 < Level_Generation.CubeArray.GetLength(1) && y + 1 >= 0)
						{
							MakePressed(x - 1, y + 1);
							SubLevelRocket(x - 1, y + 1, _count, "Down");
						}
					}
					else
					{
						if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
						    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
						{
							MakePressed(x - 1, y);
							SubLevelRocket(x - 1, y, _count, "Down");
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Presses only cubes in state 1. When selectCube(true) reports the cube finished, it becomes
	/// state 2 and adds 12 points, so each cube scores once.
	/// </summary>
	private void MakePressed(int x, int y)
	{
		if (Level_Generation.CubeArray[x, y] == 1)
		{
			bool isCubeFinished = Level_Generation.Cube_ObjectArray[x, y].GetComponent<Cube>().selectCube(true);
			if (isCubeFinished)
			{
				Level_Generation.CubeArray[x, y] = 2;
				score += 12;
				NGUI_Manager.UpdateScoreText(score);
			}
		}
	}
	#endregion

	#region Teleport Power
	/// <summary>
	/// Runs only from an idle state while playing and not held. It picks a random other cube name,
	/// sinks the player 1.5 units while shrinking, and after TeleportMovement finishes, rises at
	/// the new cube. xPos, yPos and the parent switch to the target at once.
	/// </summary>
	public bool ActivateTeleportPower()
	{
		if (thisUpdate == NoUpdate || thisUpdate == GetInput_Mouse ||
		    thisUpdate == GetInput_KeyBoard)
		{
			if (Game_Manager.isGamePlaying && !isCharacterFroze)
			{
				isTeleportPower = true;
				StartPos = EndPos;
				EndPos = EndPos - new Vector3(0,1.5f,0);
				startScale = transform.localScale;

				endScale = Vector3.zero;

				thisUpdate = NoUpdate;
				teleportMovementCount = 0;
				timer = 0;
				string cubeName = string.Empty;
				int xPosition = 0;
				int yPosition = 0;

				// Names are read by character: "3,4" gives '3' (51) - 48 = 3 and '4' (52) - 48 =
				// 4, so only names with single digits at positions 0 and 2 map correctly. The loop
				// repeats until the pick differs from the current cell.
				do{
					cubeName = Level_Generation.CubeNames[UnityEngine.Random.Range(0, Level_Generation.CubeNames.Count)];
					xPosition = System.Convert.ToInt32(cubeName[0])-48;
					yPosition = System.Convert.ToInt32(cubeName[2])-48;
				}while (xPosition == xPos && yPosition == yPos);

				anotherCubePos = Level_Generation.Cube_ObjectArray[xPosition, yPosition].GetComponent<Cube>().getCubeChild().position +
					new Vector3(0, yPlayerDifference, 0);
				transform.parent = Level_Generation.Cube_ObjectArray[xPosition, yPosition].GetComponent<Cube>().getCubeChild();

				GameObject teleportParticle = Instantiate(TeleportParticlePrefab) as GameObject;
				teleportParticle.transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position +
					new Vector3(0, yPlayerDifference, 0) + new Vector3(0, 0.15f, 0);
				Destroy(teleportParticle, 2.1f);
				
				xPos = xPosition;
				yPos = yPosition;



				GameObject teleportParticle2 = Instantiate(TeleportParticlePrefab) as GameObject;
				teleportParticle2.transform.position = anotherCubePos + new Vector3(0, 0.15f, 0);
				Destroy(teleportParticle2, 2.1f);

				if (PlayerPrefs.GetInt("Sound", 1) == 1)
					audio.PlayOneShot(teleportSound);
				Invoke("AssignTeleportMovement", 0.5f);
			}
		}
		return isTeleportPower;

	}

	private void AssignTeleportMovement()
	{
		thisUpdate = TeleportMovement;
	}

	/// <summary>
	/// timer grows 0.03 per frame, about 34 frames per phase. Phase 0 sinks and shrinks, then sets
	/// up the rise from 1.5 units below the target and waits 0.5 seconds. Phase 1 rises and grows,
	/// then snaps onto the cube and hands over to PlayerMovement, whose landing branch presses it.
	/// </summary>
	void TeleportMovement()
	{
		if (timer < 1) {
			timer += 0.03f;
			transform.position = Vector3.Lerp(StartPos,EndPos,timer);
			transform.localScale = Vector3.Lerp(startScale, endScale, timer);
		}
		else
		{
			if (teleportMovementCount == 0)
			{
				StartPos = anotherCubePos - new Vector3(0,1.5f,0);
				EndPos = anotherCubePos;
				endScale = startScale;
				startScale = Vector3.zero;
				thisUpdate = NoUpdate;
				timer = 0;
				Invoke("AssignTeleportMovement", 0.5f);
			}
			else
			{
				isTeleportPower = false;
				transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position +
					new Vector3(0, yPlayerDifference, 0);
				thisUpdate = PlayerMovement;
			}

			teleportMovementCount++;
		}
	}
	
	#endregion
	
	#region Seed Power
	/// <summary>
	/// Picks a random cell other than the player's whose EnemyGridArray value is 50, moves the
	/// player there with a normal hop, and raises grass under it; contact immunity lasts until
	/// DisableSeedPower.
	/// </summary>
	public bool ActivateSeedPower()
	{
		if (thisUpdate == NoUpdate || thisUpdate == GetInput_Mouse ||
		    thisUpdate == GetInput_KeyBoard)
		{
			if (Game_Manager.isGamePlaying && !isCharacterFroze)
			{
				isSeedPower = true;
				thisUpdate = NoUpdate;
				timer = 0;
				string cubeName = string.Empty;
				int xPosition = 0;
				int yPosition = 0;
				
				do{
					do{
						cubeName = Level_Generation.CubeNames[UnityEngine.Random.Range(0, Level_Generation.CubeNames.Count)];
						xPosition = System.Convert.ToInt32(cubeName[0])-48;
						yPosition = System.Convert.ToInt32(cubeName[2])-48;
					}while (xPosition == xPos && yPosition == yPos);
				}while(Level_Generation.EnemyGridArray[xPosition, yPosition] != 50);
				// Marks the cell as occupied by the seed; DisableSeedPower restores 50 there when it
				// runs.
				Level_Generation.EnemyGridArray[xPosition, yPosition] = 20;
				seedXPos = xPosition;
				seedYPos = yPosition;
				
				anotherCubePos = Level_Generation.Cube_ObjectArray[xPosition, yPosition].GetComponent<Cube>().getCubeChild().position +
					new Vector3(0, yPlayerDifference, 0);

				transform.parent = Level_Generation.Cube_ObjectArray[xPosition, yPosition].GetComponent<Cube>().getCubeChild();
				
				xPos = xPosition;
				yPos = yPosition;

				StartPos = EndPos;
				EndPos = anotherCubePos;

				grass = Instantiate(GrassPrefab) as GameObject;
				grass.GetComponent<Grass>().setTweenUp(anotherCubePos-new Vector3(0,0.5f,0));

				if (PlayerPrefs.GetInt("Sound", 1) == 1)
					audio.PlayOneShot(seedSound);

				AssingSeedMovement();
			}
		}
		return isSeedPower;
	}

	/// <summary>
	/// The seed lasts 3 seconds when SeedsPower is 0, otherwise (level + 1) * 3. While isSeedPower
	/// is set, the landing does not switch to mouse input.
	/// </summary>
	private void AssingSeedMovement()
	{
		thisUpdate = PlayerMovement;
		float _spanTime = 0;
		if (PlayerPrefs.GetInt("SeedsPower", 0) == 0)
			_spanTime = 3;
		else
			_spanTime = (PlayerPrefs.GetInt("SeedsPower", 0)+1)*3;
		Invoke("DisableSeedPower", _spanTime);
	}

	/// <summary>
	/// Once the hop has ended, setting PlayerMovement again replays the landing step, which now
	/// returns the player to its input state.
	/// </summary>
	private void DisableSeedPower()
	{
		isSeedPower = false;
		thisUpdate = PlayerMovement;
		if (grass != null)
			grass.GetComponent<Grass>().setTweenDown();
		Level_Generation.EnemyGridArray[seedXPos,seedYPos] = 50;
	}
	#endregion
	
	#region Play Watch sound
	public void PlayWatchSound()
	{
		if (PlayerPrefs.GetInt("Sound", 1) == 1)
			audio.PlayOneShot(watchSound);
	}
	#endregion

	#region FreezeBlastPowerUp
	/// <summary>
	/// Runs only from an idle state while playing and not held. It freezes enemies along the facing
	/// line and on the player's own cube, and returns whether it fired.
	/// </summary>
	public bool ActivateFreezeBlastPowerUp()
	{
		bool isActivated = false;
		if (thisUpdate == NoUpdate || thisUpdate == GetInput_Mouse
		    || thisUpdate == GetInput_KeyBoard)
		{
			if (Game_Manager.isGamePlaying && !isCharacterFroze)
			{
				isActivated = true;
				FreezeEnemies();
				if (PlayerPrefs.GetInt("Sound", 1) == 1)
					audio.PlayOneShot(frostBlastSound);
			}
		}

		return isActivated;
	}

	/// <summary>
	/// The facing angle set by InputGiven picks the line, which reaches FrostBlastPower + 1 cells.
	/// After moving right (135 degrees) at level 0, one cell in the InputGiven("right") direction
	/// is hit, besides the player's own cell.
	/// </summary>
	private void FreezeEnemies()
	{
		if (Mathf.RoundToInt(transform.eulerAngles.y) == 315)
		{
			SubLevelFreezeBlast(xPos, yPos, PlayerPrefs.GetInt("FrostBlastPower", 0) + 1, "Right");
		}
		else if (Mathf.RoundToInt(transform.eulerAngles.y) == 135)
		{
			SubLevelFreezeBlast(xPos, yPos, PlayerPrefs.GetInt("FrostBlastPower", 0) + 1, "Left");
		}
		else if (Mathf.RoundToInt(transform.eulerAngles.y) == 45)
		{
			SubLevelFreezeBlast(xPos, yPos, PlayerPrefs.GetInt("FrostBlastPower", 0) + 1, "Down");
		}
		else if (Mathf.RoundToInt(transform.eulerAngles.y) == 225)
		{
			SubLevelFreezeBlast(xPos, yPos, PlayerPrefs.GetInt("FrostBlastPower", 0) + 1, "Up");
		}
		GotTheEnemy(xPos, yPos);
	}

	/// <summary>
	/// Same walk as SubLevelRocket with the same label-to-offset pairing, but it freezes enemies on
	/// each cell instead of pressing it.
	/// </summary>
	private void SubLevelFreezeBlast(int x, int y, int _count, string dir)
	{
		switch (dir)
		{
		case "Left":
		{
			if (_count <= 0)
				return;
			_count--;

			if (x % 2 == 0)
			{
				if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
				    y + 1 < Level_Generation.CubeArray.GetLength(1) && y + 1 >= 0)
				{
					GotTheEnemy(x + 1, y + 1);
					SubLevelFreezeBlast(x + 1, y + 1, _count, "Left");
				}
			}
			else
			{
				if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
				    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
				{
					GotTheEnemy(x + 1, y);
					SubLevelFreezeBlast(x + 1, y, _count, "Left");
				}
			}
		}
			break;
		case "Right":
		{
			if (_count <= 0)
				return;
			_count--;

			if (x % 2 == 0)
			{
				if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
				    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
				{
					GotTheEnemy(x - 1, y);
					SubLevelFreezeBlast(x - 1, y, _count, "Right");
				}
			}
			else
			{
				if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
				    y - 1 < Level_Generation.CubeArray.GetLength(1) && y - 1 >= 0)
				{
					GotTheEnemy(x - 1, y - 1);
					SubLevelFreezeBlast(x - 1, y - 1, _count, "Right");
				}
			}
		}
			break;
		case "Up":
		{
			if (_count <= 0)
				return;
			_count--;

			if (x % 2 == 0)
			{
				if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
				    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
				{
					GotTheEnemy(x + 1, y);
					SubLevelFreezeBlast(x + 1, y, _count, "Up");
				}
			}
			else
			{
				if (x + 1 < Level_Generation.CubeArray.GetLength(0) && x + 1 >= 0 &&
				    y - 1 < Level_Generation.CubeArray.GetLength(1) && y - 1 >= 0)
				{
					GotTheEnemy(x + 1, y - 1);
					SubLevelFreezeBlast(x + 1, y - 1, _count, "Up");
				}
			}
		}
			break;
		case "Down":
		{
			if (_count <= 0)
				return;
			_count--;

			if (x % 2 == 0)
			{
				if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
				    y + 1 < Level_Generation.CubeArray.GetLength(1) && y + 1 >= 0)
				{
					GotTheEnemy(x - 1, y + 1);
					SubLevelFreezeBlast(x - 1, y + 1, _count, "Down");
				}
			}
			else
			{
				if (x - 1 < Level_Generation.CubeArray.GetLength(0) && x - 1 >= 0 &&
				    y < Level_Generation.CubeArray.GetLength(1) && y >= 0)
				{
					GotTheEnemy(x - 1, y);
					SubLevelFreezeBlast(x - 1, y, _count, "Down");
				}
			}
		}
			break;
		}
	}

	/// <summary>
	/// Acts only on existing cubes (state 1 or 2). It shows a 2-second particle there and, when the
	/// cell's EnemyGridArray value is not 50, freezes each child of the cube that carries a known
	/// enemy component.
	/// </summary>
	private void GotTheEnemy(int x, int y)
	{
		if (Level_Generation.CubeArray[x, y] == 1 ||
			    Level_Generation.CubeArray[x, y] == 2)
		{
			GameObject _particleEmitter = Instantiate(FreezeBlastParticlePrefab) as GameObject;
			_particleEmitter.transform.position = Level_Generation.Cube_ObjectArray[x,y].GetComponent<Cube>().getCubeChild().position + new Vector3(0,0.9f,0);
			Destroy(_particleEmitter,2);
			if (Level_Generation.EnemyGridArray[x, y] != 50)
			{
				Transform _parent = Level_Generation.Cube_ObjectArray[x, y].GetComponent<Cube>().getCubeChild();
				for (int a = 0; a < _parent.childCount; a++)
				{
					DetectForBehaviourFreezeBlast(_parent.GetChild(a).gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Freezes the first known enemy component on the object, checked in a fixed order, and plays
	/// the freeze sound for it.
	/// </summary>
	private void DetectForBehaviourFreezeBlast(GameObject col)
	{
		if (col.GetComponent<Blobster>() != null)
		{
			col.GetComponent<Blobster>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Bomb>() != null)
		{
			col.GetComponent<Bomb>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Ergan>() != null)
		{
			col.GetComponent<Ergan>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Froster>() != null)
		{
			col.GetComponent<Froster>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Fruza>() != null)
		{
			col.GetComponent<Fruza>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Selubus>() != null)
		{
			col.GetComponent<Selubus>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Slicer>() != null)
		{
			col.GetComponent<Slicer>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Zeek>() != null)
		{
			col.GetComponent<Zeek>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
		else if (col.GetComponent<Bob>() != null)
		{
			col.GetComponent<Bob>().FreezeBlastCall();
			if (PlayerPrefs.GetInt("Sound", 1) == 1)
				audio.PlayOneShot(freezeSound);
		}
	}
	#endregion


	/// <summary>
	/// Drops from the spawn position onto the first cube over about 34 frames, then plays Drop and
	/// enters PlayerMovement, whose landing branch presses the starting cube.
	/// </summary>
	void initialMovement()
    {
		if (timer < 1) {
			timer += 0.03f;
			transform.position = Vector3.Lerp(StartPos,EndPos,timer);
		}
		else {
			PlayAnimation("Drop",2);
			thisUpdate = PlayerMovement;
		}
	}
	/// <summary>
	/// With movingSpeed 1, a normal hop takes 20 frames and a zombie hop 50. Landing first snaps to
	/// the cube's current position, or to EndPos when off the grid.
	/// </summary>
	void PlayerMovement() {
		if (timer < 1) {
			if(!isZombieEffect)
				timer += 0.05f * movingSpeed;
			else
				timer += 0.02f * movingSpeed;
			transform.position = SampleParabola(StartPos,EndPos,1.5f*parabolaHeight, timer);
		}
		else {
			if(!Check_ForOutBoundry())
			transform.position = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position + 
				new Vector3(0, yPlayerDifference, 0);
			else
			transform.position = EndPos;
			if(!isShieldPower)
			collider.enabled = true;

			// Falling off ends the run at once without using a life, and PlayerOut then sinks the
			// player 0.2 units per frame.
			bool isOut = Check_ForOutBoundry();

			if (isOut) {
				StopEnemies(false);
				PlayerPrefs.SetInt("Score", score);
				if (_gameOverEvent != null)
					_gameOverEvent();
				if (PlayerPrefs.GetInt("Sound", 1) == 1 && PlayerOutSound)
				audio.PlayOneShot(PlayerOutSound);
				thisUpdate = PlayerOut;
			}
			else if(!isZombieEffect){
				bool _canIncreaseScore = 
					Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().selectCube(false);
				// Score is given once, when selectCube accepts the press on a cube still in state 1
				// and the state becomes 2.
				if (Level_Generation.CubeArray[xPos, yPos] == 1 && _canIncreaseScore)
					score += 12;
				if (_canIncreaseScore) {
					Level_Generation.CubeArray[xPos, yPos] = 2;
				}
				NGUI_Manager.UpdateScoreText(score);
				// A Control value of 1 polls mouse swipes; otherwise the player waits in NoUpdate
				// for OnScreen_KeyBoard.
				if(PlayerPrefs.GetInt("Control", 0)==1 && !isSeedPower)
					thisUpdate = GetInput_Mouse;
				else
					thisUpdate = NoUpdate;
				}
			else
			{
				// In a zombie walk, the landed cube goes back to state 1 and the next hop right
				// starts at once.
				Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().unSelectCube();
				Level_Generation.CubeArray[xPos, yPos] = 1;
				InputGiven("right");
			}

			#region Checking Level Clear
			if (_checkLevelClear != null)
			{
				// Also checked after a zombie landing; a clear saves Score and Life and stops the
				// enemies with a win.
				bool isLevelClear = _checkLevelClear();
				if (isLevelClear)
				{
					PlayerPrefs.SetInt("Score", score);
					PlayerPrefs.SetInt("Life", life);
					thisUpdate = NoUpdate;
					StopEnemies(true);
				}
			}
			#endregion
		}
	}

	void NoUpdate() {

	}

	void PlayerOut() {
		transform.position -= new Vector3(0,0.2f,0);
	}

	/// <summary>
	/// Out of bounds means an index outside the grid or a grid cell of 0.
	/// </summary>
	private bool Check_ForOutBoundry() {
		if (xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
			return true;
		else if (Level_Generation.CubeArray[xPos, yPos] == 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each of the four directions has an equal chance; Random.Range excludes its upper bound, so
	/// the default case is not reached.
	/// </summary>
	private string getRandomDirection() {
		int directionIndex = Random.Range(0, 4);
		switch (directionIndex) {
		case 0:
			return "right";
		case 1:
			return "left";
		case 2:
			return "up";
		case 3:
			return "down";
		default:
			return "down";
		}
	}

	/// <summary>
	/// Moves the target by the increments and turns the player to forward. The sign arguments
	/// choose the direction of the fixed world step used when the target is off the grid. The
	/// current cube gets CheckForPressCount before the player leaves it.
	/// </summary>
	void SetDirection(int xSign, int ySign, int zSign, int xIncrement, int yIncrement, Vector3 forward) {
		Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().CheckForPressCount();
		
		xPos += xIncrement;
		yPos += yIncrement;
		
		// During a zombie walk, an off-grid target is undone and a random direction is tried
		// instead, recursing until a cell on the grid is found.
		if (isZombieEffect) {
			string randomDirection = getRandomDirection();
			if (Check_ForOutBoundry()) {
				randomDirection = getRandomDirection();
				xPos -= xIncrement;
				yPos -= yIncrement;
				InputGiven(randomDirection);
				return;

			}
		}

		transform.eulerAngles = forward;
		StartPos = EndPos;
		// Off-grid targets (an index outside the grid or a 0 cell) detach from the cube so the player
		// is not carried by it; Check_ForOutBoundry later ends the game at that spot.
		if(xPos<0 || yPos<0 || xPos>=Level_Generation.CubeArray.GetLength(0) || yPos>=Level_Generation.CubeArray.GetLength(1)) {
			transform.parent = null;
			EndPos += new Vector3(0.752f*xSign, 0.922f*ySign, 0.752f*zSign);
		}
		else if (Level_Generation.CubeArray[xPos, yPos] == 0) {
			transform.parent = null;
			EndPos += new Vector3(0.752f*xSign, 0.922f*ySign, 0.752f*zSign);
		}
		else {
			transform.parent = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild();
			EndPos = Level_Generation.Cube_ObjectArray[xPos, yPos].GetComponent<Cube>().getCubeChild().position +
				new Vector3(0, yPlayerDifference, 0);
		}
		// Resetting timer starts the hop that PlayerMovement flies next.
		timer = 0;
		PlayAnimation("Jump", 2);
		if (PlayerPrefs.GetInt("Sound", 1) == 1 && JumpSound)
			audio.PlayOneShot(JumpSound);
	}

	/// <summary>
	/// Accepts a move only while idle in NoUpdate, playing, not held and not rocketing.
	/// </summary>
	public void OnScreen_KeyBoard(string _input) {
		if (thisUpdate != NoUpdate || !Game_Manager.isGamePlaying || isCharacterFroze)
			return;

		if (isRocketPowerUp)
			return;
		InputGiven(_input);
		thisUpdate = PlayerMovement;
	}

	/// <summary>
	/// A drag over 20 pixels counts once per press. Nearly pure horizontal or vertical drags
	/// (normalized component above 0.99) give no move. Others map by quadrant: up-right to up,
	/// down-right to right, up-left to left, down-left to down.
	/// </summary>
	void GetInput_Mouse() {
		if (!Game_Manager.isGamePlaying)
			return;

		if (isRocketPowerUp)
			return;
		if (Input.GetMouseButtonDown(0)) {
			TouchStartPos = Input.mousePosition;
			takeInput = true;
		}
		else if (Input.GetMouseButton(0) && takeInput) {
			TouchCurrPos = Input.mousePosition;
			if (Vector3.Distance(TouchStartPos,TouchCurrPos)>20) {
				takeInput = false;
				Vector2 touchDist = TouchCurrPos-TouchStartPos;

				if (Mathf.Abs(touchDist.normalized.x) > 0.99) {
				}
				else if (Mathf.Abs(touchDist.normalized.y) > 0.99) {
				}
				else
				{
					if (Mathf.Sign(touchDist.x)>0) {
						if (Mathf.Sign(touchDist.y)>0)
							InputGiven("up");
						else
							InputGiven("right");
					}
					else {
						if (Mathf.Sign(touchDist.y)>0)
							InputGiven("left");
						else
							InputGiven("down");
					}
				}

				thisUpdate = PlayerMovement;
			}
		}

	}

	/// <summary>
	/// WASD counterpart of GetInput_Mouse, giving one move per key press.
	/// </summary>
	void GetInput_KeyBoard() {
		if (!Game_Manager.isGamePlaying)
			return;

		if (isRocketPowerUp)
			return;

		if (Input.GetKeyDown(KeyCode.A)) {
			InputGiven("left");
			thisUpdate = PlayerMovement;
		}
		else if (Input.GetKeyDown(KeyCode.D)) {
			InputGiven("right");
			thisUpdate = PlayerMovement;
		}
		else if (Input.GetKeyDown(KeyCode.W)) {
			InputGiven("up");
			thisUpdate = PlayerMovement;
		}
		else if (Input.GetKeyDown(KeyCode.S)) {
			InputGiven("down");
			thisUpdate = PlayerMovement;
		}
	}

	/// <summary>
	/// The row change depends on column parity. "left" from 2,3 goes to 1,3 and from 3,3 to 2,2;
	/// "right" from 2,3 goes to 3,4 and from 3,3 to 4,3.
	/// </summary>
	void InputGiven(string _input) {
		switch (_input){
		case "left":
			if(xPos%2==0)
				SetDirection(-1, 1, 1, -1, 0, new Vector3(0,315,0));
			else
				SetDirection(-1, 1, 1, -1, -1, new Vector3(0,315,0));
			break;
			
		case "right":
			if(xPos%2==0)
				SetDirection(1, -1, -1, 1, 1, new Vector3(0,135,0));
			else
				SetDirection(1, -1, -1, 1, 0, new Vector3(0,135,0));
			break;
			
		case "up":
			if(xPos%2==0)
				SetDirection(1, 1, 1, -1, 1, new Vector3(0,45,0));
			else
				SetDirection(1, 1, 1, -1, 0, new Vector3(0,45,0));
			break;
			
		case "down":
			if(xPos%2==0)
				SetDirection(-1, -1, -1, 1, 0, new Vector3(0,225,0));
			else
				SetDirection(-1, -1, -1, 1, -1, new Vector3(0,225,0));
			break;
		}

		// In the tutorial, each move is also reported to DemoManager until TutorialValueChange
		// clears the flag.
		if (isTutorial)
			DemoManager._instance.SwipePosition(_input);
	}

	/// <summary>
	/// A straight line from start to end plus an upward bump of height * sin(t * pi), which is 0 at
	/// both ends and full at t = 0.5. Start (0,0,0), end (1,0,0), height 1.5 and t 0.5 give (0.5,
	/// 1.5, 0).
	/// </summary>
	Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 travelDirection = end - start;
		Vector3 levelDirection = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += Mathf.Sin(t * Mathf.PI) * height * levelDirection.normalized;
		return result;
	}

	public void TutorialValueChange()
	{
		isTutorial = false;
	}
}

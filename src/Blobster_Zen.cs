/*
 * Drives one grid enemy that hops from cube to cube. Initilize places it on a cell and records it
 * in GridManager_Zen.EnemyVaules. From then on, Update runs whichever step method thisUpdate
 * holds, but only while GameManager_Zen.isGamePlaying. Each hop runs Character_Movement along a
 * parabola until timer reaches 1; then setNextStep picks the next cell by DirectionType, and
 * SetDirection starts the hop and updates EnemyVaules for the old and new cells. A Player_Zen stop
 * event, a freeze blast or leaving the grid replaces thisUpdate with a halt, a timed thaw, or a
 * sink followed by destruction.
 */
using UnityEngine;

public class Blobster_Zen : MonoBehaviour {

	delegate void ThisUpdate();
	/// <summary>
	/// Holds the current per-frame behaviour; null leaves the enemy idle, and each state method
	/// hands over by assigning the next one.
	/// </summary>
	ThisUpdate thisUpdate;
	
	public Vector3 StartPos;
	public Vector3 EndPos;
	/// <summary>
	/// Progress through the current hop or entry, counted from 0; it can overshoot 1 by one
	/// increment.
	/// </summary>
	public float timer;
	
	int xPos;
	int yPos;
	
	int oldXpos;
	int oldYpos;
	
	/// <summary>
	/// Used only by the Diagonal type to alternate steps. It starts null, so the first Diagonal
	/// step is the down step facing 225.
	/// </summary>
	string currentDir;
	string DirectionType = "";
	
	bool isCollidedWithPlayer = false;
	
	public Enemy_Generator_Zen _enemyGenerator;
	
	public GameObject deadParticlesPrefab;
	
	public GameObject shadowPrefab;
	GameObject _shadow;
	
	public AudioClip JumpSound;
	
	public int enemyNumber;
	
	public int iterationCount;
	
	public float yDifference = 0.5f;
	
	bool isFreezeBlast = false;
	
	public GameObject IceCube;
	
	void Start () {
	}
	
	void OnEnable(){
		Player_Zen._StopEnemy += StopMovement;
	}
	
	void OnDisable(){
		Player_Zen._StopEnemy -= StopMovement;
	}
	
	/// <summary>
	/// StartPos equals EndPos and timer is 0, so the first Character_Movement run is a bounce in
	/// place, up to 1.5 units and back, before the first real step is chosen.
	/// </summary>
	public void Initilize(int _xPos,int _yPos,string _directionType,int _enemyNumber){
		timer = 0;
		xPos = _xPos;
		yPos = _yPos;
		
		enemyNumber = _enemyNumber;
		
		if(xPos >= 0 && yPos >= 0){
			GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = enemyNumber;
		}
		
		transform.parent = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
		EndPos = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0,yDifference,0);
		DirectionType = _directionType;
		StartPos = EndPos;
		transform.position = EndPos;
		thisUpdate = Character_Movement;
	}
	
	/// <summary>
	/// The entry lerp uses whatever StartPos, EndPos and timer currently hold; none of them is set
	/// here.
	/// </summary>
	void AssignIntialUpdate(){
		if(GameManager_Zen.isGamePlaying){
			thisUpdate = initialMovement;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// While play is paused every state stops, including the sink and the rise, but Invoke
		// timers such as the thaw and the destroy keep running.
		if(!GameManager_Zen.isGamePlaying){
			return;
		}
		
		if(thisUpdate != null){
			thisUpdate();
		}
	}
	
	/// <summary>
	/// Only sets a flag; Character_Movement acts on it when the current hop ends.
	/// </summary>
	public void CollideWithPlayer(){
		isCollidedWithPlayer = true;
	}
	
	public void StopMovement(bool isLevelClear){
		// A pending thaw is dropped, so it cannot set the enemy moving again.
		CancelInvoke("DeactivateFreezeBlast");
		// On a level clear the enemy rises 0.2 units each frame and is destroyed after 3 seconds;
		// otherwise it just stands still.
		if(isLevelClear == true){
			Invoke("DestoryThis",3);
			thisUpdate = CharacterUp;
		}else{
			thisUpdate = null;
		}
		GetComponent<Animation>().Stop();
	}
	
	void PlayAnimation(string animationName, float animationSpeed){
		// Clip speed uses the same PowerUpManager.enemyPowerSpeed factor that scales the hop
		// timers, so the jump keeps pace with the hop.
		GetComponent<Animation>()[animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
		if(GetComponent<Animation>().isPlaying){
			GetComponent<Animation>().Stop();
		}
		GetComponent<Animation>().Play(animationName);
	}
	
	public void IntitateParticles(){
		GameObject deadParticles = Instantiate(deadParticlesPrefab) as GameObject;
		
		deadParticles.transform.position = transform.position + new Vector3(0,0.2f,0);
		Destroy(deadParticles,3);
		Leaderboard.ReportAchievement("destroy_any_enemy");
	}
	
	public void FreezeBlastCall(){
		isFreezeBlast = true;
	}
	
	/// <summary>
	/// Movement and the collider stay off for 3 seconds, until DeactivateFreezeBlast restores both
	/// and resumes hopping.
	/// </summary>
	void IntitateIceCube(){
		StopMovement(false);
		GetComponent<Collider>().enabled = false;
		IceCube.SetActive(true);
		Invoke("DeactivateFreezeBlast",3);
	}
	
	void DeactivateFreezeBlast(){
		IceCube.SetActive(false);
		isFreezeBlast = false;
		GetComponent<Collider>().enabled = true;
		thisUpdate = Character_Movement;
	}
	
	#region initialMovement
	void initialMovement(){
		
		if(timer < 1.0f)
		{
			// At 0.03 per frame and speed 1, timer passes 1 after about 34 frames. It is left at
			// or above 1, so the next Character_Movement frame picks a step at once.
			timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp(StartPos,EndPos,timer);
		}
		else
		{
			Destroy(_shadow);
			transform.tag = "BLOBSTER";
			if(isFreezeBlast){
				IntitateIceCube();
			}else{
				thisUpdate = Character_Movement;
			}
		}
	}
	
	int getIndexValue(int _xPos,int _yPos){
		
		int result = 0;
		
		// Missing keys read as 0, which Check_OutOfArea and SetDirection treat as no cube.
		if(GridManager_Zen.GridValues.TryGetValue(_xPos.ToString()+","+_yPos.ToString(),out result)){
			
			if(result != 0){
				return result;
			}else{
				return 0;
			}
		}else{
			return 0;
		}
	}
	
	void Character_Movement(){
		
		if(timer < 1.0f)
		{
			// At 0.014 per frame and speed 1, a hop takes 72 frames.
			timer += 0.014f * PowerUpManager.enemyPowerSpeed;
			
			transform.position = SampleParabola(StartPos,EndPos,1.5f,timer);
		}
		else
		{
			
			// Snaps to the cube's position as read now, not to the EndPos fixed when the hop
			// began; with no cube here it lands on EndPos.
			if(getIndexValue(xPos,yPos) != 0){
				transform.position =  GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0,yDifference,0);
			}else{
					transform.position = EndPos;
			}
			
			bool isOutOfArea = Check_OutOfArea();
			
			if(isOutOfArea){
				if(xPos >= 0 && yPos >= 0){
					GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = 50;
				}
				Invoke("DestoryThis",3);
				thisUpdate = CharacterOut;
			}else{
				
				// A player collision is acted on only at the end of a hop: the cell is marked
				// again with enemyNumber and the enemy halts there.
				if(isCollidedWithPlayer == true){
					if(xPos >= 0 && yPos >= 0){
						GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = enemyNumber;
					}
					StopMovement(false);
					return;
				}
				
				// Cleared first so that a DirectionType with no branch in setNextStep leaves the
				// enemy idle; SetDirection sets it again when a hop starts.
				thisUpdate = null;
				
				// Reset so that each new step gets three blocked attempts before GridOut.
				iterationCount = 0;
				
				// The freeze flag is checked only here and at the end of initialMovement, so a
				// freeze waits for the hop to finish. timer stays at or above 1, so after the thaw
				// the next frame picks a step at once.
				if(isFreezeBlast){
					IntitateIceCube();
				}else{
					setNextStep();
					timer = 0;
				}
			}
		}
	}
	
	void setNextStep(){
		
		if(DirectionType == "Horizontal"){
			
			// The row change for a direction depends on column parity. For example, Horizontal
			// goes from (2,3) to (3,4), but from (3,3) to (4,3).
			if(xPos % 2 == 0){
				SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
			}else{
				SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
			}
		}else if(DirectionType == "Vertical"){
			
			if(xPos % 2 == 0){
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
			}else{
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
			}
		}else if(DirectionType == "Diagonal"){
			if(currentDir == "down"){
				currentDir = "right";
				
				if(xPos % 2 == 0){
					SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
				}else{
					SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
				}
				
			}else{
				currentDir = "down";
				
				if(xPos % 2 == 0){
					SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
				}else{
					SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
				}
			}
		} else if(DirectionType == "Random") {
			
			// Integer Range gives 0 to 3. The two extra choices step to xPos-1, facing 315 and 45.
			var randomDirection = Random.Range(0,4);
			
			//Horizontal -
			if(randomDirection == 0){
				if(xPos % 2 == 0){
					SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
				}else{
					SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
				}
			}else if(randomDirection == 1){
				if(xPos % 2 == 0){
					SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
				}else{
					SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
				}
			}else if(randomDirection == 2){
				if(xPos % 2 == 0){
					SetDirection(-1,1,1,-1,0,new Vector3(0,315,0));
				}else{
					SetDirection(-1,1,1,-1,-1,new Vector3(0,315,0));
				}
			}else if(randomDirection == 3){
				if(xPos % 2 == 0){
					SetDirection(1,1,1,-1,1,new Vector3(0,45,0));
				}else{
					SetDirection(1,1,1,-1,0,new Vector3(0,45,0));
				}
			}
			
		}else if(DirectionType == "GridOut"){
			
			Debug.Log("call");
			StopMovement(false);
		}
	}
	
	/// <summary>
	/// A blocked target switches DirectionType and retries through setNextStep, adding 1 to
	/// iterationCount each time. A Random enemy blocked every time goes Random, Horizontal,
	/// Vertical, then GridOut, and stops.
	/// </summary>
	public void SetDirection(int xSign,int ySign,int zSign,int xIncrement,int yIncrement,Vector3 forward){
		
		oldXpos = xPos;
		oldYpos = yPos;
		
		xPos = xPos + xIncrement;
		yPos = yPos + yIncrement;

		// A cell blocks when its grid value is 1 and its enemy value is anything other than the 50
		// this class writes to cells it leaves.
		if(getIndexValue(xPos,yPos) == 1 && GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] != 50){
			
			xPos = oldXpos;
			yPos = oldYpos;

			// The switch is kept, so a Diagonal or Random enemy that is blocked once moves as
			// Horizontal from then on.
			if(DirectionType != "Horizontal" && DirectionType != "Vertical"){
				DirectionType = "Horizontal";
			}else if(DirectionType == "Horizontal"){
				DirectionType = "Vertical";
			} else if(DirectionType == "Vertical"){
				DirectionType = "Horizontal";
			}

			iterationCount += 1;

			if(iterationCount >= 3){
				DirectionType = "GridOut";
			}

			setNextStep();
			return;
		}
		
		StartPos = EndPos;
		
		// With no cube at the target, the enemy is unparented and EndPos moves by a fixed world
		// offset whose direction comes from the three signs. At the end of that hop
		// Check_OutOfArea is true and the enemy sinks.
		if(xPos < 0 || yPos < 0){
			transform.parent = null;
			EndPos += new Vector3(0.752f *xSign, 0.922f*ySign, 0.752f *zSign);
		}else{
			
			if(getIndexValue(xPos,yPos) == 0){
				transform.parent = null;
				EndPos += new Vector3(0.752f *xSign, 0.922f*ySign, 0.752f *zSign);
			}else{
				transform.parent = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
				EndPos = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0,yDifference,0);
			}
		}
		
		timer = 0;
		transform.eulerAngles = forward;
		thisUpdate = Character_Movement;
		PlayAnimation("Jump",1.0f);
		if(PlayerPrefs.GetInt("Sound",1) == 1){
			if(JumpSound){
				GetComponent<AudioSource>().PlayOneShot(JumpSound);
			}
		}
		// The new cell receives enemyNumber, then the vacated cell is set to 50.
		if(xPos >= 0 && yPos >= 0){
			GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = enemyNumber;
		}
		GridManager_Zen.EnemyVaules[oldXpos.ToString()+","+oldYpos.ToString()] = 50;
	}
	
	bool Check_OutOfArea(){
		
		if(getIndexValue(xPos,yPos) == 0){
			return true;
		}
		return false;
	}
	
	void CharacterOut(){
		// Moves 0.2 units per frame while the game plays, until DestoryThis runs three seconds
		// later.
		transform.position -= new Vector3(0,0.2f,0);
	}
	
	void CharacterUp(){
		transform.position += new Vector3(0,0.2f,0);
	}
	
	/// <summary>
	/// Runs by Invoke after a sink or a level clear. Writing 50 means the cell no longer blocks
	/// other enemies' moves.
	/// </summary>
	public void DestoryThis(){
		if(xPos >= 0 && yPos >= 0){
			GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = 50;
		}
		if(_shadow){
			Destroy(_shadow);
		}
		Destroy(gameObject);
	}
	
	private Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
	{
	    // Straight-line interpolation plus sin(t·π)·height upward. The offset is 0 at t of 0 and 1
	    // and peaks at t 0.5, 1.5 units above the midpoint for a hop.
	    Vector3 travelDirection = end - start;
	    Vector3 result = start + t * travelDirection;
	    result += Mathf.Sin(t * Mathf.PI) * height * Vector3.up.normalized;
	    return result;
	}
	#endregion
}

/*
 * An enemy that drops onto a cell of a staggered grid and then hops from cell to cell. The grid
 * lives in Level_Generation's static arrays, and each hop is picked by a direction type. Control
 * runs through a swappable per-frame delegate: Initilize schedules initialMovement, the drop; that
 * hands off to Character_Movement, the arc of a hop. On landing, setNextStep chooses a move and
 * SetDirection claims the target cell in EnemyGridArray before starting the next arc. Stepping off
 * the board or onto an empty cell switches the delegate to CharacterOut, a fall that ends in
 * DestoryThis. Player stop events, freeze blasts and player collisions interrupt the cycle, and
 * cell occupancy is shared with the other enemies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Slicer : MonoBehaviour {
	/// <summary>
	/// The current per-frame behaviour; null leaves the enemy idle while the game still runs.
	/// </summary>
	delegate void ThisUpdate();
	ThisUpdate thisUpdate;
	public Vector3 StartPos,EndPos;
	public float timer;
	/// <summary>
	/// xPos indexes the first dimension of the grid arrays (row) and yPos the second (column); the
	/// parity of xPos decides which column offsets the diagonal neighbours have.
	/// </summary>
	int xPos,yPos,oldXpos,oldYpos;
	/// <summary>
	/// currentDir is used only by the Diagonal type, to alternate between the two downward moves.
	/// </summary>
	string currentDir,DirectionType;
	bool isCollidedWithPlayer;
	public Enemy_Generator _enemyGenerator;
	
	public GameObject shadowPrefab;
	GameObject _shadow;
	public AudioClip JumpSound;
	/// <summary>
	/// iterationCount counts rejected moves within one choice; after three rejections the enemy is
	/// sent off the board.
	/// </summary>
	public int enemyNumber,iterationCount;
	public float yDifference;
	
	public GameObject deadParticlesPrefab;
	
	/// <summary>
	/// The flag takes effect only when a drop or hop lands, so a freeze never interrupts a jump
	/// midway.
	/// </summary>
	bool isFreezeBlast;
	public GameObject IceCube;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps disabled or destroyed enemies out of
	/// the Player stop event.
	/// </summary>
	void OnEnable(){
		Player._StopEnemy += StopMovement;
	}
	
	void OnDisable(){
		Player._StopEnemy -= StopMovement;
	}
	
	/// <summary>
	/// The starting cell must lie on the grid: Cube_ObjectArray is indexed below with no bounds
	/// check, unlike EnemyGridArray.
	/// </summary>
	public void Initilize(int _xPos,int _yPos,string _directionType,int _enemyNumber){
		timer = 0;
		xPos = _xPos;
		yPos = _yPos;
		enemyNumber = _enemyNumber;
		
		if(xPos >= 0 && yPos >= 0)
		Level_Generation.EnemyGridArray[xPos,yPos] = enemyNumber;
		
		// The drop starts 8 units above the cube and ends yDifference above its child transform;
		// parenting makes the enemy follow that child if it moves.
		StartPos = Level_Generation.Cube_ObjectArray[xPos,yPos].transform.position + new Vector3(0,8,0);
		transform.parent = Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().getCubeChild();
		EndPos = Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0,yDifference,0);
		DirectionType = _directionType;
		
		// For Instantiate shadow
		_shadow = Instantiate(shadowPrefab) as GameObject;
		Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().setShadowPos(_shadow);
		
		// If the game is not playing when this fires, thisUpdate stays null and the enemy never
		// starts.
		Invoke("AssignIntialUpdate",0.5f);
		// Ten seconds after setup, any direction type is replaced by Diagonal.
		Invoke("ChangeDirectionType",10);
	}
	
	public void ChangeDirectionType(){
		DirectionType = "Diagonal";
	}
	
	void AssignIntialUpdate(){
		if(Game_Manager.isGamePlaying)
		thisUpdate = initialMovement;
	}
	
	// Update is called once per frame
	void Update () {
		
		// While the game is paused or over, no behaviour runs, so timers and movement simply halt.
		if(!Game_Manager.isGamePlaying){return;}
		
		if(thisUpdate != null){
			thisUpdate();
		}

	}
	
	/// <summary>
	/// The current hop still finishes; Character_Movement then freezes the enemy on landing, and
	/// the object is destroyed 3.1 seconds after the collision.
	/// </summary>
	public void CollideWithPlayer(){
		isCollidedWithPlayer = true;
		Invoke("DestoryThis",3.1f);
	}
	
	/// <summary>
	/// A cleared level makes the enemy fall away; any other stop just freezes it in place. A pending
	/// thaw is cancelled so it cannot restart hopping.
	/// </summary>
	void StopMovement(bool isLevelClear){
		
		if(isLevelClear){
			thisUpdate = CharacterOut;
		}else{
		thisUpdate = null;
		}
		
		CancelInvoke("DeactivateFreezeBlast");
		animation.Stop();
	}
	
	void PlayAnimation(string animationName,float animationSpeed){
		
		// Animation speed uses the same power-up multiplier as the movement timers, so jumps stay
		// in step with the arc.
		animation[animationName].speed = animationSpeed * PowerUpManager.enemyPowerSpeed;
	
		if(animation.isPlaying)
		animation.Stop();
	
		animation.Play(animationName);
	}
	
	/// <summary>
	/// Only raises the flag; the ice cube appears at the next landing.
	/// </summary>
	public void FreezeBlastCall(){
		isFreezeBlast = true;
	}
	
	/// <summary>
	/// The timer is left at 1 or more, so when DeactivateFreezeBlast restores Character_Movement,
	/// the next frame goes straight to landing and picks a new step.
	/// </summary>
	void IntitateIceCube(){
		StopMovement(false);
		collider.enabled = false;
		IceCube.SetActive(true);
		Invoke("DeactivateFreezeBlast",3);
	}
	
	void DeactivateFreezeBlast(){
		IceCube.SetActive(false);
		isFreezeBlast = false;
		collider.enabled = true;
		thisUpdate = Character_Movement;
	}
	
	void initialMovement(){
		if(timer < 1.0f){
			// Frame-based: at multiplier 1, the drop takes 34 frames, since 34 × 0.03 = 1.02.
			timer += 0.03f * PowerUpManager.enemyPowerSpeed;
			transform.position = Vector3.Lerp(StartPos,EndPos,timer);
		}else{
			// The tag is set only on landing, so the enemy carries no SLICER tag while it drops.
			transform.tag = "SLICER";
			Destroy(_shadow);
			
			if(isFreezeBlast){
				IntitateIceCube();
			}else{
			thisUpdate = Character_Movement;
			}
		}
	}
	
	void Character_Movement(){
		if(timer < 1.0f){
			// At multiplier 1, a hop lasts 100 frames along an arc 1.5 units high.
			timer += 0.01f * PowerUpManager.enemyPowerSpeed;
			transform.position = SampleParabola(StartPos,EndPos,1.5f,timer);
		}else{
			// On a live cube, the enemy snaps to the cube child's current position rather than the
			// stored EndPos, in case the cube has moved.
			if(xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.CubeArray[xPos,yPos] != 0){
				transform.position = Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0,yDifference,0);
			}else{
				transform.position = EndPos;
			}
			
			bool _result;
			_result = Check_OutOfArea();
			if(_result){
				// Landing on an empty but in-bounds cell releases it, so other enemies can move
				// there.
				if(xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
				Level_Generation.EnemyGridArray[xPos,yPos] = 50;
				thisUpdate = CharacterOut;
			}else{
				if(isCollidedWithPlayer){
					if(xPos >= 0 && yPos >= 0)
					Level_Generation.EnemyGridArray[xPos,yPos] = enemyNumber;
					StopMovement(false);
				}else{
					// Cleared first because SetDirection sets it again only when a move is
					// accepted.
					thisUpdate = null;
					iterationCount = 0;
					
					if(isFreezeBlast){
						IntitateIceCube();	
					}else{
						setNextStep();
						timer = 0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rows are staggered, so a diagonal step's column change depends on row parity: down-right
	/// adds 1 to the column on even rows and 0 on odd rows. The first three SetDirection arguments
	/// give the world offset for steps off the board, the next two the row and column change, and
	/// the last the facing.
	/// </summary>
	void setNextStep(){
		if(DirectionType == "Horizontal"){
			if(xPos % 2 == 0)
			SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
			else
			SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
		}else if(DirectionType == "Vertical"){
			if(xPos % 2 == 0)
			SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
			else
			SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
		}else if(DirectionType == "Diagonal"){
			if(currentDir == "down"){
				currentDir = "right";
				if(xPos % 2 == 0)
				SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
				else
				SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
			}else{
				currentDir = "down";
				if(xPos % 2 == 0)
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
				else
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
			}
		}else if(DirectionType == "Random"){
			// The integer overload excludes the upper bound, giving 0 to 3, one for each diagonal.
			int _randomDir = UnityEngine.Random.Range(0,4);
			if(_randomDir == 0){
				if(xPos % 2 == 0)
				SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
				else
				SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
			}else if(_randomDir == 1){
				if(xPos % 2 == 0)
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
				else
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
			}else if(_randomDir == 2){
				if(xPos % 2 == 0)
				SetDirection(-1,1,1,-1,0,new Vector3(0,315,0));
				else
				SetDirection(-1,1,1,-1,-1,new Vector3(0,315,0));
			}else if(_randomDir == 3){
				if(xPos % 2 == 0)
				SetDirection(1,1,1,-1,1,new Vector3(0,45,0));
				else
				SetDirection(1,1,1,-1,0,new Vector3(0,45,0));
			}
		}else if(DirectionType == "Follow"){
			string _input;
			_input = _enemyGenerator.getPlayerIndex();
			string _direction;
			// Reads the player's row and column as single digits at characters 0 and 2 by
			// subtracting the code of '0', so "3,4" gives row 3, column 4.
			_direction = FindAroundGrids(xPos,yPos,Convert.ToInt32(_input[0])-48,Convert.ToInt32(_input[2])-48);
			string[] rowAndColumn;
			rowAndColumn = _direction.Split(',');
			GetRotationAndCordinates(Convert.ToInt32(rowAndColumn[0]),Convert.ToInt32(rowAndColumn[1]));
		}else if(DirectionType == "GridOut"){
			// GridOut jumps straight past the last row in one hop: with 6 rows and xPos 2, the
			// move is 6 - 2 = 4 rows, and the x and z offsets scale by the same 4.
			int _moveVal = Level_Generation.CubeArray.GetLength(0) - xPos;
			SetDirection(1,1,-1 * _moveVal,_moveVal,1,new Vector3(0,135,0));
		}
	}
	
	/// <summary>
	/// Maps a row and column offset from FindAroundGrids to a move; each offset it can return
	/// matches one case for its row parity.
	/// </summary>
	void GetRotationAndCordinates(int thisRow,int thisColumn){
		if(xPos % 2 == 0){
			if(thisRow == 1 && thisColumn == 1){
				//Down Right
				SetDirection(1,-1,-1,1,1,new Vector3(0,135,0));
			}else if(thisRow == 1 && thisColumn == 0){
				//Down Left
				SetDirection(-1,-1,-1,1,0,new Vector3(0,225,0));
			}else if(thisRow == -1 && thisColumn == 0){
				//Up Left
				SetDirection(-1,1,1,-1,0,new Vector3(0,315,0));
			}else if(thisRow == -1 && thisColumn == 1){
			//Up Right
				SetDirection(1,1,1,-1,1,new Vector3(0,45,0));
			}
		}else{
			if(thisRow == 1 && thisColumn == 0){
				//Down Right
				SetDirection(1,-1,-1,1,0,new Vector3(0,135,0));
			}else if(thisRow == 1 && thisColumn == -1){
				//Down Left
				SetDirection(-1,-1,-1,1,-1,new Vector3(0,225,0));
			}else if(thisRow == -1 && thisColumn == -1){
				//Up Left
				SetDirection(-1,1,1,-1,-1,new Vector3(0,315,0));
			}else if(thisRow == -1 && thisColumn == 0){
			//Up Right
				SetDirection(1,1,1,-1,0,new Vector3(0,45,0));
			}
		}
	}
	
	/// <summary>
	/// Lists the diagonal neighbours whose CubeArray value is 1 or 2 and scores each by
	/// row-plus-column distance to the player. Occupancy is not checked here; SetDirection handles
	/// that.
	/// </summary>
	string FindAroundGrids(int thisRow,int thisColumn,int playerRow,int playerColumn){
		List<string> candidates = new List<string>();
		int distance;
		
		if(thisRow % 2 == 0){
			if((thisRow+1 < Level_Generation.CubeArray.GetLength(0) && thisRow+1 >= 0) && (thisColumn+1 < Level_Generation.CubeArray.GetLength(1) && thisColumn+1 >= 0)){
				if(Level_Generation.CubeArray[thisRow + 1,thisColumn + 1] == 1 || Level_Generation.CubeArray[thisRow + 1,thisColumn + 1] == 2){
					distance = Mathf.Abs(((thisRow+1) - playerRow))+Mathf.Abs(((thisColumn+1) - playerColumn));
					candidates.Add(1.ToString()+","+1.ToString()+","+distance.ToString());
				}
			}
			
			if((thisRow-1 < Level_Generation.CubeArray.GetLength(0) && thisRow-1 >= 0) && (thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)){
				if(Level_Generation.CubeArray[thisRow-1,thisColumn] == 1 || Level_Generation.CubeArray[thisRow-1,thisColumn] == 2){
					distance = Mathf.Abs(((thisRow-1) - playerRow))+Mathf.Abs(((thisColumn) - playerColumn));
					candidates.Add((-1).ToString()+","+0.ToString()+","+distance.ToString());
				}
			}
			
			if((thisRow+1 < Level_Generation.CubeArray.GetLength(0) && thisRow+1 >= 0) && (thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)){
				if(Level_Generation.CubeArray[thisRow+1,thisColumn] == 1 || Level_Generation.CubeArray[thisRow+1,thisColumn] == 2){
					distance = Mathf.Abs(((thisRow+1) - playerRow))+Mathf.Abs(((thisColumn) - playerColumn));
					candidates.Add(1.ToString()+","+0.ToString()+","+distance.ToString());
				}
			}
			
			if((thisRow-1 < Level_Generation.CubeArray.GetLength(0) && thisRow-1 >= 0) && (thisColumn+1 < Level_Generation.CubeArray.GetLength(1) && thisColumn+1 >= 0)){
				if(Level_Generation.CubeArray[thisRow-1,thisColumn+1] == 1 || Level_Generation.CubeArray[thisRow-1,thisColumn+1] == 2){
					distance = Mathf.Abs(((thisRow-1) - playerRow))+Mathf.Abs(((thisColumn+1) - playerColumn));
					candidates.Add((-1).ToString()+","+1.ToString()+","+distance.ToString());
				}
			}
			
		}else{
			
			if((thisRow+1 < Level_Generation.CubeArray.GetLength(0) && thisRow+1 >= 0) && (thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)){
				if(Level_Generation.CubeArray[thisRow+1,thisColumn] == 1 || Level_Generation.CubeArray[thisRow+1,thisColumn] == 2){
					distance = Mathf.Abs(((thisRow+1) - playerRow))+Mathf.Abs(((thisColumn) - playerColumn));
					candidates.Add(1.ToString()+","+0.ToString()+","+distance.ToString());
				}
			}
			
			if((thisRow-1 < Level_Generation.CubeArray.GetLength(0) && thisRow-1 >= 0) && (thisColumn-1 < Level_Generation.CubeArray.GetLength(1) && thisColumn-1 >= 0)){
				if(Level_Generation.CubeArray[thisRow-1,thisColumn-1] == 1 || Level_Generation.CubeArray[thisRow-1,thisColumn-1] == 2){
					distance = Mathf.Abs(((thisRow-1) - playerRow))+Mathf.Abs(((thisColumn-1) - playerColumn));
					candidates.Add((-1).ToString()+","+(-1).ToString()+","+distance.ToString());
				}
			}
			
			if((thisRow+1 < Level_Generation.CubeArray.GetLength(0) && thisRow+1 >= 0) && (thisColumn-1 < Level_Generation.CubeArray.GetLength(1) && thisColumn-1 >= 0)){
				if(Level_Generation.CubeArray[thisRow+1,thisColumn-1] == 1 || Level_Generation.CubeArray[thisRow+1,thisColumn-1] == 2){
					distance = Mathf.Abs(((thisRow+1) - playerRow))+Mathf.Abs(((thisColumn-1) - playerColumn));
					candidates.Add(1.ToString()+","+(-1).ToString()+","+distance.ToString());
				}
			}
			
			if((thisRow-1 < Level_Generation.CubeArray.GetLength(0) && thisRow-1 >= 0) && (thisColumn < Level_Generation.CubeArray.GetLength(1) && thisColumn >= 0)){
				if(Level_Generation.CubeArray[thisRow-1,thisColumn] == 1 || Level_Generation.CubeArray[thisRow-1,thisColumn] == 2){
					distance = Mathf.Abs(((thisRow-1) - playerRow))+Mathf.Abs(((thisColumn) - playerColumn));
					candidates.Add((-1).ToString()+","+0.ToString()+","+distance.ToString());
				}
			}
		}
		
		// Worked example: at row 2, column 3 with the player at row 5, column 3, the neighbours
		// score (3,4)=3, (1,3)=4, (3,3)=2 and (1,4)=5, so "1,0" (down-left) wins.
		string[] steps = new string[candidates.Count];
		int[] distances = new int[candidates.Count];
		string[] _splitedVal;
		for(int i=0;i<candidates.Count;i++){
			_splitedVal = candidates[i].Split(',');
			distances[i] = Convert.ToInt32(_splitedVal[2]);
			steps[i] = _splitedVal[0] + "," + _splitedVal[1];
		}
		
		// Sorts steps by distance; this sort is unstable, so among equal distances the winner is
		// not fixed by insertion order.
		Array.Sort(distances,steps);
		
		// With no walkable neighbour the down-right step is taken, which leaves the board.
		return steps.Length > 0 ? steps[0] : (thisRow % 2 == 0 ? "1,1" : "1,0");
	}
	
	/// <summary>
	/// A rejected move cycles the type: any type other than Horizontal or Vertical becomes
	/// Horizontal, and those two then alternate. The third rejection switches to GridOut, whose
	/// step always leaves the board and is accepted, which ends the recursion. The changed type
	/// persists for later hops.
	/// </summary>
	public void SetDirection(int xSign,int ySign,int zSign,int xIncrement,int yIncrement,Vector3 forward){
		oldXpos = xPos;
		oldYpos = yPos;
		
		xPos += xIncrement;
		yPos += yIncrement;
		
		
		// EnemyGridArray uses 50 as the free-cell marker; any other value means another enemy (or
		// this one) holds the target, so the step is undone and another direction type is tried.
		// A step off the grid, as every GridOut step is, is always taken.
		if(xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1) && Level_Generation.EnemyGridArray[xPos,yPos] != 50){
			xPos = oldXpos;
			yPos = oldYpos;
			if(DirectionType != "Horizontal" && DirectionType != "Vertical"){
				DirectionType = "Horizontal";
			}else if(DirectionType == "Horizontal"){
				DirectionType = "Vertical";
			}else if(DirectionType == "Vertical"){
				DirectionType = "Horizontal";
			}
			iterationCount++;
			if(iterationCount >= 3){
				DirectionType = "GridOut";
			}
			setNextStep();
		}else{
			// The next arc starts from the previous target rather than the current transform
			// position.
			StartPos = EndPos;
			
			if(xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1))
			{
				transform.parent = null;
				
				// Off the grid there is no cube to aim at, so the target moves by a fixed world
				// offset per cell, with signs set by the chosen direction.
				EndPos += new Vector3(0.752f * xSign,0.922f * ySign,0.752f * zSign);
			}else if(Level_Generation.CubeArray[xPos,yPos] == 0){
				transform.parent = null;
				
				EndPos += new Vector3(0.752f * xSign,0.922f * ySign,0.752f * zSign);
			}else{
			transform.parent = Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().getCubeChild();
			EndPos = Level_Generation.Cube_ObjectArray[xPos,yPos].GetComponent<Cube>().getCubeChild().position + new Vector3(0,yDifference,0);
			}
			timer = 0;
			transform.eulerAngles = forward;
			thisUpdate = Character_Movement;
			PlayAnimation("Jump",0.55f);
			// Sound is on unless the stored preference is set to something other than 1.
			if(PlayerPrefs.GetInt("Sound",1) == 1 && JumpSound)
			audio.PlayOneShot(JumpSound);
			
			if(xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
			Level_Generation.EnemyGridArray[xPos,yPos] = enemyNumber;
			
			
			// The cell being left is indexed without a bounds check, so it must be on the grid,
			// which holds since off-grid cells are never left this way.
			Level_Generation.EnemyGridArray[oldXpos,oldYpos] = 50;
		}
	}
	
	/// <summary>
	/// A cell counts as out of the area when it is outside the array bounds or its CubeArray value
	/// is 0, meaning no cube.
	/// </summary>
	bool Check_OutOfArea(){
		if(xPos < 0 || yPos < 0 || xPos >= Level_Generation.CubeArray.GetLength(0) || yPos >= Level_Generation.CubeArray.GetLength(1)){return true;}
		if(Level_Generation.CubeArray[xPos,yPos] == 0){return true;}
		return false;
	}
	
	void CharacterOut(){
		// Falls 0.2 units per frame and is destroyed once below a height of -20.
		transform.position -= new Vector3(0,0.2f,0);
		if(transform.position.y < -20f)
		DestoryThis();
	}
	
	/// <summary>
	/// The particles spawn just above the enemy and remove themselves after 3 seconds.
	/// </summary>
	public void IntitateParticles(){
		GameObject _deadParticles = Instantiate(deadParticlesPrefab) as GameObject;
		_deadParticles.transform.position = transform.position + new Vector3(0,0.2f,0);
		Destroy(_deadParticles,3f);
		Leaderboard.ReportAchievement("destroy_any_enemy");
		
	}
	
	/// <summary>
	/// Releases the current cell if it is on the grid. The shadow still exists only if the drop
	/// never landed.
	/// </summary>
	public void DestoryThis(){
		if(xPos >= 0 && yPos >= 0 && xPos < Level_Generation.CubeArray.GetLength(0) && yPos < Level_Generation.CubeArray.GetLength(1))
		Level_Generation.EnemyGridArray[xPos,yPos] = 50;
		
		if(_shadow)
		Destroy(_shadow);
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Linear interpolation from start to end plus an upward bump of sin(tπ) × height. The bump is
	/// 0 at t = 0 and t = 1 and peaks at t = 0.5, where it adds the full height above the midpoint.
	/// </summary>
	Vector3 SampleParabola(Vector3 start,Vector3 end,float height,float t){
		Vector3 travelDirection = end - start;
		Vector3 levelDirection = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += Mathf.Sin(t * Mathf.PI) * height * levelDirection.normalized;
		return result;
	}
	
	
}

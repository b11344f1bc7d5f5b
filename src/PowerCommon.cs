/*
 * Places a power-up on a grid cell. Initialize parents it to that cell's Cube_Zen child,
 * yDifference above it, and writes _powerNumber into GridManager_Zen.EnemyVaules under the cell's
 * key. It then starts a one-second tween. DestroyThis writes 50 back to that key if the cell is in
 * GridValues, then destroys the object.
 */
using UnityEngine;

public class PowerCommon : MonoBehaviour {
	
	private int xPos;
	private int yPos;
	private int powerNumber;
	public Power_Generator_Zen _powerGenerator;
	public float yDifference;
	void Start () {
	
	}
	
	public void Initialize(int _xPos , int _yPos , int _powerNumber) {
		xPos =_xPos;
		yPos =_yPos;
		powerNumber  = _powerNumber;
		// Cells are keyed by "x,y" strings; for example cell (3,5) is "3,5", and that key must
		// exist in GridObjects.
		transform.parent = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild();
		transform.position = GridManager_Zen.GridObjects[xPos.ToString()+","+yPos.ToString()].GetComponent<Cube_Zen>().getCubeChild().position + new Vector3(0,yDifference,0) ;
		GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = _powerNumber;
		EnableTween();
	}
	
	private void EnableTween() {
		TweenPosition _tween = GetComponent<TweenPosition>();
		_tween.from = transform.localPosition;
		// The tween moves the object 0.5 along local z over 1 second from where it was placed.
		_tween.to = transform.localPosition+ new Vector3(0,0,0.5f);
		_tween.duration =1 ;
		_tween.enabled = true;
	}
	
	private bool isValidIndex(int _xPos , int _yPos) {
		int value = 0; 
		// Only the key's presence in GridValues matters; the value read out is unused.
		if(GridManager_Zen.GridValues.TryGetValue(_xPos.ToString()+","+_yPos.ToString() , out value)) {
			return true;
		}
		return false;
	}
	
	public void DestroyThis() {
		if(isValidIndex(xPos,yPos)) {
			GridManager_Zen.EnemyVaules[xPos.ToString()+","+yPos.ToString()] = 50;
		}
		Destroy(gameObject);
	}
}

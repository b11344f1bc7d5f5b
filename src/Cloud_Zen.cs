/*
 * Moves a cloud left to right from x -13 to 13, rising 9 units from a random height of -7 to 4 and
 * keeping its z. OnTweenOver picks new values and restarts the pass.
 */
using UnityEngine;

public class Cloud_Zen : MonoBehaviour {

	private TweenPosition _tweenPosition;
	// Use this for initialization
	void Start () {
		_tweenPosition = GetComponent<TweenPosition>();
		
		int _yPos = Random.Range(-7 , 5);
		_tweenPosition.from = new Vector3(-13 , _yPos , transform.localPosition.z);
		_tweenPosition.to = new Vector3(13 , _yPos + 9 , transform.localPosition.z);
		_tweenPosition.duration = Random.Range(15,29);
		// Only the first pass starts partway along the path, so clouds are already spread out at
		// load.
		_tweenPosition.tweenFactor = Random.Range(0.2f,0.9f);
		_tweenPosition.enabled = true;
	}
	
	public void OnTweenOver() { 
		int _yPos = Random.Range(-7 , 5);
		_tweenPosition.from = new Vector3(-13 , _yPos , transform.localPosition.z);
		_tweenPosition.to = new Vector3(13 , _yPos + 9 , transform.localPosition.z);
		_tweenPosition.duration = Random.Range(15,29);
		_tweenPosition.tweenFactor = 0;
		_tweenPosition.enabled = true;
	}
	
}

/*
 * Flies a bird right to left on a TweenPosition from x 13 to x -13, dropping 9 units, with a
 * random scale and height. OnTweenOver picks new values and starts the next pass from the
 * beginning.
 */
using UnityEngine;

public class Bird_Zen : MonoBehaviour {
	private TweenPosition _tweenPosition;

	// Use this for initialization
	void Start () {
		float _scale = Random.Range(0.3f , 0.5f);
		transform.localScale = new Vector3(_scale,_scale , _scale);
		_tweenPosition  = GetComponent<TweenPosition>();

		// Random.Range with ints excludes the upper bound, so the height is -2 through 7 and the
		// duration is 8 through 11.
		int _yPos = Random.Range(-2 , 8);
		_tweenPosition.from = new Vector3(13 , _yPos , transform.localPosition.z);
		_tweenPosition.to = new Vector3(-13 , _yPos - 9 , transform.localPosition.z);
		_tweenPosition.duration = Random.Range(8,12);
		// The first pass starts partway along its path so birds do not all enter together; later
		// passes start at factor 0.
		_tweenPosition.tweenFactor = Random.Range(0.2f,0.9f);
		_tweenPosition.enabled = true;
	}

	public void OnTweenOver() { 
		float _scale = Random.Range(0.3f , 0.5f);
		transform.localScale = new Vector3(_scale,_scale , _scale);

		int _yPos = Random.Range(-2 , 8);
		_tweenPosition.from = new Vector3(13 , _yPos , transform.localPosition.z);
		_tweenPosition.to = new Vector3(-13 , _yPos - 9 , transform.localPosition.z);
		_tweenPosition.duration = Random.Range(8,12);
		_tweenPosition.tweenFactor = 0;
		_tweenPosition.enabled = true;
	}
}

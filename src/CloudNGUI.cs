/*
 * Drifts an NGUI cloud from x -353 to 353 while it rises 338 units, with a random height and a
 * scale of 1 to 1.7. OnTweenOver re-randomizes and restarts from factor 0.
 */
using UnityEngine;

public class CloudNGUI : MonoBehaviour {
	private TweenPosition _tweenPosition;
	// Use this for initialization
	void Start () {
		_tweenPosition = GetComponent<TweenPosition>();
		int _yPos = Random.Range(-350 , 235);
		_tweenPosition.from = new Vector3(-353 , _yPos , 0);
		_tweenPosition.to = new Vector3(353 , _yPos + 338, 0);
		// The integer Range excludes 29, so the duration is 15 to 28 seconds.
		_tweenPosition.duration = Random.Range(15,29);
		_tweenPosition.tweenFactor = Random.Range(0.2f,0.9f);
		_tweenPosition.enabled = true;
		
		
		float _scale = Random.Range(1f,1.7f);
		transform.localScale = new Vector3(_scale,_scale,_scale);
	}
	
	public void OnTweenOver() { 
		int _yPos = Random.Range(-350 , 235);
		_tweenPosition.from = new Vector3(-353 , _yPos , 0);
		_tweenPosition.to = new Vector3(353 , _yPos + 338, 0);
		_tweenPosition.duration = Random.Range(15,29);
		_tweenPosition.tweenFactor = 0;
		_tweenPosition.enabled = true;
		
		float _scale = Random.Range(1f,1.7f);
		transform.localScale = new Vector3(_scale,_scale,_scale);
	}
}

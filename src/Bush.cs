/*
 * Plays a bush's TweenPosition from its start. After each run it parks the bush far below view for
 * 5 to 8 seconds, then replays.
 */
using UnityEngine;

public class Bush : MonoBehaviour {

	private TweenPosition _tweenPos;
	
	// Use this for initialization
	void Start () {
		EnableTween();
	}
	
	void EnableTween(){
		if(!_tweenPos){
			_tweenPos = GetComponent<TweenPosition>();
		}
		_tweenPos.tweenFactor = 0;
		_tweenPos.enabled = true;
	}
	
	public void OnTweenOver()
	{
		GetComponent<TweenPosition>().enabled = false;
		transform.position = new Vector3(0,-100,0);
		Invoke("EnableTween",Random.Range(5,9));
	}
}

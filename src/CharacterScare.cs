/*
 * Scripted hop sequence. When the position tween ends, the character lands on the first cube,
 * idles, then hops in Update along a fixed chain of positions. It presses and recolors each cube
 * it reaches. At the end it starts an idle/blink loop and calls _intialAnim.CharacterDown. state
 * indexes both the current cube and the next target.
 */
using UnityEngine;

public class CharacterScare : MonoBehaviour
{
	
	/// <summary>
	/// Below 1 means a hop is in progress; 1 up to 2 means a landing to handle; 10 at start and 20
	/// at the end leave Update idle.
	/// </summary>
	float timer = 10f; //your timer  
	bool isBlinkTurn = false;
	public TweenPosition _tweenlocalPosition;
	public InitialAnim _intialAnim;
	
	
	//Jump Script
	int state = 0;
	Vector3 startPos, endPos;
	bool startIdealAnim;
	
	public GameObject[] pressedCube ,simpleCube ;
	
	public Material cubeMaterialUnpressed , cubeMaterialPressed;
	public AudioClip jumpSound;
	
	void Start ()
	{
	
	}

	/// <summary>
	/// Alternates blink and idle every 2 seconds, rescheduling only while startIdealAnim is true.
	/// </summary>
	private void PlayIdeaLoopAnimation () {
		isBlinkTurn = !isBlinkTurn;
		if(isBlinkTurn) {
			PlayAnimation("EyeBlink" , 1);
		}
		else {
			PlayAnimation("Ideal" , 1);
		}
		if(startIdealAnim) {
			Invoke("PlayIdeaLoopAnimation" , 2);
		}
	}

	public void StartTween() {
		if(!_tweenlocalPosition) {
			_tweenlocalPosition = GetComponent<TweenPosition>();
		}
		_tweenlocalPosition.enabled = true;
	}
	
	/// <summary>
	/// Presses the first cube (state 0), plays "Drop", then goes to idle after 1 second;
	/// Startjumping follows 1 second later.
	/// </summary>
	public void TweenOver() {
		PlayAnimation("Drop" , 1.5f);
		pressedCube[state].transform.localPosition = new Vector3(0, -0.44f ,0);
		pressedCube[state].renderer.material = cubeMaterialPressed;
		simpleCube[state].renderer.material = cubeMaterialPressed;
		Invoke("PlayIdealAnim" , 1);
		// Jump will start here;
	}
	
	private void PlayIdealAnim() {
		PlayAnimation("Ideal" , 1);
		Invoke("Startjumping" , 1);
	}
	
	private void Startjumping() {
		timer = 0f;
		state = 1;
		PlayAnimation("Jump" , 1.5f);
		startPos = transform.localPosition;
		endPos = new Vector3(-37.3f , 91.7f , -143.8f);
		if(PlayerPrefs.GetInt("Sound" , 1) ==1) {
			audio.PlayOneShot(jumpSound);
		}
	}
	
	/// <summary>
	/// Stops the current clip and sets the clip's speed before playing it, so the new speed applies
	/// from its first frame.
	/// </summary>
	private void PlayAnimation(string animName , float animSpeed) {
		animation.Stop();
		animation[animName].speed = animSpeed;
		animation.Play(animName);
	}
	
	public void StartScareAnim() {
		GetComponent<ShakeMenu>().enabled = true;
	}
	
	void Update ()
	{
		// timer rises 1.5 per second, so each hop takes about 0.67 seconds along SampleParabola.
		if (timer < 1.0) {
			timer += Time.deltaTime * 1.5f;
			transform.localPosition = SampleParabola (startPos, endPos, 100, timer);
	    	} 
		else if (timer >= 1.0 && timer < 2f) {
			// Make current cube Rooted
			pressedCube[state].transform.localPosition = new Vector3(0, -0.44f ,0);
			pressedCube[state].renderer.material = cubeMaterialPressed;
			simpleCube[state].renderer.material = cubeMaterialPressed;
			// Snaps exactly to the target, because timer usually overshoots 1 on the landing
			// frame.
			transform.localPosition = endPos;
			// Each case starts the next hop with a new target and facing. In case 4 endPos equals
			// startPos, so that hop jumps in place while turning.
			switch(state) {
			case 1:
				timer = 0f;
				startPos = transform.localPosition;
				endPos = new Vector3(-0.6f, 40f, -190.1f);
				PlayAnimation("Jump" , 1.5f);
				transform.localEulerAngles = new Vector3(0f, 135f, 0f);
				state = 2;
				if(PlayerPrefs.GetInt("Sound" , 1) ==1) {
					audio.PlayOneShot(jumpSound);
				}
				break;
			case 2:
				timer = 0f;
				startPos = transform.localPosition;
				endPos = new Vector3(40.6f, 92.3f, -149.1f);
				PlayAnimation("Jump" , 1.5f);
				transform.localEulerAngles = new Vector3(0f, 45f, 0f);
				state = 3;
				if(PlayerPrefs.GetInt("Sound" , 1) ==1) {
					audio.PlayOneShot(jumpSound);
				}
				break;
			case 3:
				timer = 0f;
				startPos = transform.localPosition;
				endPos = new Vector3(6.1f,142.1f , -100.4f);
				PlayAnimation("Jump" , 1.5f);
				transform.localEulerAngles = new Vector3(0f, -45f, 0f);
				state = 4;
				if(PlayerPrefs.GetInt("Sound" , 1) ==1) {
					audio.PlayOneShot(jumpSound);
				}
				break;
			case 4:
				timer = 0f;
				startPos = transform.localPosition;
				endPos = startPos;
				PlayAnimation("Jump" , 1.5f);
				transform.localEulerAngles = new Vector3(0f, -135f, 0f);
				state = 5;
				if(PlayerPrefs.GetInt("Sound" , 1) ==1) {
					audio.PlayOneShot(jumpSound);
				}
				break;
			case 5:
				// 20 falls outside both Update branches, so the sequence stops here.
				timer = 20;
				transform.localPosition = endPos;
				startIdealAnim = true;
				PlayIdeaLoopAnimation();
				_intialAnim.CharacterDown();
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Moves linearly from start to end and adds an upward arc of sin(t·π)·height. With height 100
	/// at t = 0.5 the point is 100 above the midpoint; at t = 0 or 1 the arc is zero.
	/// </summary>
	Vector3 SampleParabola (Vector3 start, Vector3 end, float height, float t) {
		Vector3 travelDirection = end - start;
		Vector3 levelDirection = Vector3.up;
		Vector3 result = start + t * travelDirection;
		result += Mathf.Sin (t * Mathf.PI) * height * levelDirection.normalized;
		return result;
	}
	
	
}

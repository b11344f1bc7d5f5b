using UnityEngine;

/// <summary>
/// While enabled, jitters localPosition around where it stood when enabled, then puts it back and
/// disables itself after shakeDuration seconds.
/// </summary>
public class ShakeEffect : MonoBehaviour {
	public float shakeAmount=0.1f;
	public float shakeDuration=0.5f;
	private Vector3 originalPosition;
	private float timer;

	public void EnableShake(float amount){
		shakeAmount=amount;
		// Restarts the time when already shaking.
		timer=0;
		enabled=true;
	}
	protected void OnEnable(){
		originalPosition=transform.localPosition;
		timer=0;
	}
	protected void OnDisable(){
		transform.localPosition=originalPosition;
	}
	protected void Update(){
		timer+=Time.deltaTime;
		if(timer>=shakeDuration){
			enabled=false;
			return;
		}
		transform.localPosition=originalPosition+new Vector3(Random.Range(-shakeAmount,shakeAmount),Random.Range(-shakeAmount,shakeAmount),Random.Range(-shakeAmount,shakeAmount));
	}
}

/*
 * While enabled, loops a character's animations every 2 seconds through Invoke, alternating an
 * idle clip ("Jump" if "Ideal" is shorter than 0.2 seconds) with "EyeBlink". OnDisable cancels the
 * loop.
 */
using UnityEngine;

public class CharacterMenuAnimation : MonoBehaviour {

	private bool isIdleTurn = false;
	

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable() {
		isIdleTurn = false;
		PlayAnimation(); 
	}
	
	void OnDisable() {
		CancelInvoke("PlayAnimation");
	}

	private void PlayAnimation () {
		isIdleTurn  = !isIdleTurn;
		if(isIdleTurn) {
			if(animation.GetClip("Ideal").length < 0.2f) {
				animation.Play("Jump");
			}
			else {
				animation.Play("Ideal");
			}
		}
		else {
			animation.Play("EyeBlink");
		}
		Invoke("PlayAnimation" , 2);
	}
}

/*
 * Steps through a row of character objects with left and right buttons, hiding the current one and
 * showing its neighbour.
 */
using UnityEngine;

public class CharacterShow : MonoBehaviour {
	
	public Transform[] characters;
	private int currentCharacterNumber;
	
	// Use this for initialization
	void Start () {
		// Force 60 fps irrespective of platform
		Application.targetFrameRate = 60;
		currentCharacterNumber = 0;
	}
	
	public void RightButton(){
		
		Debug.Log("right button callded");
		
		// A press past either end does nothing, so the index stays within 0 to Length-1; with an
		// empty array both buttons return at once.
		if(currentCharacterNumber + 1 >= characters.Length){
			return;
		}
		currentCharacterNumber += 1;
		characters[currentCharacterNumber-1].gameObject.SetActive(false);
		characters[currentCharacterNumber].gameObject.SetActive(true);
	}
	
	public void LeftButton(){
		
		Debug.Log(" left called");
		
		if(currentCharacterNumber  <= 0){
			return;
		}
		currentCharacterNumber -= 1;
		characters[currentCharacterNumber + 1].gameObject.SetActive(false);
		characters[currentCharacterNumber].gameObject.SetActive(true);
	}
}

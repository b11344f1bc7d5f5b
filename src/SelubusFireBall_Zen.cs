using UnityEngine;
public class SelubusFireBall_Zen : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameManager_Zen.isGamePlaying) {
			// It moves opposite its forward axis and pauses together with the game.
			transform.localPosition -= transform.forward * Time.deltaTime * 4f * PowerUpManager.enemyPowerSpeed;
		}                                       
	}
	void OnTriggerEnter (Collider col)
	{
		// It ignores its shooter type, cubes and projectiles, and is destroyed on any other
		// contact.
		if ((col.tag) != "SELUBUS" && (col.tag) != "CUBE" && (col.tag) != "ICECUBE" && (col.tag) != "FIREBALL") {  
			Destroy (gameObject);  
		}
	}
}

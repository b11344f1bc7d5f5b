/*
 * Flies a fired ice shot along its negative forward axis at 4 units per second times
 * enemyPowerSpeed while play runs, and destroys it on any trigger not tagged FROSTER, CUBE,
 * ICECUBE or FIREBALL.
 */
using UnityEngine;
public class IceCubeFroster_Zen : MonoBehaviour
{
	public GameObject intiaterFroster;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameManager_Zen.isGamePlaying) {
			transform.localPosition -= transform.forward * Time.deltaTime * 4f * PowerUpManager.enemyPowerSpeed;
		}                                       
	}
	void OnTriggerEnter (Collider col)
	{
		if ((col.tag) != "FROSTER" && (col.tag) != "CUBE" && (col.tag) != "ICECUBE" && (col.tag) != "FIREBALL") {  
			Destroy (gameObject);  
		}
	}
}

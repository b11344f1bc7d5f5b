/*
 * Moves a fireball like the froster's projectile, but it survives touching SELUBUS instead of
 * FROSTER.
 */
using UnityEngine;

public class SelubusFireBall : MonoBehaviour {

	void Start () {
	
	}

    void Update()
    {
        if (Game_Manager.isGamePlaying)
        {
            this.transform.localPosition -= transform.forward * Time.deltaTime * 4 * (PowerUpManager.enemyPowerSpeed);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "SELUBUS" && col.tag != "CUBE" && col.tag != "ICECUBE" && col.tag != "FIREBALL")
        {
            Destroy(this.gameObject);
        }
    }
}

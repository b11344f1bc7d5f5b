/*
 * Moves a projectile at 4 units per second, scaled by enemy speed, while the game plays, and
 * removes it on touching anything not tagged as listed.
 */
using UnityEngine;

public class IceCubeFroster : MonoBehaviour
{
    public GameObject intiaterFroster;

    void Start()
    {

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
        if (col.tag != "FROSTER" && col.tag != "CUBE" && col.tag != "ICECUBE" && col.tag != "FIREBALL")
        {
            Destroy(this.gameObject);
        }
    }
}

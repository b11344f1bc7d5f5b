/*
 * Leaves a short-lived particle burst where the object was whenever it is disabled.
 */
using UnityEngine;

public class IceCubePlayer : MonoBehaviour
{
    public GameObject iceCubeParticlePrefab;

    void Start()
    {

    }

    void OnDisable()
    {
        GameObject iceCubeParticle = Instantiate(iceCubeParticlePrefab) as GameObject;
        iceCubeParticle.transform.position = this.transform.position;
        Destroy(iceCubeParticle, 2);
    }
}

using UnityEngine;

public class Spike_Zen : MonoBehaviour {
	public GameObject deadParticlesPrefab;
	// Use this for initialization
	void Start () {
	
	}

	public void IntitateParticles()
	{
		//Instantiate a nd play the particle and destory the particle system
		GameObject deadParticles = Instantiate (deadParticlesPrefab) as GameObject;
		// The burst spawns 0.2 above the spike and is destroyed after 3 seconds.
		deadParticles.transform.position = transform.position + new Vector3 (0, 0.2f, 0);
		Destroy (deadParticles, 3);
	}

	/// <summary>
	/// Removes the whole spike object, children included.
	/// </summary>
	public void DestoryThis()
	{
		Destroy (gameObject);
	}
}

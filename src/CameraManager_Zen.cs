/*
 * Eases this transform toward a position passed in through the static setter, using SmoothDamp.
 */
using UnityEngine;

public class CameraManager_Zen : MonoBehaviour {

public Transform target;
private Vector3 targetPosition;
private static CameraManager_Zen _instance;

    public float smoothTime = 0.3F;
    private Vector3 velocity = Vector3.zero;

	// Use this for initialization
	void Start () {
        if (_instance == null)
        {
            _instance = this;
        }
		// Starting at the current position keeps the camera still until setTargetPosition is
		// called.
		targetPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// target only gates movement; the camera follows targetPosition, not target's position.
		if (target) {
			transform.position = Vector3.SmoothDamp (transform.position, targetPosition, ref velocity, smoothTime);
		}
	}

    public static void setTargetPosition(Vector3 _pos)
    {
        _instance.targetPosition = _pos;
    }
}

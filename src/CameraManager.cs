using UnityEngine;

public class CameraManager : MonoBehaviour 
{
	public float minOrthographic;
	float maxOrthographic;
	Camera _camera;
	float timer;
	public Transform zoomPositionLevelClear;
	// Use this for initialization
	void Start () 
	{
		_camera = GetComponent<Camera> ();
		maxOrthographic = _camera.orthographicSize;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		// Zooms from the starting orthographic size to minOrthographic over one second, then
		// disables itself.
		_camera.orthographicSize = Mathf.Lerp (maxOrthographic,minOrthographic,timer);
		if (timer >= 1) 
		{
			enabled = false; 	
		}
	}
}

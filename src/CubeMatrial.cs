/*
 * Animates a two-part cube: it spins one degree per frame about its own Y axis and, every two
 * seconds, swaps both parts between two materials while moving the inner part up or down.
 */
using UnityEngine;

public class CubeMatrial : MonoBehaviour {
	private bool isDefault;
	public Material cubePressed; 
	public Material cubeDefault;
	private GameObject OuterObject;
	private GameObject innerObject;
	// Use this for initialization
	void Start () {
		// The first child is used as the outer part and the second as the inner part, so the
		// object needs at least two children.
		for(int i=0;i<transform.childCount;i++){
			OuterObject=transform.GetChild(0).gameObject;
			innerObject=transform.GetChild(1).gameObject;
		}
		OuterObject.transform.localPosition=Vector3.zero;
		ChangeColor();
	}
	void ChangeColor(){
		if(isDefault){
		innerObject.renderer.material=cubeDefault;
		OuterObject.renderer.material=cubeDefault;
		innerObject.transform.localPosition=new Vector3(0,0.1512932f,0);
		}else{
		innerObject.renderer.material=cubePressed;
			OuterObject.renderer.material=cubePressed;
			innerObject.transform.localPosition=new Vector3(0,-0.034f,0);
		}
		isDefault=!isDefault;
		Invoke("ChangeColor",2.0f);
	}
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0,1,0),Space.Self);
	}
}

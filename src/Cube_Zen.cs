/*
 * Sets up one cube whose value chooses a default and pressed material pair and which of three
 * decoration objects is shown. selectCube and unSelectCube swap between the two materials, lower
 * or restore child 1, and reposition any shadow object already attached through setShadowPos.
 * AssignMaterials must run first, because it stores the materials and the rest position of child 1
 * that later calls depend on. sendDownCube drops the cube 20 units over one second with a tween.
 */
using UnityEngine;

public class Cube_Zen : MonoBehaviour {
	public int xIndex,yIndex;
	public int value;
	public Material[] defaultCubeMaterialSelection;
	public Material[] pressedCubeMaterialSelection;
	Material defaultCubeMaterial, pressedCubeMaterial;
	public bool isPressed;
	GameObject shadowObject;
	Vector3 childDefaultPos;

	// Use this for initialization
	void Start () {
	
	}

	public GameObject TreeObject1,TreeObject2,spikeObject;

	/// <summary>
	/// Values 1, 5, 6 and 7 all use index 1, value 2 uses 5, value 3 uses 7 and value 4 uses 6. Any
	/// other value keeps the materials from an earlier call, or none on the first call. For
	/// example, value 6 shows TreeObject2 and uses index 1.
	/// </summary>
	public void AssignMaterials (int _value)
	{
		value = _value;
		
		TreeObject1.SetActive (false);
		TreeObject2.SetActive (false);
		spikeObject.SetActive (false);
		if(value == 1)
		{
			defaultCubeMaterial = defaultCubeMaterialSelection [1];
			pressedCubeMaterial = pressedCubeMaterialSelection [1];
		}
		else if(value == 2)
		{
			defaultCubeMaterial = defaultCubeMaterialSelection [5];
			pressedCubeMaterial = pressedCubeMaterialSelection [5];
		}
		else if(value == 3)
		{
			defaultCubeMaterial = defaultCubeMaterialSelection [7];
			pressedCubeMaterial = pressedCubeMaterialSelection [7];
		}
		else if(value == 4)
		{
			defaultCubeMaterial = defaultCubeMaterialSelection [6];
			pressedCubeMaterial = pressedCubeMaterialSelection [6];
		}
		else if(value == 5)
		{
			TreeObject1.SetActive (true);
			defaultCubeMaterial = defaultCubeMaterialSelection [1];
			pressedCubeMaterial = pressedCubeMaterialSelection [1];
		}
		else if(value == 6)
		{
			TreeObject2.SetActive (true);
			defaultCubeMaterial = defaultCubeMaterialSelection [1];
			pressedCubeMaterial = pressedCubeMaterialSelection [1];
		}
		else if(value == 7)
		{
			spikeObject.SetActive (true);
			defaultCubeMaterial = defaultCubeMaterialSelection [1];
			pressedCubeMaterial = pressedCubeMaterialSelection [1];
		}
		transform.GetChild (0).renderer.material = defaultCubeMaterial;
		transform.GetChild (1).renderer.material = defaultCubeMaterial;

		// Saved after the materials are set so that unSelectCube can put child 1 back here after
		// selectCube has lowered it.
		childDefaultPos = transform.GetChild (1).transform.localPosition;
	}

	public void selectCube()
	{
		transform.GetChild (0).renderer.material = pressedCubeMaterial;
		transform.GetChild (1).renderer.material = pressedCubeMaterial;
		// Only y changes, to -0.432; x and z keep their saved rest values.
		transform.GetChild (1).transform.localPosition = new Vector3(childDefaultPos.x, -0.432f, childDefaultPos.z);

		isPressed = true;

		//setting the shadow pos and rot accoridng to the cube
		if(shadowObject)
			setShadowPos(shadowObject);

	}

	public void unSelectCube()
	{
		transform.GetChild (0).renderer.material = defaultCubeMaterial;
		transform.GetChild (1).renderer.material = defaultCubeMaterial;
		transform.GetChild (1).transform.localPosition = childDefaultPos;

		isPressed = false;

		//setting the shadow pos and rot accoridng to the cube
		if(shadowObject)
			setShadowPos(shadowObject);
	}

	public void setShadowPos(GameObject _shadow)
	{
		shadowObject = _shadow;
		shadowObject.transform.parent = transform;
		// The shadow's local height follows the press state, 0.436 when pressed and 0.594 when
		// not.
		if(isPressed)
			shadowObject.transform.localPosition = new Vector3(0,0.436f,0);
		else 
			shadowObject.transform.localPosition = new Vector3(0,0.594f,0);
	}

	public Transform getCubeChild()
	{
		return transform.GetChild (1).transform;
	}

	public void sendDownCube()
	{
		TweenPosition tweenPos = GetComponent<TweenPosition> ();

		tweenPos.from = transform.position;
		tweenPos.to = transform.position - new Vector3 (0, 20, 0);

		// Resetting the factor to 0 makes each call start again from the current position.
		tweenPos.tweenFactor = 0;
		tweenPos.duration = 1;
		tweenPos.enabled = true;
	}
}

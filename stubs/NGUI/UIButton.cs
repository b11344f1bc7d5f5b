// Stand-in for the NGUI toolkit's UIButton: holds the default colour and the click handlers a
// scene wires; Click() stands for a tap on the button.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;

	// Handlers run by a click, in order (the host fills them, e.g. () => menu.OnPlay()).
	public List<Action> onClick = new List<Action>();

	// A tap: runs the handlers unless the object is inactive or its collider is disabled.
	// Answers whether the handlers ran.
	public bool Click()
	{
		if (!gameObject.activeInHierarchy)
		{
			Debug.Log("[UIButton] click on " + name + " ignored: object inactive");
			return false;
		}
		Collider c = GetComponent<Collider>();
		if (c != null && !c.enabled)
		{
			Debug.Log("[UIButton] click on " + name + " ignored: collider disabled");
			return false;
		}
		// As in the engine, a handler's exception is logged and recorded, and the game goes on.
		foreach (Action a in onClick.ToArray())
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Engine.Exceptions.Add(e);
			}
		}
		return true;
	}
}

// Stand-in for the NGUI toolkit's UILabel: holds text, colour and effect values; no rendering.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	public string text = "";
	public Color color = Color.white;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
}

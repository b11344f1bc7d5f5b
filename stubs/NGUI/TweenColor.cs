// Stand-in for the NGUI toolkit's TweenColor: fades the colour of the object's UITexture or
// UILabel (else its renderer's material) from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// The colour the target shows (white when there is none).
	public Color value
	{
		get { return Get(gameObject); }
		set { Set(gameObject, value); }
	}

	public override void Sample(float factor)
	{
		value = Color.Lerp(from, to, factor);
	}

	internal static Color Get(GameObject g)
	{
		UITexture tex = g.GetComponent<UITexture>();
		if (tex != null)
			return tex.color;
		UILabel label = g.GetComponent<UILabel>();
		if (label != null)
			return label.color;
		Renderer r = g.GetComponent<Renderer>();
		return r != null ? r.material.color : Color.white;
	}

	internal static void Set(GameObject g, Color c)
	{
		UITexture tex = g.GetComponent<UITexture>();
		UILabel label = g.GetComponent<UILabel>();
		Renderer r = g.GetComponent<Renderer>();
		if (tex != null)
			tex.color = c;
		else if (label != null)
			label.color = c;
		else if (r != null)
			r.material.color = c;
	}
}

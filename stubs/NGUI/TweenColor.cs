// Stand-in for the NGUI toolkit's TweenColor: fades the colour of the object's UITexture or
// UILabel (else its renderer's material) from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color current = Color.white;

	// The colour currently shown by the target (the last sampled one when there is no target).
	public Color value
	{
		get
		{
			UITexture tex = GetComponent<UITexture>();
			if (tex != null)
				return tex.color;
			UILabel label = GetComponent<UILabel>();
			if (label != null)
				return label.color;
			Renderer r = GetComponent<Renderer>();
			if (r != null && r.material != null)
				return r.material.color;
			return current;
		}
		set
		{
			current = value;
			UITexture tex = GetComponent<UITexture>();
			if (tex != null)
			{
				tex.color = value;
				return;
			}
			UILabel label = GetComponent<UILabel>();
			if (label != null)
			{
				label.color = value;
				return;
			}
			Renderer r = GetComponent<Renderer>();
			if (r != null && r.material != null)
				r.material.color = value;
		}
	}

	public override void Sample(float factor)
	{
		value = Color.Lerp(from, to, factor);
	}
}

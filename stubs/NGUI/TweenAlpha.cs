// Stand-in for the NGUI toolkit's TweenAlpha: fades the alpha of the object's UITexture or
// UILabel colour (else its renderer's material colour) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public override void Sample(float factor)
	{
		float a = from + (to - from) * factor;
		UITexture tex = GetComponent<UITexture>();
		if (tex != null)
		{
			Color c = tex.color;
			c.a = a;
			tex.color = c;
			return;
		}
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			Color c = label.color;
			c.a = a;
			label.color = c;
			return;
		}
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null)
		{
			Color c = r.material.color;
			c.a = a;
			r.material.color = c;
		}
	}
}

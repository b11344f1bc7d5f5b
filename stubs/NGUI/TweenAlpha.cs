// Stand-in for the NGUI toolkit's TweenAlpha: fades the alpha of the object's UITexture or
// UILabel colour (else its renderer's material colour) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public override void Sample(float factor)
	{
		Color c = TweenColor.Get(gameObject);
		c.a = from + (to - from) * factor;
		TweenColor.Set(gameObject, c);
	}
}

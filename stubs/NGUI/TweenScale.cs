// Stand-in for the NGUI toolkit's TweenScale: scales transform.localScale from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public override void Sample(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

// Stand-in for the NGUI toolkit's TweenRotation: turns transform.localEulerAngles from `from`
// to `to`.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public override void Sample(float factor)
	{
		transform.localEulerAngles = Vector3.Lerp(from, to, factor);
	}
}

using UnityEngine;

/// <summary>
/// Plays one clip of this object's Animation by index; the callers use 0 to open a popup or
/// header and 1 to close it.
/// </summary>
public class PlayAnimation : MonoBehaviour {
	public string[] animationNames;

	public void AnimationPlay(int index){
		animation.Play(animationNames[index]);
	}
}

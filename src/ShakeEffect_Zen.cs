using UnityEngine;

/// <summary>
/// Camera shake for the arcade mode; behaves exactly like ShakeEffect.
/// </summary>
public class ShakeEffect_Zen : ShakeEffect {
}

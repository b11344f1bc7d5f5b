using UnityEngine;

/// <summary>
/// Shakes the menu intro character when it gets scared; behaves exactly like ShakeEffect.
/// </summary>
public class ShakeMenu : ShakeEffect {
}

// Stand-in for the NGUI toolkit's UITexture: holds the texture, colour, fill and size values; no rendering.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public Color color = Color.white;
	public float fillAmount = 1f;
	public int width = 100;
	public int height = 100;
}

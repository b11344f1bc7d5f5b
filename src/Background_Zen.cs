/*
 * Cycles two sky colours through their own palettes with five-second tweens and rolls a weather
 * effect: the upper colour goes on a sprite and the lower one is the camera's clear colour. Start
 * shows the first colours and schedules one step per layer. Each ChangeColor call tweens to the
 * next entry, and Update copies the running tween values onto their targets.
 */
using UnityEngine;

public class Background_Zen : MonoBehaviour
{

	Camera _camera;
	public TweenColor tweenColorUpper;
	public TweenColor tweenColorDown;
	public SpriteRenderer _gredient;
	public Color32[] colorSchemas;
	public Color32[] colorSchemas1;
	int colorCountUpper;
	int colorCountDown;
	public GameObject birdParent;
	public GameObject cloudParent;
	public GameObject rainObject;
	public GameObject snowObject;
	public GameObject starParticle;
	public static int AtmosphereType;

	void Awake ()
	{
		// Range's upper bound is exclusive, so this gives 0, 1 or 2: 1 turns on rain, 2 turns on
		// snow and 0 leaves both off.
		AtmosphereType = UnityEngine.Random.Range (0, 3);
		if (AtmosphereType == 1)
			rainObject.SetActive (true);
		else if (AtmosphereType == 2) {
			snowObject.SetActive (true);
		}
	}
	// Use this for initialization
	void Start ()
	{
		_camera = GetComponent<Camera> ();
		// The index comes from colorSchemas but also indexes colorSchemas1, so that array needs at
		// least as many entries.
		int startIndex = UnityEngine.Random.Range (0, colorSchemas.Length);
		colorCountUpper = startIndex;
		colorCountDown = startIndex;
		ApplyColorUpper (colorSchemas [colorCountUpper]);
		ApplyColorDown (colorSchemas1 [colorCountDown]);
		tweenColorUpper.from = colorSchemas [colorCountUpper];
		tweenColorDown.from = colorSchemas1 [colorCountDown];
		tweenColorUpper.GetComponent<UITexture> ().color = tweenColorUpper.from;
		tweenColorDown.GetComponent<UITexture> ().color = tweenColorDown.from;
		// Stars show only on the last two palette entries; with 6 entries that is indices 4 and 5.
		if (colorCountUpper > colorSchemas.Length - 3) {
			starParticle.gameObject.SetActive (true);
		} else {
			starParticle.gameObject.SetActive (false);
		}
		TweenOverUpper ();
		TweenOverDown ();
	}

	void ChangeColorUpper ()
	{
		tweenColorUpper.from = colorSchemas [colorCountUpper];
		if (colorCountUpper + 1 < colorSchemas.Length) {
			tweenColorUpper.to = colorSchemas [colorCountUpper + 1];
		} else {
			tweenColorUpper.to = colorSchemas [0];
		}
		tweenColorUpper.tweenFactor = 0;
		tweenColorUpper.duration = 5f;
		tweenColorUpper.enabled = true;
		// This is tested before the increment, so the stars follow the entry being tweened from.
		if (colorCountUpper > colorSchemas.Length - 3) {
			starParticle.gameObject.SetActive (true);
		} else {
			starParticle.gameObject.SetActive (false);
		}
		colorCountUpper++;
		if (colorCountUpper >= colorSchemas.Length) {
			colorCountUpper = 0;
		}
	}
	void ChangeColorDown ()
	{
		tweenColorDown.from = colorSchemas1 [colorCountDown];
		if (colorCountDown + 1 < colorSchemas1.Length) {
			tweenColorDown.to = colorSchemas1 [colorCountDown + 1];
		} else {
			tweenColorDown.to = colorSchemas1 [0];
		}
		tweenColorDown.tweenFactor = 0;
		tweenColorDown.duration = 5f;
		tweenColorDown.enabled = true;
		colorCountDown++;
		if (colorCountDown >= colorSchemas1.Length) {
			colorCountDown = 0;
		}
	}
	public void TweenOverUpper ()
	{
		// Each call schedules only one change, so the cycle continues only if this is called
		// again.
		Invoke ("ChangeColorUpper", 5f);
	}
	public void TweenOverDown ()
	{
		Invoke ("ChangeColorDown", 5f);
	}
	void ApplyColorUpper (Color32 c)
	{
		_gredient.color = c;
	}

	void ApplyColorDown (Color32 c)
	{
		_camera.backgroundColor = c;
	}

	// Update is called once per frame
	void Update ()
	{
		// ChangeColor enables the tweens, so the colours change only while a tween runs.
		if (tweenColorUpper.enabled) {
			ApplyColorUpper (tweenColorUpper.value);
		}
		if (tweenColorDown.enabled) {
			ApplyColorDown (tweenColorDown.value);
		}
	}
}

/*
 * Shoots a comet across the scene on its TweenPosition in half a second to a second, dropping 9
 * units. After each pass it waits 5 to 9 seconds, then starts again from a new height of 4 to 13.
 */
using UnityEngine;

public class Comet : MonoBehaviour
{
    private TweenPosition _tweenPosition;

    // Use this for initialization
    private void Start()
    {
        _tweenPosition = GetComponent<TweenPosition>();
        var yPos = Random.Range(4, 14);
        _tweenPosition.from = new Vector3(-13, yPos, 0);
        _tweenPosition.to = new Vector3(13, yPos - 9, 0);
        // Points the object's right axis back along the path, against the direction of travel:
        // from minus to is (-26, 9, 0).
        transform.right = _tweenPosition.from - _tweenPosition.to;
        _tweenPosition.duration = Random.Range(0.5f, 1);
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }

    public void OnTweenOver()
    {
        var yPos = Random.Range(4, 14);

        // The comet always travels left to right.
        _tweenPosition.from = new Vector3(-13, yPos, 0);
        _tweenPosition.to = new Vector3(13, yPos - 9, 0);

        transform.right = _tweenPosition.from - _tweenPosition.to;

        _tweenPosition.duration = Random.Range(0.5f, 1);
        // Start sets no delay, so the first pass begins at once.
        _tweenPosition.delay = Random.Range(5, 10);
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }
}

/*
 * Flies a bird across the scene on its TweenPosition, right to left from x 13 to x -13 while
 * dropping 9 units. Each pass picks a new height and duration.
 */
using UnityEngine;

public class BirdAnim : MonoBehaviour
{
    private TweenPosition _tweenPosition;

    private void Start()
    {
        _tweenPosition = GetComponent<TweenPosition>();
        // Integer Range excludes the top value, so y is -5 to 11 and duration is 8 to 11 seconds.
        var yPos = Random.Range(-5, 12);
        _tweenPosition.from = new Vector3(13, yPos, 0);
        _tweenPosition.to = new Vector3(-13, yPos - 9, 0);
        _tweenPosition.duration = Random.Range(8, 12);
        // Only the first flight starts partway, 20 to 90 percent along the path; OnTweenOver
        // restarts at 0.
        _tweenPosition.tweenFactor = Random.Range(0.2f, 0.9f);
        _tweenPosition.enabled = true;
    }

    public void OnTweenOver()
    {
        var yPos = Random.Range(-5, 12);
        _tweenPosition.from = new Vector3(13, yPos, 0);
        _tweenPosition.to = new Vector3(-13, yPos - 9, 0);
        _tweenPosition.duration = Random.Range(8, 12);
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }
}

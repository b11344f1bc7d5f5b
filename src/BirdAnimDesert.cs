/*
 * Flies a bird right to left on its TweenPosition, from x 13 to x -13 while dropping 9 units.
 * Every pass also gives it a fresh uniform scale of 0.1 to 0.4.
 */
using UnityEngine;

public class BirdAnimDesert : MonoBehaviour
{
    private TweenPosition _tweenPosition;

    // Use this for initialization
    private void Start()
    {
        var birdScale = Random.Range(0.1f,0.4f);
        transform.localScale = new Vector3(birdScale, birdScale, birdScale);
        _tweenPosition = GetComponent<TweenPosition>();
        // Integer Range excludes the top value, so y is -5 to 11 and duration is 8 to 11 seconds.
        var yPos = Random.Range(-5, 12);
        _tweenPosition.from = new Vector3(13, yPos, 0);
        _tweenPosition.to = new Vector3(-13, yPos - 9, 0);
        _tweenPosition.duration = Random.Range(8, 12);
        // Only the first flight starts partway, 20 to 90 percent along the path; OnTweenOver
        // restarts from 0.
        _tweenPosition.tweenFactor = Random.Range(0.2f, 0.9f);
        _tweenPosition.enabled = true;
    }

    public void OnTweenOver()
    {
        var birdScale = Random.Range(0.1f, 0.4f);
        transform.localScale = new Vector3(birdScale, birdScale, birdScale);
        var yPos = Random.Range(-5, 12);
        _tweenPosition.from = new Vector3(13, yPos, 0);
        _tweenPosition.to = new Vector3(-13, yPos - 9, 0);
        _tweenPosition.duration = Random.Range(8, 12);
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }
}

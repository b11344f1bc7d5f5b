/*
 * Drifts a cloud left to right on its TweenPosition, rising 9 units from x -13 to x 13 at its own
 * local z. Each pass gets a new height and a duration of 15 to 28 seconds.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private TweenPosition _tweenPosition;

    // Use this for initialization
    private void Start()
    {
        _tweenPosition = GetComponent<TweenPosition>();
        var yPos = Random.Range(-4, 9);
        _tweenPosition.from = new Vector3(-13, yPos, transform.localPosition.z);
        _tweenPosition.to = new Vector3(13, yPos + 9, transform.localPosition.z);
        _tweenPosition.duration = Random.Range(15, 29);
        // Only the first pass starts 20 to 90 percent along the path; OnTweenOver restarts from 0.
        _tweenPosition.tweenFactor = Random.Range(0.2f, 0.9f);
        _tweenPosition.enabled = true;
    }

    public void OnTweenOver()
    {
        var yPos = Random.Range(-4, 9);
        _tweenPosition.from = new Vector3(-13, yPos, transform.localPosition.z);
        _tweenPosition.to = new Vector3(13, yPos + 9, transform.localPosition.z);
        _tweenPosition.duration = Random.Range(15, 29);
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }
}

/*
 * Drifts an asteroid from x -13 to x 13 on its TweenPosition while dropping 9 units. Each pass
 * gives it a new size, spin and height. Start and OnTweenOver set the same values, except that
 * only the first pass begins partway along the path.
 */
using UnityEngine;

public class SpaceAstroid : MonoBehaviour
{
    private TweenPosition _tweenPosition;
    private TweenRotation _tweenRotation;

    // Use this for initialization
    private void Start()
    {
        // Uniform scale between 0.3 and 0.7.
        var scale = Random.Range(0.3f, 0.7f);
        transform.localScale = new Vector3(scale, scale, scale);
        _tweenPosition = GetComponent<TweenPosition>();
        _tweenRotation = GetComponent<TweenRotation>();
        // Spin is on with even odds; when on, its target is -360 or 360 degrees about z, again
        // with even odds.
        _tweenRotation.enabled = false;
        if (Random.Range(0, 2) == 0)
        {
            _tweenRotation.enabled = true;
            if (Random.Range(0, 2) == 0)
            {
                _tweenRotation.to = new Vector3(0, 0, -360);
            }
            else
            {
                _tweenRotation.to = new Vector3(0, 0, 360);
            }
        }

        // Integer Range excludes the top value, so y is 4 to 13 and duration is 15 to 28 seconds.
        var yPos = Random.Range(4, 14);
        _tweenPosition.from = new Vector3(-13, yPos, 0);
        _tweenPosition.to = new Vector3(13, yPos - 9, 0);
        _tweenPosition.duration = Random.Range(15, 29);
        _tweenPosition.tweenFactor = Random.Range(0.2f, 0.9f);
        _tweenPosition.enabled = true;
    }

    public void OnTweenOver()
    {
        var scale = Random.Range(0.3f, 0.7f);
        transform.localScale = new Vector3(scale, scale, scale);
        _tweenRotation.enabled = false;
        if (Random.Range(0, 2) == 0)
        {
            _tweenRotation.enabled = true;
            if (Random.Range(0, 2) == 0)
            {
                _tweenRotation.to = new Vector3(0, 0, -360);
            }
            else
            {
                _tweenRotation.to = new Vector3(0, 0, 360);
            }
        }
        var yPos = Random.Range(4, 14);
        _tweenPosition.from = new Vector3(-13, yPos, 0);
        _tweenPosition.to = new Vector3(13, yPos - 9, 0);
        _tweenPosition.duration = Random.Range(15, 29);
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }
}

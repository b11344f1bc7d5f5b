/*
 * Shows a grass sprite that scales up when placed and flattens when told to go down, destroying
 * itself after the second finished tween.
 */
using UnityEngine;

public class Grass : MonoBehaviour
{
    public TweenScale _tweenPosition;
    private bool isGoingDown;

    void Start()
    {

    }

    public void setTweenUp(Vector3 pos)
    {
        transform.position = pos;
        SetTween(transform.localScale, new Vector3(0.9f, 0.9f, 0.9f), 0.5f);
    }

    public void setTweenDown()
    {
        SetTween(transform.localScale, new Vector3(0.9f, 0.9f, 0f), 0.5f);
    }

    private void SetTween(Vector3 _from, Vector3 _to, float _duration)
    {
        _tweenPosition.from = _from;
        _tweenPosition.to = _to;
        _tweenPosition.duration = _duration;
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.enabled = true;
    }

    /// <summary>
    /// Calls alternate: the first, after growing, only flips the flag, and the second, after
    /// flattening, destroys the object.
    /// </summary>
    public void TweenOver()
    {
        if (isGoingDown)
        {
            Destroy(this.gameObject);
        }

        isGoingDown = !isGoingDown;
    }
}

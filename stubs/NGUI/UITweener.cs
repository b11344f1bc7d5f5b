// Stand-in for the NGUI toolkit's UITweener: base of the tweens. While enabled it waits out
// `delay`, moves tweenFactor from its current value to 1 over `duration` seconds, applies each
// step through Sample, then disables itself and runs the finish callbacks. Every enable after
// the first one (the one that comes with loading or adding the component) applies the current
// factor at once, so setting tweenFactor = 0 and enabled = true shows `from` immediately.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay = 0f;
	public float tweenFactor = 0f;
	public bool ignoreTimeScale = true;

	// Scene-wired callback: on finish, the method named callWhenFinished (public or private)
	// is called on eventReceiver, with no arguments or with this tweener.
	public MonoBehaviour eventReceiver;
	public string callWhenFinished;

	// Code-wired callback, called after the one above.
	public Action onFinished;

	float delayElapsed;
	bool enableFromAwake;

	// Applies the tween's value at the given factor (0 = from, 1 = to).
	public abstract void Sample(float factor);

	protected void Awake()
	{
		// An enabled component gets OnEnable right after Awake; that one leaves the object as it is.
		enableFromAwake = enabled;
	}

	protected void OnEnable()
	{
		delayElapsed = 0f;
		if (enableFromAwake)
			enableFromAwake = false;
		else
			Sample(tweenFactor);
	}

	protected void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delayElapsed < delay)
		{
			delayElapsed += dt;
			if (delayElapsed < delay)
				return;
			dt = delayElapsed - delay;
		}

		if (duration > 0f)
			tweenFactor += dt / duration;
		else
			tweenFactor = 1f;
		if (tweenFactor > 1f)
			tweenFactor = 1f;

		Sample(tweenFactor);

		if (tweenFactor >= 1f)
		{
			enabled = false;
			Finish();
		}
	}

	void Finish()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			CallByName(eventReceiver, callWhenFinished);
		if (onFinished != null)
			onFinished();
	}

	void CallByName(MonoBehaviour target, string methodName)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != methodName)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args;
				if (ps.Length == 0)
					args = null;
				else if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(GetType()))
					args = new object[] { this };
				else
					continue;
				try
				{
					m.Invoke(target, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return;
			}
		}
		Debug.Log("[UITweener] " + GetType().Name + ": no method '" + methodName + "' on " + target.GetType().Name);
	}
}

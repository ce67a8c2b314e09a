// Stands in for NGUI's tweens: while enabled, a tween moves its value linearly from -> to over duration (scaled time),
// lands exactly on the end, disables itself and calls onFinished (what the scene wires as the tween's end callback).
using System;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public Action onFinished;

	float factor;
	float direction = 1f;

	void Update()
	{
		factor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;
		bool done = factor >= 1f || factor <= 0f;
		if (done) factor = factor >= 1f ? 1f : 0f;
		Sample(factor);
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}

	public void ResetToBeginning()
	{
		factor = direction < 0f ? 1f : 0f;
		Sample(factor);
	}

	public void PlayForward()
	{
		direction = 1f;
		enabled = true;
	}

	/// <summary>Plays back towards the start once the tween has left it, else forwards.</summary>
	public void Toggle()
	{
		direction = factor > 0f ? -direction : 1f;
		enabled = true;
	}

	/// <summary>Nothing reads a scale or rotation tween's value, so only position and fill amount move.</summary>
	protected virtual void Sample(float f) { }
}

public class TweenPosition : UITweener
{
	Vector3 from;
	public Vector3 to;
	protected override void Sample(float f) { transform.localPosition = f >= 1f ? to : from + (to - from) * f; }
}

public class TweenScale : UITweener
{
}

public class TweenRotation : UITweener
{
}

/// <summary>Drives the fillAmount of the UISprite on its object; value is that fillAmount.</summary>
public class TweenFillAmount : UITweener
{
	float from = 1f, to;

	public float value { set { GetComponent<UISprite>().fillAmount = value; } }

	protected override void Sample(float f) { value = f >= 1f ? to : from + (to - from) * f; }
}

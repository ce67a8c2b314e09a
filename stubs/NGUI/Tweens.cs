// Stands in for NGUI's tweens: while enabled, a tween moves its value linearly from -> to over duration (scaled time),
// lands exactly on the end, disables itself and calls onFinished (what the scene wires as the tween's end callback).
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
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

	protected abstract void Sample(float f);

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		if (f >= 1f) return b;
		if (f <= 0f) return a;
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Lerp(from, to, f); }
}

/// <summary>from and to are Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Lerp(from, to, f)); }
}

/// <summary>Drives the fillAmount of the UISprite on its object; value is that fillAmount.</summary>
public class TweenFillAmount : UITweener
{
	public float from = 1f, to;

	public float value
	{
		get { return GetComponent<UISprite>().fillAmount; }
		set { GetComponent<UISprite>().fillAmount = value; }
	}

	protected override void Sample(float f) { value = f >= 1f ? to : from + (to - from) * f; }
}

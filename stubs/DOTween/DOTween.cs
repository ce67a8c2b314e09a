// Stands in for DOTween (DG.Tweening): Transform tweens advanced on scaled frame time each frame (EngineHost.OnUpdate);
// a tween lands exactly on its end value at its duration, then calls OnComplete once. DOKill drops a target's tweens
// without completing them; a tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InQuad, OutCubic }

	public enum RotateMode { Fast, FastBeyond360 }

	public class Tweener
	{
		internal Transform target;
		internal float duration, elapsed;
		/// <summary>
		/// Defaults to Linear here; DOTween's default ease is OutQuad.
		/// </summary>
		internal Ease ease;
		internal Action<float> apply;
		internal TweenCallback onComplete;

		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

		internal float Eased(float t)
		{
			if (ease == Ease.InQuad) return t * t;
			if (ease == Ease.OutCubic) return 1f - (1f - t) * (1f - t) * (1f - t);
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Vector3 start = target.eulerAngles;
			Vector3 change = new Vector3(endValue.x - start.x, endValue.y - start.y, endValue.z - start.z);
			if (mode == RotateMode.Fast) change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
			return DOTweenRunner.Add(target, duration, f => target.rotation = Quaternion.Euler(f >= 1f ? endValue
				: new Vector3(start.x + change.x * f, start.y + change.y * f, start.z + change.z * f)));
		}

		/// <summary>
		/// snapping is ignored here; in DOTween true rounds moved values to integers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
		{
			Vector3 start = target.position;
			return DOTweenRunner.Add(target, duration, f => target.position = Lerp(start, endValue, f));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localScale;
			return DOTweenRunner.Add(target, duration, f => target.localScale = Lerp(start, endValue, f));
		}

		/// <summary>
		/// Returns nothing and has no complete flag; DOTween's DOKill returns the number killed and
		/// can complete them.
		/// </summary>
		public static void DOKill(this Transform target)
		{
			DOTweenRunner.tweens.RemoveAll(t => t.target == target);
		}

		static float Shortest(float d)
		{
			d %= 360f;
			return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
		}

		static Vector3 Lerp(Vector3 a, Vector3 b, float f)
		{
			return f >= 1f ? b : new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
		}
	}

	static class DOTweenRunner
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		static DOTweenRunner()
		{
			EngineHost.OnUpdate += Update;
			EngineHost.OnReset += tweens.Clear;
		}

		internal static Tweener Add(Transform target, float duration, Action<float> apply)
		{
			Tweener t = new Tweener { target = target, duration = duration, apply = apply };
			tweens.Add(t);
			return t;
		}

		static void Update()
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (!tweens.Contains(t)) continue;
				if (t.target == null) { tweens.Remove(t); continue; }
				t.elapsed += Time.deltaTime;
				bool done = t.elapsed >= t.duration;
				t.apply(done ? 1f : t.Eased(t.elapsed / t.duration));
				if (!done) continue;
				tweens.Remove(t);
				try { if (t.onComplete != null) t.onComplete(); }
				catch (Exception e) { EngineHost.Exceptions.Add(e); Debug.LogError(e); }
			}
		}
	}
}

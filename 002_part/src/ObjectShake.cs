/*
 * Jitters the object on local x and z within amplitude until endTime, then puts back the saved
 * position; an endTime of -1 means idle.
 */
using UnityEngine;

/// <summary>
/// 晃动自身，时间到后回到原位。
/// </summary>
public class ObjectShake : MonoBehaviour {
	public float amplitude = 0.3f;

	private float endTime = -1f;
	private Vector3 origin;

	public void Begin (bool shake, float time) {
		// The origin is saved only when idle, so restarting a running shake does not capture a
		// displaced position.
		if (endTime < 0) {
			origin = transform.localPosition;
		}
		// Begin with shake false ends any shake on the next Update.
		endTime = shake ? Time.time + time : Time.time;
	}

	void Update () {
		if (endTime < 0) {
			return;
		}
		if (Time.time >= endTime) {
			transform.localPosition = origin;
			endTime = -1f;
		} else {
			transform.localPosition = origin + new Vector3 (Random.Range (-amplitude, amplitude), 0, Random.Range (-amplitude, amplitude));
		}
	}
}

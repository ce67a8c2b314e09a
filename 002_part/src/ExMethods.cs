/*
 * Transform extensions that replace one local position component and keep the other two, plus
 * shortcuts for reading local x and world z.
 */
using UnityEngine;

/// <summary>
/// Transform 扩展方法，只改一个坐标分量
/// </summary>
public static class ExMethods
{
	public static void SetLocalPositionX(this Transform t, float x)
	{
		// Vector3 is a struct, so the whole vector has to be written back for the change to take
		// effect.
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(x, p.y, p.z);
	}

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x, y, p.z);
	}

	public static float GetLocalPositionX(this Transform t)
	{
		return t.localPosition.x;
	}

	public static float GetPositionZ(this Transform t)
	{
		return t.position.z;
	}
}

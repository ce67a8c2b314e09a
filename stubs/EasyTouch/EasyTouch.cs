// Stands in for EasyTouch: the host puts a finger down and lifts it; while it is down, every frame raises On_TouchDown,
// and lifting raises On_TouchUp once. Nothing is raised while SetEnabled(false) or while no EasyTouch component is enabled.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
}

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);

	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;

	static bool touchEnabled = true;
	static EasyTouch current;
	static Gesture finger;

	static EasyTouch()
	{
		EngineHost.OnReset += () => { On_TouchDown = null; On_TouchUp = null; touchEnabled = true; current = null; finger = null; };
	}

	public static void SetEnabled(bool enable)
	{
		touchEnabled = enable;
	}

	public static void HostTouchDown(Vector2 position)
	{
		finger = new Gesture { position = position };
	}

	public static void HostTouchUp(Vector2 position)
	{
		finger = null;
		if (touchEnabled && current != null && On_TouchUp != null) On_TouchUp(new Gesture { position = position });
	}

	void OnEnable() { current = this; }
	void OnDisable() { if (current == this) current = null; }

	void Update()
	{
		if (touchEnabled && finger != null && current == this && On_TouchDown != null) On_TouchDown(finger);
	}
}

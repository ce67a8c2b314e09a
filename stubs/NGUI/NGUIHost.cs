// Stands in for NGUI's UICamera: the host's clicks and presses, sent as OnClick()/OnPress(bool) to the object's MonoBehaviours.
using UnityEngine;

public static class NGUIHost
{
	public static void Click(GameObject go)
	{
		if (Hit(go)) go.SendMessage("OnClick");
	}

	public static void Press(GameObject go, bool pressed)
	{
		if (Hit(go)) go.SendMessage("OnPress", pressed);
	}

	/// <summary>Touches miss objects inactive in the hierarchy and objects whose collider is disabled.</summary>
	static bool Hit(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		return go.activeInHierarchy && (collider == null || collider.enabled);
	}
}

// Stands in for NGUI's widgets and input components: they hold the values the game sets; clicks come from NGUIHost.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public float fillAmount = 1f;
	public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
	public float value;
}

/// <summary>onClick holds what the scene wires to the button; it runs only while the button is enabled.</summary>
public class UIButton : MonoBehaviour
{
	public Color disabledColor;
	public Action onClick;

	void OnClick()
	{
		if (enabled && onClick != null) onClick();
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

/// <summary>Lays the children out top-down in name order, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	const float cellHeight = 145f;

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) children.Add(transform.GetChild(i));
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(0f, -cellHeight * i, 0f);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void MoveRelative(Vector3 relative)
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x + relative.x, p.y + relative.y, p.z + relative.z);
	}
}

/// <summary>CenterOn is what a finished drag does: it names the centered child and raises onCenter. On Start it centers
/// on the child nearest the view (where the scroll view's parent is), when it sits in a scroll view.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public GameObject centeredObject { get; private set; }

	void Start()
	{
		Transform view = transform.parent;
		if (view == null || view.GetComponent<UIScrollView>() == null || transform.childCount == 0)
			return;
		Vector3 centre = view.parent != null ? view.parent.position : Vector3.zero;
		Transform nearest = transform.GetChild(0);
		for (int i = 1; i < transform.childCount; i++)
			if (Math.Abs(transform.GetChild(i).position.x - centre.x) < Math.Abs(nearest.position.x - centre.x))
				nearest = transform.GetChild(i);
		CenterOn(nearest);
	}

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
	}
}

using UnityEngine;

/// <summary> Full-screen mask behind a banner; reports clicks on it. </summary>
public class EffectMask : MonoBehaviour {
    public delegate void ClickedHandler();
    public event ClickedHandler ClickedEvent;

    void OnClick() {
        if (ClickedEvent != null) ClickedEvent();
    }
}

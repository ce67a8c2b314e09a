using UnityEngine;

/// <summary> The help panel (with the level tip); while it is open the slot is paused. </summary>
public class SlotHelp : MonoBehaviour {
    void OnEnable() {
        OrderlyWindow.Opened(gameObject);
    }

    void OnDisable() {
        OrderlyWindow.Closed(gameObject);
    }

    public void Open() {
        gameObject.SetActive(true);
    }

    public void Close() {
        gameObject.SetActive(false);
    }
}

using UnityEngine;

/// <summary> The help panel with the level tip. </summary>
public class SlotHelp : MonoBehaviour {
}

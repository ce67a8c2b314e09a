using UnityEngine;

/// <summary> Symbol animation of a winning reel: plays while shown, stops before it returns to the pool. </summary>
public class SlotAnim : MonoBehaviour {
    void OnEnable() {
        GetComponent<Animator>().enabled = true;
    }

    public void Stop() {
        GetComponent<Animator>().enabled = false;
    }
}

using UnityEngine;

/// <summary> Pumpkin symbol effect; shows the child of its colour. </summary>
public class EffPumpkin : MonoBehaviour {
    public GameObject[] colors;

    public void SetColor(EffPumpkinColor c) {
        for (int i = 0; i < colors.Length; i++) colors[i].SetActive(i + 1 == (int)c);
    }
}

using UnityEngine;

/// <summary> Jackpot banner showing the pool paid. </summary>
public class EffJackpot : MonoBehaviour {
    public UILabel coinsLabel;
    public int Coins;

    public void Play() {
        coinsLabel.text = Coins.ToString();
    }
}

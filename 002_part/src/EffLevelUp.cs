using UnityEngine;

/// <summary> Level-up banner: the new level and its coin reward. </summary>
public class EffLevelUp : MonoBehaviour {
    public UILabel levelLabel;
    public UILabel coinsLabel;
    public int Level;
    public int Coins;

    public void Play() {
        levelLabel.text = Level.ToString();
        coinsLabel.text = Coins.ToString();
    }
}

using UnityEngine;

/// <summary> Big-win banner: the title sprite is named after the type. </summary>
public class EffCongratulations : MonoBehaviour {
    public UISprite title;
    public UILabel coinsLabel;
    public EffCongraType CurrType;
    public int Coins;

    public void Play() {
        title.spriteName = CurrType.ToString();
        coinsLabel.text = Coins.ToString();
    }
}

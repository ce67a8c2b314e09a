using UnityEngine;

/// <summary>
/// The coin or gem icon beside a counter: the sprite of the highest limit the amount reaches, so a
/// bigger pile shows for a bigger amount.
/// </summary>
public class numIcon : MonoBehaviour {

	public UISprite icon;
	// Ascending amounts, one sprite name each.
	public int[] limits;
	public string[] sprites;

	public void UpdateIcon(int amount){
		for(int i = limits.Length - 1; i >= 0; i--){
			if(amount >= limits[i]){
				icon.spriteName = sprites[i];
				return;
			}
		}
	}
}

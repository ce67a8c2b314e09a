/*
 * Drives a four-slot result banner for the item wheel: slot 1 shows a coin or chip icon, slot 2 an
 * amount, slot 3 a multiplier and slot 4 their product. Each slot swaps its placeholder sprite for
 * content when it is set, and Clear puts every slot back to its placeholder.
 */
using UnityEngine;

public class TrunplatBanner_item : MonoBehaviour {

	public UISprite space1NoneIcon;
	public UISprite iconCoin;
	public UISprite iconChip;

	public UISprite space2NoneIcon;
	public Transform space2Nums;

	public UISprite space3NoneIcon;
	public Transform space3Nums;

	public UISprite space4NoneIcon;
	public Transform space4Nums;

	public void Clear(){
		iconCoin.gameObject.SetActive(false);
		iconChip.gameObject.SetActive(false);
		space1NoneIcon.gameObject.SetActive(true);
		space2NoneIcon.gameObject.SetActive(true);
		space2Nums.gameObject.SetActive(false);
		space3NoneIcon.gameObject.SetActive(true);
		space3Nums.gameObject.SetActive(false);
		space4NoneIcon.gameObject.SetActive(true);
		space4Nums.gameObject.SetActive(false);
	}

	/// <summary>
	/// Coin1 shows the coin sprite for the current _hero and GemId shows the chip. Any other id
	/// leaves both icons as they were, though the placeholder is still hidden.
	/// </summary>
	public void SetSpace1(int itemid){
		if(itemid == (int)EItemSpVaule.Coin1){
			iconCoin.gameObject.SetActive(true);
			iconCoin.GetComponent<UISprite>().spriteName = gameManager.Instance._bdm._itemBaseData.GetItemBaseUnit((int)EItemSpVaule.Coin1).icon[gameManager.Instance._hero] ;
			iconChip.gameObject.SetActive(false);
		}else if(itemid == RewardMulti.GemId){
			iconCoin.gameObject.SetActive(false);
			iconChip.gameObject.SetActive(true);
		}
		space1NoneIcon.gameObject.SetActive(false);
	}

	public void SetSpace2(int count){
		space2NoneIcon.gameObject.SetActive(false);
		space2Nums.gameObject.SetActive(true);
		CommonMethods.DspNumNGUI(count,space2Nums,false,NumAlignType.Left,18);
	}

	public void SetSpace3(float factor){
		space3NoneIcon.gameObject.SetActive(false);
		space3Nums.gameObject.SetActive(true);
		CommonMethods.DspNumNGUI(factor,space3Nums,false,NumAlignType.Left,18);
	}

	/// <summary>
	/// The product is drawn as a float, so a count of 500 with factor 2.5 shows 1250.
	/// </summary>
	public void SetSpace4(int count,float factor){
		space4NoneIcon.gameObject.SetActive(false);
		space4Nums.gameObject.SetActive(true);
		CommonMethods.DspNumNGUI(count * factor,space4Nums,false,NumAlignType.Left,18);
	}



}

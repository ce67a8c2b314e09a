using UnityEngine;

/// <summary>
/// The egg popup of the main scene: the egg opens into one suit piece, shown in turn through the
/// window queue. Closing it adds the piece to the collection and returns the popup to "UIPool".
/// </summary>
public class OpenEgg : OrderlyWindow {

	public UISprite icon;
	public UILabel nameLabel;

	SuitBaseData.SuitUnit suit;

	public void AddItem(ItemUnit egg){
		suit = logicManager.Instance.RandomSuit(egg);
		UIManagerForMainScene.Instance.AddWindowToShowList(this, false);
	}

	public override void Process(){
		gameObject.SetActive(true);
		Opened(gameObject);
		icon.spriteName = suit.icon;
		nameLabel.text = suit.name;
	}

	public void Close(){
		UIManagerForMainScene.Instance.collectionScreenMgr.collectionSuitManager.AddSuit(suit);
		gameManager.Instance._dataManager.updateDailyEggNum(1);
		UIManagerForMainScene.Instance.DespawnUI(transform);
	}
}

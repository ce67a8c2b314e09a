/*
 * Shows the player's two key counts and keeps the box items in step, because each key redraw also
 * asks every BoxItem to refresh its state. Unlock buttons are wired in Start. Enabling raises
 * EnableEvt and registers with OrderlyWindow, and disabling unregisters.
 */
using UnityEngine;

public class Box : MonoBehaviour {

	public Transform numKey1;
	public Transform numKey2;
	
	public BoxItem[] boxList;

	public GameObject blackMask;
	public GameObject keybar;

	public GameObject[] unlockBtnList;
	void Start () {
	
		updateKey1Show();
		updateKey2Show();

		foreach(GameObject btn in unlockBtnList){
			UIEventListener.Get(btn).onClick = unLockBtnPressed;
		}
	}

	public delegate void EnableHandler();
	public event EnableHandler EnableEvt;
	void OnEnable(){
		if(EnableEvt != null)
			EnableEvt();
		OrderlyWindow.Opened(gameObject);
	}

	void OnDisable(){
		OrderlyWindow.Closed(gameObject);
	}

	public void updateKey1Show( ) {
		int num = (int)gameManager.Instance._dataManager.key1;
		CommonMethods.DspNumNGUI(num,numKey1,true,NumAlignType.Left,18);
		updateItemState();
	}

	public void updateKey2Show( ) {
		int num = (int)gameManager.Instance._dataManager.key2;
		CommonMethods.DspNumNGUI(num,numKey2,true,NumAlignType.Left,18);
		updateItemState();
	}

	public void updateItemState(){
		foreach(BoxItem item in boxList)
		{
			item.UpdateState();
		}
	}

	void unLockBtnPressed(GameObject btn){
		string str = btn.name.ToString();
		// The button name's last character is a 1-based box number, so a name ending in 3 maps to
		// boxList[2].
		int index = int.Parse(str.Substring(str.Length - 1,1)) - 1;
		bool unLocked = boxList[index].CheckUnLock();
		// When CheckUnLock returns true, the mask and key bar are hidden and the gem shop is
		// opened.
		if(unLocked){
			blackMask.SetActive(false);
			keybar.SetActive(false);
			UIManagerForMainScene.Instance.ShowGemShop();
		}
	}


	public void LockBoxItemButtons(){
		foreach(BoxItem item in boxList){
			item.LockButton();
		}
	}
}

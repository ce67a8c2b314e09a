/*
 * Sell panel for one collection item. SetInfo fills it and preselects the item's whole count. The
 * plus and minus buttons move the chosen count between 0 and the item's count, and the price is
 * always sellvalue times that count. The count and price live only as label text and are parsed
 * back on every press. Selling grants the price as Coin1, subtracts the count from the item,
 * rechecks suit completion and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionInfo_sell : MonoBehaviour 
{
    public UISprite icon;
    public UILabel title;
    public UILabel name;
    public UILabel des;
    public UISprite sellBtn1;
    public UILabel sellPrice;
    public UILabel sellCount;
    public UISprite countReduce;
    public UISprite countAdd;
    public UISprite sellBtn2;

    CollectionItem currentSelectedItem;

    public CollectionItem CurrItem
    {
        get {
            return currentSelectedItem;
        }
    }

    public void SetInfo(CollectionItem item)
    {
        icon.spriteName = item._data.icon;
        title.text = item._data.name;
        name.text = item._data.name;
        des.text = item._data.des;
        // E.g. a sellvalue of 5 with 3 owned shows a price of 15 and a count of 3.
        sellPrice.text = item._data.sellvalue * item.Count + "";
        sellCount.text = item.Count + "";
        currentSelectedItem = item;
        SetButtonState();
    }

    public void AddButtonPressed()
    {
        // The label is the only store of the chosen count, so it must hold a plain integer or
        // Parse throws.
        int count=int.Parse(sellCount.text);
        if (count < currentSelectedItem.Count)
        {
            sellCount.text = (count + 1) + "";
            sellPrice.text = (currentSelectedItem._data.sellvalue * (count + 1)) + "";
            SetButtonState();
        }
    }

    public void ReduceButtonPressed()
    {
        int count = int.Parse(sellCount.text);
        if (count > 0)
        {
            sellCount.text = (count - 1) + "";
            sellPrice.text = (currentSelectedItem._data.sellvalue * (count - 1)) + "";
            SetButtonState();
        }
    }

    public void SellButton1Pressed()
    {
        // Resets the panel to the full count and price.
        SetInfo(currentSelectedItem);
    }

    public void SellButton2Pressed()
    {
        // Zero chosen sells nothing.
        int count = int.Parse(sellCount.text);
        if (count == 0)
            return;

        List<RewardInfo> rewards = new List<RewardInfo>();
        RewardInfo info = new RewardInfo();

        info.type = (int)EItemSpVaule.Coin1;
        // The price is read back from the label, so it matches what the panel shows.
        info.count = int.Parse(sellPrice.text);

        rewards.Add(info);
        RewardMulti rMulti = UIManagerForMainScene.Instance.MultiReward(rewards, false, true);
        rMulti.SetStatusBar();

        currentSelectedItem.UpdateCount(count*-1);
        // Rechecks suit completion after the count drops.
        UIManagerForMainScene.Instance.collectionScreenMgr.collectionSuitManager.CheckSuitComlete(currentSelectedItem._data.suitid);

        gameObject.SetActive(false);

        //Burried Point for cost day num for Suit
        BuriedPoint.CollectSellSuitPoint();
    }

    private void SetButtonState()
    {
        // With nothing owned, only the first sell button is grayed and its OpenClose disabled; the
        // count buttons are left as they were.
        if (currentSelectedItem.Count <= 0)
        {
            GrayUIController.Instance.ChangeUISpriteToGray(sellBtn1, true, false);
            sellBtn1.GetComponent<OpenClose>().enabled = false;
            return;
        }
        GrayUIController.Instance.ChangeUISpriteToGray(sellBtn1, false, true);
        sellBtn1.GetComponent<OpenClose>().enabled = true;

        int count = int.Parse(sellCount.text);
        // At count 0 the minus and final sell buttons are grayed, at the owned total the plus
        // button is grayed, and in between none are.
        if (count <= 0)
        {
            GrayUIController.Instance.ChangeUISpriteToGray(countAdd, false, true);
            GrayUIController.Instance.ChangeUISpriteToGray(countReduce, true, true);
            GrayUIController.Instance.ChangeUISpriteToGray(sellBtn2, true, false);
        }
        else if(count >= currentSelectedItem.Count)
        {
            GrayUIController.Instance.ChangeUISpriteToGray(countAdd, true, true);
            GrayUIController.Instance.ChangeUISpriteToGray(countReduce, false, true);
            GrayUIController.Instance.ChangeUISpriteToGray(sellBtn2, false, true);
        }
        else
        {
            GrayUIController.Instance.ChangeUISpriteToGray(countReduce, false, true);
            GrayUIController.Instance.ChangeUISpriteToGray(countAdd, false, true);
            GrayUIController.Instance.ChangeUISpriteToGray(sellBtn2, false, true);
        }
    }

    public void SetFirstSellButtonValid(bool bValid)
    {
        // Unlike SetButtonState, this also toggles the UIButton and tolerates a missing OpenClose.
        if (bValid)
        {
            GrayUIController.Instance.ChangeUISpriteToGray(sellBtn1, false, true);
            sellBtn1.GetComponent<UIButton>().enabled = true;

            OpenClose oc = sellBtn1.GetComponent<OpenClose>();
            if (oc != null)
            {
                oc.Enable = true;
            }
        }
        else
        {
            GrayUIController.Instance.ChangeUISpriteToGray(sellBtn1, true, true);
            sellBtn1.GetComponent<UIButton>().enabled = false;
            OpenClose oc = sellBtn1.GetComponent<OpenClose>();
            if (oc != null)
            {
                oc.Enable = false;
            }
        }
    }
}

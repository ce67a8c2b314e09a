/*
 * Lists exchange codes in NGUI grids, one grid per prize type and index, and passes each code's
 * check result upward. AddItem clones singleTemp into the grid chosen by type and index, gives it
 * the code and subscribes to its result events. ShowGrid makes one such grid visible. Each item
 * checks its code when it receives it, and UpdateCodesState asks every item created so far to
 * check again. HasValidCodeNotify and InvalidCodeNotify pass the item's type and index on through
 * ItemValidEvent or ItemInvalidEvent.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExchangeCode : MonoBehaviour
{


    /// <summary>
    /// 充值卡容器
    /// </summary>
    public Transform[] chongZhiCardGrid;

    /// <summary>
    ///  购物卡容器
    /// </summary>
    public Transform[] shoppingCardGrid;

    public GameObject singleTemp;

    public GameObject noCodeLabel;

    public delegate void EventHandler(CashPrizeType type, int index);

    public event EventHandler ItemValidEvent;

    public event EventHandler ItemInvalidEvent;


    /// <summary>
    /// Holds every item made by AddItem, in creation order. Items are only added here and never
    /// removed, so UpdateCodesState reaches all of them.
    /// </summary>
    List<ExchangeCodeItem> codeList = new List<ExchangeCodeItem>();


    /// <summary>
    /// Hides every grid of the other type and shows only the grid at index within this type. An
    /// index outside the array leaves all grids of both types hidden, and any other type changes
    /// nothing.
    /// </summary>
    public void ShowGrid(CashPrizeType type, int index)
    {
        if (type == CashPrizeType.Recharge)
        {
            foreach (var t in shoppingCardGrid)
            {
                t.gameObject.SetActive(false);
            }

            for (int i = 0; i < chongZhiCardGrid.Length; i++)
            {
                if (i == index)
                {
                    chongZhiCardGrid[i].gameObject.SetActive(true);
                }
                else
                {
                    chongZhiCardGrid[i].gameObject.SetActive(false);
                }
            }
        }
        else if (type == CashPrizeType.ShoppingCard)
        {
            foreach (var t in chongZhiCardGrid)
            {
                t.gameObject.SetActive(false);
            }
            for (int i = 0; i < shoppingCardGrid.Length; i++)
            {
                if (i == index)
                {
                    shoppingCardGrid[i].gameObject.SetActive(true);
                }
                else
                {
                    shoppingCardGrid[i].gameObject.SetActive(false);
                }
            }

        }
    }

    public void AddItem(CashPrizeType type, int index, string code, bool newAdd = false)
    {
        Transform grid = null;

        // The loop finds a grid only when 0 <= index < Length. Otherwise grid stays null and no
        // item is created.
        if (type == CashPrizeType.Recharge)
        {
            for (int i = 0; i < chongZhiCardGrid.Length; i++)
            {
                if (i == index)
                {
                    grid = chongZhiCardGrid[i];
                    break;
                }
            }
        }
        else if (type == CashPrizeType.ShoppingCard)
        {
            for (int i = 0; i < shoppingCardGrid.Length; i++)
            {
                if (i == index)
                {
                    grid = shoppingCardGrid[i];
                    break;
                }
            }
        }

        if (grid != null)
        {
            GameObject obj = GameObject.Instantiate(singleTemp);
            obj.transform.parent = grid;
            // childCount already counts the new object, so the first item sits at y 0, the second
            // at -145 and the third at -290.
            obj.transform.localPosition = new Vector3(0, -145f * (grid.childCount - 1), 0);
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            // In a grid of 3 children, a loaded item is named item_53 and a newly added one
            // item_47, so new items get lower numbers than loaded ones. Only the new case
            // repositions the grid at once.
            if (!newAdd)
            {
                obj.name = "item_" + (grid.childCount + 50);
            }
            else
            {
                obj.name = "item_" + (50 - grid.childCount);
                grid.GetComponent<UIGrid>().Reposition();
            }
            ExchangeCodeItem item = obj.GetComponent<ExchangeCodeItem>();
            item.CodeType = type;
            item.Index = index;
            // SetCode already starts the first state check for this code.
            item.SetCode(code);
            item.ValidCodeEvent += HasValidCodeNotify;
            item.InvalidCodeEvent += InvalidCodeNotify;
            codeList.Add(item);
        }
    }

    public void UpdateCodesState()
    {
        foreach (var item in codeList)
        {
            item.UpdateCodeState();
        }
    }

    void HasValidCodeNotify(ExchangeCodeItem sender)
    {
        if (ItemValidEvent != null)
        {
            ItemValidEvent(sender.CodeType, sender.Index);
        }
    }

    void InvalidCodeNotify(ExchangeCodeItem sender)
    {
        if (ItemInvalidEvent != null)
        {
            ItemInvalidEvent(sender.CodeType, sender.Index);
        }
        // Renames the invalid item to 90 plus the child count, for example item_93 in a grid of 3,
        // which puts it above the 50-range names, and then repositions the grid.
        UIGrid grid = sender.transform.parent.GetComponent<UIGrid>();
        sender.name = "item_" + (sender.transform.parent.childCount + 90);
        grid.Reposition();
    }


}

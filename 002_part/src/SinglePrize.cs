/*
 * Shows one prize's progress toward a mix of 15 pieces and a counter of new arrivals, and raises
 * CheckEvent when its check button is clicked.
 */
using UnityEngine;

public class SinglePrize : MonoBehaviour
{

    public delegate void CheckHandler(SinglePrize sender);

    public event CheckHandler CheckEvent;

    public UISprite icon;
    public UILabel itemName;
    public Transform numCurr;
    public Transform numOnceMix;
    public Transform numMixedCount;
    public UISlider progress;
    public CashPrizeType cardType;
    public int itemIndex = -1;
    int _onceMixCount;
    int mixedCount;
    int ValidCount;

    public int MixedCount
    {
        get { return this.mixedCount; }
    }

    public void SetData(int currNum, string name, string iconName)
    {
        CommonMethods.DspNumNGUI(15f, numOnceMix, false, NumAlignType.Left, 18f);
        this.itemName.text = name;
        this.icon.spriteName = iconName;
        this.UpdateCurrCount(currNum);
        SetNewMsgVisiable(false);
    }

    /// <summary>
    /// Splits the total by 15. For 37, it shows 7, sets the slider to 7/15 (about 0.47) and stores
    /// 2 as MixedCount.
    /// </summary>
    public void UpdateCurrCount(int count)
    {
        CommonMethods.DspNumNGUI(count % 15, numCurr, false, NumAlignType.Right, 18f);
        this.progress.value = (count % 15) / 15f;
        mixedCount = count / 15;
    }

    /// <summary>
    /// Each call with true shows the counter and raises it by one. A call with false hides it and
    /// resets it to zero, as SetData does.
    /// </summary>
    public void SetNewMsgVisiable(bool bVisiable)
    {
        numMixedCount.parent.gameObject.SetActive(bVisiable);
        if (bVisiable)
        {
            ValidCount++;
            CommonMethods.DspNumNGUI(ValidCount, numMixedCount, false, NumAlignType.Center, 18f);
        }
        else
        {
            ValidCount = 0;
        }

    }

    public void OnCheckButtonClicked()
    {
        if (CheckEvent != null)
        {
            CheckEvent(this);
        }
    }
}

/*
 * One collection slot that keeps an owned count, shows the icon only while the count is above
 * zero, and forwards clicks to its CollectionSuitManager.
 */
using UnityEngine;

public class CollectionItem : MonoBehaviour {

    public UISprite _icon;
    public UILabel _count;

    public SuitBaseData.SuitUnit _data;

    private CollectionSuitManager suitManager;

    private int _itemCount;

    public int Count
    {
       get{
            return _itemCount;
        } 
    }
    public int Id
    {
        get
        {
            return _data.id;
        }
    }

    // Use this for initialization
    void Start () {
        UpdateCount(0);
	}

    public int UpdateCount(int count)
    {
        // Adds a delta rather than setting a value, so FillUnitData adds its count to any earlier
        // total.
        _itemCount += count;
        _count.text = _itemCount + "";

        if (_itemCount > 0)
        {
            _icon.gameObject.SetActive(true);
            _icon.spriteName = _data.icon;
        }
        else
        {
            _icon.gameObject.SetActive(false);
        }
        return _itemCount;
    }

    public void FillUnitData(SuitBaseData.SuitUnit data, int count, CollectionSuitManager suitMgr)
    {
        _data = new SuitBaseData.SuitUnit(data);
        UpdateCount(count);
        suitManager = suitMgr;
    }

    void OnClick()
    {
        // suitManager is set only by FillUnitData, so the slot must be filled before it is
        // clicked.
        suitManager.SuitItemClicked(this);
    }
}

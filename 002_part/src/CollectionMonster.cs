/*
 * Monster entry in the collection. It holds a unit built from its table data for name, description
 * and level limit, and shows either the monster or its shadow.
 */
using UnityEngine;

public class CollectionMonster : MonoBehaviour {

    public MonsterType type;
    public MonsterBaseData.MonsterBaseUnit _data;

    public GameObject target;
    public GameObject shadow;

    public string Name
    {
        get{
            return _data.name;
        }
    }
    public string Des
    {
        get
        {
            return _data.des;
        }
    }
    public int LvlLimit
    {
        get
        {
            return _data.levelLimit;
        }
    }

    public void FillData(MonsterBaseData.MonsterBaseUnit data)
    {
        _data = new MonsterBaseData.MonsterBaseUnit(data);
        
        // Newly filled entries start hidden, with the shadow shown.
        SetVisiable(false);
    }

    public void SetVisiable(bool bVisiable)
    {
        target.SetActive(bVisiable);
        shadow.SetActive(!bVisiable);
    }
}

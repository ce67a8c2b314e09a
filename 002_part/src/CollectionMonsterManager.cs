/*
 * Monster collection page. InitMonsters maps each listed monster by type and fills it from the
 * monster table. Start relies on that map: it reveals every monster the data manager reports as
 * spawned in two ID ranges, and shifts the scroll view for hero 1. When the grid snaps to a child,
 * the page index is parsed from the child's name and the page dots and labels are updated.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionMonsterManager : MonoBehaviour {

    public UICenterOnChild suitGrid;
    public UISprite[] pageIcons;
    int currentPageIndex = 0;

    public UILabel labName;
    public UILabel labLvlLimit;
    public UILabel labDes;

    public CollectionMonster[] monsterList;

    Dictionary<MonsterType, CollectionMonster> monsterMap = new Dictionary<MonsterType, CollectionMonster>();

    string prefix = "btn_charact";

	void Start () {
        suitGrid.onCenter += onDragFinished;
        ShowPageIcons(0);

        // Types missing from monsterMap are ignored by SetMonsterVisiable, so InitMonsters must
        // run first for anything to appear.
        for (int i = 1001; i <= 1011; ++i)
        {
            if (gameManager.Instance._dataManager.IsMonsterSpawned((MonsterType)i))
            {
                SetMonsterVisiable((MonsterType)i, true);
            }
        }
        for (int i = 1101; i <= 1111; ++i)
        {
            if (gameManager.Instance._dataManager.IsMonsterSpawned((MonsterType)i))
            {
                SetMonsterVisiable((MonsterType)i, true);
            }
        }

        if (gameManager.Instance._hero == 1)
        {
            UIScrollView scrollView = suitGrid.transform.parent.GetComponent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.MoveRelative(new Vector3(-7150, 0));
            }
        }
	}

    public void InitMonsters()
    {
        foreach (CollectionMonster monster in monsterList)
        {
            // Dictionary.Add throws on a repeated type, so each type may appear once in
            // monsterList and InitMonsters may run only once.
            monsterMap.Add(monster.type, monster);
        }

        Dictionary<int, MonsterBaseData.MonsterBaseUnit> monsterData = gameManager.Instance._bdm._monsterBaseData.getList();
        int count=0;
        foreach (KeyValuePair<int, MonsterBaseData.MonsterBaseUnit> pair in monsterData)
        {
            if (monsterMap.ContainsKey((MonsterType)pair.Key))
            {
                monsterMap[(MonsterType)pair.Key].FillData(pair.Value);
            }
            count++;
        }
    }

    public void SetMonsterVisiable(MonsterType type, bool bVisible)
    {
        if (monsterMap.ContainsKey(type))
        {
            monsterMap[type].SetVisiable(bVisible);
        }
    }

    private void ShowPageIcons(int index)
    {
        // Each dot covers two pages, e.g. page 5 lights dot 2.
        index /= 2;
        foreach (UISprite sprite in pageIcons)
        {
            sprite.enabled = false;
        }
        pageIcons[index].enabled = true;
    }


    private void onDragFinished(GameObject obj)
    {
        string name = suitGrid.centeredObject.name.ToString();
        // E.g. a child named btn_charact5 gives index 4.
        int index = int.Parse(name.Substring(prefix.Length))-1;
        if (currentPageIndex != index)
        {
            SoundManager.Instance.PlaySoundOverlap(SoundType.sys_slide);
            currentPageIndex = index;
        }
        
        ShowPageIcons(currentPageIndex);

        // monsterList must be ordered like the grid pages for the labels to match the centered
        // monster.
        CollectionMonster monster=monsterList[currentPageIndex];
        labName.text = monster.Name;
        labLvlLimit.text = monster.LvlLimit + "";
        labDes.text = monster.Des;
    }
}

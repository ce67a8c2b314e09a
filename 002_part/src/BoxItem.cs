/*
 * Drives one chest button on the main screen. Start reads how many keys this chest type needs from
 * the chest table and derives the gem price. UpdateState then sets the lock visuals and the shown
 * cost from the player's chests, keys and gems. CheckUnLock starts the opening effect, locks the
 * chest buttons and schedules OpenBox two seconds later. OpenBox rolls the rewards, shows them,
 * charges the cost through UseKey, removes one chest and refreshes the chest displays.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Each member reuses the matching EItemSpVaule value, so a BoxType casts directly to EItemSpVaule
/// when chest counts are read or changed.
/// </summary>
public enum BoxType
{
    Common = (int)EItemSpVaule.box_common_num,
    Silver = (int)EItemSpVaule.box_silver_num,
    Gold = (int)EItemSpVaule.box_gold_num,
}
public class BoxItem : MonoBehaviour {

    public BoxType type;    
    public UILabel unlockKeyNum;
    /// <summary>
    /// Stays 1 when the chest table has no entry for this type.
    /// </summary>
    private int unlockNeedKey = 1;
    private int unlockNeedGem;

    //state
    public GameObject cannotUnlockSprite;
    public GameObject canUnlockSprite;

    public Transform _key1;
    public Transform _key2;
    public Transform _Gem;
    public Transform numBox;

    public UISprite btnSprite;

    // Use this for initialization
	void Start () {
        ChestBaseData.ChestBaseUnit unit=gameManager.Instance._bdm._chestBaseData.getChestBaseUnit((int)type);
        if (unit != null)
        {
            unlockNeedKey=unit.keynum;
        }

        // The gem price is the key count times the key price, e.g. 3 keys at a key price of 20
        // cost 60 gems.
        unlockNeedGem = unlockNeedKey * gameManager.Instance._bdm._itemBaseData.keyPrice;

        UpdateState();

	}

   

    public void LockButton()
    {
        btnSprite.GetComponent<UIButton>().enabled = false;
        btnSprite.GetComponent<BoxCollider>().enabled = false;
    }

    private bool GemEnough()
    {
        return gameManager.Instance._dataManager.gems>=unlockNeedGem;
    }
    /// <summary>
    /// A single key2 covers the whole cost, so this is true with enough key1 or with any key2 at
    /// all.
    /// </summary>
    private bool KeyEnough()
    {
        int key1 = gameManager.Instance._dataManager.key1;
        int key2 = gameManager.Instance._dataManager.key2;
        if (key1 < unlockNeedKey && key2 < 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pays in the same priority that ButtonShowState displays: the full key1 count, else one key2,
    /// else the gem price. The analytics point records 1 only for the key1 path and 0 for both
    /// other paths.
    /// </summary>
    private void UseKey()
    {
        int key1 = gameManager.Instance._dataManager.key1;
        int key2 = gameManager.Instance._dataManager.key2;
        
        if (key1 >= unlockNeedKey)
        {
            gameManager.Instance._dataManager.updateKey1Num(unlockNeedKey * -1);
            UIManagerForMainScene.Instance.updateKey1NumShow(true);
            BuriedPoint.CollectOpenChestTypePoint(1);
        }
        else 
        {
            if (key2 > 0)
            {
                gameManager.Instance._dataManager.updateKey2Num(-1);
                UIManagerForMainScene.Instance.updateKey2NumShow(true);
            }
            else if(unlockNeedGem<=gameManager.Instance._dataManager.gems)
            {
                gameManager.Instance._dataManager.UpdateGemsNum(-1 * unlockNeedGem);
                UIManagerForMainScene.Instance.updateGemNumShow(true);
            }            
            BuriedPoint.CollectOpenChestTypePoint(0);
        }
    }

    

    public void UpdateState()
    {
        int boxnum = gameManager.Instance._dataManager.chestNum((EItemSpVaule)type);
        int key1 = gameManager.Instance._dataManager.key1;
        int key2 = gameManager.Instance._dataManager.key2;

        // Unlocking needs at least one chest and either keys or gems; e.g. 2 chests, no keys and
        // too few gems still show the locked sprite.
        if (boxnum <= 0 || (!KeyEnough() && !GemEnough()))
        {
            cannotUnlockSprite.SetActive(true);
            canUnlockSprite.SetActive(false);
            if (boxnum <= 0)
            {
                GrayUIController.Instance.ChangeUISpriteToGray(btnSprite, true, false);
            }
            else
            {
                GrayUIController.Instance.ChangeUISpriteToGray(btnSprite, false, true);
            }
            
        }
        else
        {
            cannotUnlockSprite.SetActive(false);
            canUnlockSprite.SetActive(true);
            GrayUIController.Instance.ChangeUISpriteToGray(btnSprite, false, true);

        }

        ButtonShowState();

        CommonMethods.DspNumNGUI(boxnum, numBox, false, NumAlignType.Center, 18.0f);
    }

    private void ButtonShowState()
    {
        int key1 = gameManager.Instance._dataManager.key1;
        int key2 = gameManager.Instance._dataManager.key2;
        // Only the icon choice matters below: 1 and 4 show key1 with the key count, 2 shows key2
        // with 1, and 0 and 3 show the gem price. With no chests left the key1 cost is shown, and
        // when nothing is affordable the gem price is shown.
        int showType = 0;//0,gem,1 key1,2 key2,3noshow gem1,,4noshow key1 

        if (gameManager.Instance._dataManager.chestNum((EItemSpVaule)type) <= 0)
        {
            showType = 4;
        }
        else
        {
            showType = 0;

            if (key1 >= unlockNeedKey)
            {
                showType = 1;
            }
            else if (key2 > 0)
            {
                showType = 2;
            }
            else if (GemEnough())
            {
                showType = 3;
            }
        }
        

        switch (showType)
        {
            case 1:
            case 4:
                _key1.gameObject.SetActive(true);
                _key2.gameObject.SetActive(false);
                _Gem.gameObject.SetActive(false);
                unlockKeyNum.text = unlockNeedKey + "";
                break;
            case 2:
                _key1.gameObject.SetActive(false);
                _key2.gameObject.SetActive(true);
                _Gem.gameObject.SetActive(false);
                unlockKeyNum.text = "1";
                break;
            case 0:
            case 3:
                _key1.gameObject.SetActive(false);
                _key2.gameObject.SetActive(false);
                _Gem.gameObject.SetActive(true);
                unlockKeyNum.text = unlockNeedGem + "";
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// open chestitem
    /// </summary>
    /// <returns>false , you should lock all items</returns>
    public bool CheckUnLock()
    {
        UpdateState();

        // A disabled UIButton, as LockButton leaves it, makes this return false without opening.
        if (!btnSprite.GetComponent<UIButton>().enabled)
            return false;

        if (canUnlockSprite.activeSelf)
        {
            EffectManager.Instance.PlayBoxOpen();
            // OpenBox is called by name after the 2-second effect, so renaming it breaks the open.
            Invoke("OpenBox",2.0f);

            //Burried Point for UniqueChestPlayer
            BuriedPoint.CollectUniqueChestPlayerPoint();

            int chestType = (int)type - (int)BoxType.Common;
            BuriedPoint.CollectOpenChestPoint(chestType);

            // Locks the box screen's item buttons before the delayed open runs.
            UIManagerForMainScene.Instance.box.LockBoxItemButtons();

            return false;
        }
        else
        {
            return true;
        }
        
    }



    private void OpenBox()
    {
        ChestBaseData.ChestBaseUnit chestDatas = gameManager.Instance._bdm._chestBaseData.getChestBaseUnit((int)type);
        List<RewardInfo> rewards = new List<RewardInfo>();

        int random1;
        // Each row for the current hero reads as reward type, min count, max count and a threshold
        // compared with a roll. Each row is rolled on its own, so a chest can give zero or several
        // rewards.
        for (int i = 0; i < chestDatas.itemData[gameManager.Instance._hero].Count; i++)
        {
            // Range with int bounds excludes the maximum, so rolls run from 0 to 10000; a
            // threshold of 2500 passes on 2501 of the 10001 outcomes.
            random1 = UnityEngine.Random.Range(0, 10001);
            Debug.Log("OpenBox   random1=" + random1);
            if (random1 <= chestDatas.itemData[gameManager.Instance._hero][i][3])
            {
                RewardInfo info = new RewardInfo();

                info.type = chestDatas.itemData[gameManager.Instance._hero][i][0];
                // The +1 makes the maximum count reachable, e.g. bounds 2 and 5 give 2 to 5.
                info.count = UnityEngine.Random.Range(chestDatas.itemData[gameManager.Instance._hero][i][1], chestDatas.itemData[gameManager.Instance._hero][i][2] + 1);
                rewards.Add(info);
            }
        }

        List<int[]> suit_datas = null;

        if (gameManager.Instance._hero == 0)
        {
            suit_datas = chestDatas.suitData1;
        }
        else
        {
            suit_datas = chestDatas.suitData2;
        }

        // One roll is shared by all suit rows. The first row in list order whose threshold is at
        // least the roll is granted and the loop stops, so at most one suit drops. Rows with 999
        // as the type are skipped.
        random1 = UnityEngine.Random.Range(0, 10001);
        Debug.Log("OpenBox   random2=" + random1);
        for (int i=0;i<suit_datas.Count;i++)
        {
            if (suit_datas[i][0] != 999)
            {
                if(random1<=suit_datas[i][1]){
                    RewardInfo info = new RewardInfo();

                    info.type = suit_datas[i][0];
                    info.count = 1;

                    info.ToSuitIdx();

                    rewards.Add(info);
                    break;
                }
            }
        }

        RewardMulti rMulti = UIManagerForMainScene.Instance.MultiReward(rewards, false, true);
        rMulti.SetStatusBar();

        // The cost is charged only now, two seconds after the click, using the balances at this
        // moment.
        UseKey();
        gameManager.Instance._dataManager.updateChestNum((EItemSpVaule)type, -1);

        UIManagerForMainScene.Instance.UpdateTotalChestShow();
        UIManagerForMainScene.Instance.box.updateItemState();

        gameManager.Instance._dataManager.updateDailyOpenBaoXiangNum(1);
    }
}

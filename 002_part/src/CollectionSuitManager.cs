/*
 * Manages the suit collection: four pages of CollectionItem slots, with two levels each for two
 * heroes, a per-page mixable flag and the mix button. InitSuits fills the slots from the suit
 * table, and LoadSuit and AddSuit set or raise slot counts. CheckSuitComlete marks the page
 * mixable when none of its slots is empty. MixButtonPressed then grants the reward through
 * logicManager, takes one from each slot and rechecks. Snapping the page grid updates the page
 * lights, the reward preview labels and the mixable state.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionSuitManager : MonoBehaviour 
{
    public CollectionItem[] btnCollectionItem1;//UIGrid Panel btn_suit1
    public CollectionItem[] btnCollectionItem2;
    public CollectionItem[] btnCollectionItem1_onion;//UIGrid Panel btn_suit1
    public CollectionItem[] btnCollectionItem2_onion;

    /// <summary>
    /// Points at the slot array of the page last passed through CheckSuitComlete. MixButtonPressed
    /// consumes from it, so a check must run before a mix.
    /// </summary>
    [HideInInspector]
    public CollectionItem[] currCollectionItem;

    public GameObject [] mixInfos;
    public GameObject [] mixInfos_result;
    public GameObject [] heroIcons;

    public UILabel mixTimesLabel;

    public UISprite mixButton;

    public GameObject mixableEffect;

    public UICenterOnChild suitGrid;
    public GameObject[] pagelight;

    /// <summary>
    /// Starts at 0 and is changed only by a grid snap.
    /// </summary>
    int pageIndex;

    /// <summary>
    /// One flag per page, in the same order as pageIndex: 0 and 1 for the first hero's arrays, 2
    /// and 3 for the onion arrays.
    /// </summary>
    bool[] bMixable = new bool[4];
    public bool Mixable(int idx)
    {
        return bMixable[idx];
    }

    /// <summary>
    /// Only the first two pages are considered.
    /// </summary>
    public bool HasMixable()
    {
        return (bMixable[0] || bMixable[1]);
    }

    public CollectionInfo_sell collectionInfo_sell;

    public GameObject mixSuccess;

    public GameObject TomatoCollections;
    public GameObject OnionCollections;

	// Use this for initialization
	void Start () {
        suitGrid.onCenter += onDragFinished_suit;

        // Both hero icons stay hidden until the first page snap shows the current hero's icon.
        heroIcons[0].SetActive(false);
        heroIcons[1].SetActive(false);
       
    }

    private void SetMixRewardInfo(int pageIdx)
    {
        for (int i = 0; i < mixInfos.Length; i++)
        {
            mixInfos[i].SetActive(false);
            mixInfos_result[i].SetActive(false);
        }

        mixInfos[pageIdx].SetActive(true);
        mixInfos_result[pageIdx].SetActive(true);

        heroIcons[0].SetActive(false);
        heroIcons[1].SetActive(false);
        heroIcons[gameManager.Instance._hero].SetActive(true);
        // Each info object must have a child named label with a UILabel, or Find returns null and
        // the access throws.
        UILabel lbl = mixInfos[pageIdx].transform.Find("label").GetComponent<UILabel>();
        UILabel lbl_result = mixInfos_result[pageIdx].transform.Find("label").GetComponent<UILabel>();


        // The page index splits into level and star, e.g. page 3 gives level 1 and star 1, so it
        // reads Hero1Suit[1] and HeroSuitRewardTimer[1].
        int level = pageIdx % 2;
        int star = pageIdx / 2;

        // The lookup uses star and level, and the description shown comes from this unit.
        SuitBaseData.SuitUnit suitInfo1 = gameManager.Instance._bdm._suitBaseData.getSuitUnit(star, level, 1, 0);

        mixInfos[pageIdx].GetComponent<UILabel>().text = suitInfo1.suitdes;
        // Once at least one suit of this kind has been made, the current values are shown in red
        // on both labels, together with the made count. Before that, only the top label and the
        // count label are set, in gray, from the base data with +1, and the result label is left
        // as it was.
        if (star == 0)
        {
            int animalSuitMaked = gameManager.Instance._dataManager.Hero0Suit[level];
            if (level == 0)
            {
                if (animalSuitMaked > 0)
                {
                    lbl.text = "+" + gameManager.Instance._dataManager.coinRecoverLimit;
                    lbl.color = Color.red;
                    mixTimesLabel.text = "+" + animalSuitMaked;
                    mixTimesLabel.color = Color.red;
                    lbl_result.text = "" + gameManager.Instance._dataManager.coinRecoverLimit;
                    lbl_result.color = Color.red;
                }
                else
                {
                    // E.g. a limit of 10 and a MaxLimitUnit of 5 show 15.
                    lbl.text = (gameManager.Instance._dataManager.coinRecoverLimit + gameManager.Instance._bdm._otherBaseData.MaxLimitUnit).ToString();
                    lbl.color = Color.gray;
                    mixTimesLabel.text = "+1";
                    mixTimesLabel.color = Color.gray;
                }
                
            }
            else
            {
                if (animalSuitMaked > 0)
                {
                    lbl.text = "" + gameManager.Instance._dataManager.HeroSuitRewardTimer[0];
                    lbl.color = Color.red;
                    mixTimesLabel.text = "+" + animalSuitMaked;
                    mixTimesLabel.color = Color.red;
                    lbl_result.text = "" + gameManager.Instance._dataManager.HeroSuitRewardTimer[0];
                    lbl_result.color = Color.red;
                }
                else
                {
                    lbl.text = "" + gameManager.Instance._bdm._otherBaseData.Hero0SuitBaseTimer;
                    lbl.color = Color.gray;
                    mixTimesLabel.text = "+1";
                    mixTimesLabel.color = Color.gray;
                }
            }
        }
        else
        {
            int foodSuitMaked = gameManager.Instance._dataManager.Hero1Suit[level];
            if (level == 0)
            {
                if (foodSuitMaked > 0)
                {
                    lbl.text = "" + gameManager.Instance._dataManager.coinRecoverTimer;
                    lbl.color = Color.red;
                    mixTimesLabel.text = "+" + foodSuitMaked;
                    mixTimesLabel.color = Color.red;
                    lbl_result.text = "" + gameManager.Instance._dataManager.coinRecoverTimer;
                    lbl_result.color = Color.red;
                }
                else
                {
                    // Shows the timer minus Hero1SuitTimerUnit, e.g. 60 and 10 show 50.
                    lbl.text = "" + (gameManager.Instance._dataManager.coinRecoverTimer - gameManager.Instance._bdm._otherBaseData.Hero1SuitTimerUnit);
                    lbl.color = Color.gray;
                    mixTimesLabel.text = "+1";
                    mixTimesLabel.color = Color.gray;
                }
                
            }
            else
            {
                if (foodSuitMaked > 0)
                {
                    lbl.text = "" + gameManager.Instance._dataManager.HeroSuitRewardTimer[1];
                    lbl.color = Color.red;
                    mixTimesLabel.text = "+" + foodSuitMaked;
                    mixTimesLabel.color = Color.red;
                    lbl_result.text = "" + gameManager.Instance._dataManager.HeroSuitRewardTimer[1];
                    lbl_result.color = Color.red;
                }
                else
                {
                    lbl.text = "" + gameManager.Instance._bdm._otherBaseData.Hero1SuitBaseTimer;
                    lbl.color = Color.gray;
                    mixTimesLabel.text = "+1";
                    mixTimesLabel.color = Color.gray;
                }
            }
        }


    }

    
    private void onDragFinished_suit(GameObject obj)
    {
        
        string name = suitGrid.centeredObject.gameObject.name.ToString();
        // Only the last character of the child's name is read, e.g. a name ending in 3 gives page
        // 2. Page names must therefore end in a single digit from 1 to 4.
        int index = int.Parse(name.Substring(name.Length -1, 1)) - 1;
        if (pageIndex != index)
        {
            SoundManager.Instance.PlaySoundOverlap(SoundType.sys_slide);
            pageIndex = index;
        }

        foreach (GameObject go in pagelight)
        {
            go.SetActive(false);
        }
        pagelight[pageIndex].SetActive(true);

        SetMixRewardInfo(pageIndex);
        // CheckSuitComlete then picks the slot array for this page.
        CheckSuitComlete(pageIndex);
    }

    public void InitSuits()
    {
        {
            List<SuitBaseData.SuitUnit> list;
            // Hero 0 fills the first two arrays and hero 1 fills the onion arrays; each table list
            // must have at least as many entries as the array it fills.
            for (int heroIdx = 0; heroIdx < 2; heroIdx++)
            {
                list = gameManager.Instance._bdm._suitBaseData.getSuitUnitList(heroIdx, 0);
                for (int i = 0; i < btnCollectionItem1.Length; i++)
                {
                    if (heroIdx == 0)
                    {
                        // A count of 0 adds nothing, so any count already loaded is kept.
                        btnCollectionItem1[i].FillUnitData(list[i], 0, this);
                    }
                    else
                    {
                        btnCollectionItem1_onion[i].FillUnitData(list[i], 0, this);
                    }
                }

                list = gameManager.Instance._bdm._suitBaseData.getSuitUnitList(heroIdx, 1);
                for (int i = 0; i < btnCollectionItem2.Length; i++)
                {
                    if (heroIdx == 0)
                    {
                        btnCollectionItem2[i].FillUnitData(list[i], 0, this);
                    }
                    else
                    {
                        btnCollectionItem2_onion[i].FillUnitData(list[i], 0, this);
                    }
                }
            }
        }
    }

    public void LoadSuit(SuitBaseData.SuitUnit unit, int count)
    {
        int id = unit.id;
        // IDs below 18 go to the first hero's arrays; the rest go to the onion arrays after
        // subtracting 18. suitid 0 selects the first array and any other value selects the second
        // array with 9 subtracted. E.g. id 12 with suitid 1 lands in btnCollectionItem2[3], and id
        // 20 with suitid 0 lands in btnCollectionItem1_onion[2].
        if (id < 18)
        {
            if (unit.suitid == 0)
            {
                // FillUnitData adds the count, so loading the same unit twice doubles it.
                btnCollectionItem1[id].GetComponent<CollectionItem>().FillUnitData(unit, count, this);
            }
            else
            {
                btnCollectionItem2[id - 9].GetComponent<CollectionItem>().FillUnitData(unit, count, this);
            }
        }
        else
        {
            id -= 18;
            if (unit.suitid == 0)
            {
                btnCollectionItem1_onion[id].GetComponent<CollectionItem>().FillUnitData(unit, count, this);
            }
            else
            {
                btnCollectionItem2_onion[id - 9].GetComponent<CollectionItem>().FillUnitData(unit, count, this);
            }
        }

    }

    public void AddSuit(SuitBaseData.SuitUnit unit)
    {
        int id = unit.id;

        // Same ID mapping as LoadSuit, adding one to the slot.
        if (id < 18)
        {
            if (unit.suitid == 0)
            {
                btnCollectionItem1[id].GetComponent<CollectionItem>().UpdateCount(1);
            }
            else
            {
                btnCollectionItem2[id - 9].GetComponent<CollectionItem>().UpdateCount(1);
            }
        }
        else
        {
            id-=18;
            if (unit.suitid == 0)
            {
                btnCollectionItem1_onion[id].GetComponent<CollectionItem>().UpdateCount(1);
            }
            else
            {
                btnCollectionItem2_onion[id - 9].GetComponent<CollectionItem>().UpdateCount(1);
            }
        }

        CheckSuitComlete(unit.suitid);
    }

    public void SuitItemClicked(CollectionItem suit)
    {
        // The panel is activated before SetInfo fills it.
        collectionInfo_sell.gameObject.SetActive(true);
        collectionInfo_sell.SetInfo(suit);

        // The first sell button is enabled only when the slot holds at least one.
        if (suit.Count > 0)
        {
            collectionInfo_sell.SetFirstSellButtonValid(true);
        }
        else
        {
            collectionInfo_sell.SetFirstSellButtonValid(false);
        }
    }

    /// <summary>
    /// Slots are laid out three per star, e.g. star 2 and index 1 read slot 7; a hero other than 0
    /// or 1 returns -1.
    /// </summary>
    public int SuitCount(int hero, int level, int star, int index)
    {
        CollectionItem[] items;
        if (hero == 0)
        {
            if (level == 0)
            {
                items = btnCollectionItem1;
            }
            else
            {
                items = btnCollectionItem2;
            }
        }
        else if (hero == 1)
        {
            if (level == 0)
            {
                items = btnCollectionItem1_onion;
            }
            else
            {
                items = btnCollectionItem2_onion;
            }
        }
        else
        {
            return -1;
        }

        CollectionItem item = items[star * 3 + index];
        return item.Count;
    }

    public void CheckSuitComlete(int pageIdx)
    {
        // The array follows the pageIndex field, the page last snapped to.
        if (pageIndex == 0)
        {
            currCollectionItem = btnCollectionItem1;
        }
        else if (pageIndex == 1)
        {
            currCollectionItem = btnCollectionItem2;
        }
        else if (pageIndex == 2)
        {
            currCollectionItem = btnCollectionItem1_onion;
        }
        else if (pageIndex == 3)
        {
            currCollectionItem = btnCollectionItem2_onion;
        }

        bool bHasNoSuit=false;
        // A single empty slot blocks the mix.
        foreach(CollectionItem item in currCollectionItem)
        {
            if (item.Count <= 0)
            {
                bHasNoSuit = true;
                break;
            }
        }

        if (!bHasNoSuit)
        {
            // A full page also triggers the Suit_enter teaching guide.
            GrayUIController.Instance.ChangeUISpriteToGray(mixButton, false, true);
            mixableEffect.SetActive(true);

            //show Mixable teach
            TeachManager.Instance.ShowTeachGuide(TeachType_Guide.Suit_enter);
        }
        else
        {
            GrayUIController.Instance.ChangeUISpriteToGray(mixButton, true, true);
            mixableEffect.SetActive(false);
        }

        bMixable[pageIndex] = !bHasNoSuit;
        // The effect is set again from the stored flag, matching the branch above.
        mixableEffect.SetActive(bMixable[pageIndex]);

        UIManagerForMainScene.Instance.UpdateSuitCollectionNumShow();

    }

    public void MixSuccessPanelClicked()
    {
        TeachManager.Instance.ShowTeachGuide(TeachType_Guide.Suit_mixReward, false);
    }

    public void MixButtonPressed()
    {
        Debug.Log("MixButtonPressed");
        if (bMixable[pageIndex])
        {
            mixSuccess.SetActive(true);
            // The reward is granted before the preview is rebuilt, so the labels show the values
            // after this mix.
            MixReward();
            SetMixRewardInfo(pageIndex);

            SoundManager.Instance.PlaySoundOverlap(SoundType.sys_mixreward);

            // On a mixable page every slot holds at least one, so each loses exactly one.
            foreach (CollectionItem item in currCollectionItem)
            {
                if (item.Count > 0)
                {
                    item.UpdateCount(-1);
                }
            }

            // Rechecking may clear the flag when a slot reaches zero.
            CheckSuitComlete(pageIndex);

        }
        else
        {
            // On a page that is not mixable, only a tip is shown and nothing is consumed.
            Tooltip.Instance.ShowEasyTip(Words.NotEnoughSuit);
        }
    }

    private void MixReward()
    {
        // Passes the current hero and pageIndex % 2, the page's level.
        logicManager.Instance.UpdateSuitReward(true, 1, gameManager.Instance._hero,pageIndex % 2);

        //Burried Point for SuitMade
        if (gameManager.Instance._hero == 0)
        {
            // The analytics record the current hero's level and its first suit counter.
            BuriedPoint.CollectSuitMade1Point(gameManager.Instance._dataManager.level[gameManager.Instance._hero]);
            BuriedPoint.CollectSuitMadeLevel1Point(gameManager.Instance._dataManager.Hero0Suit[0]);
        }
        else if (gameManager.Instance._hero == 1)
        {
            BuriedPoint.CollectSuitMade2Point(gameManager.Instance._dataManager.level[gameManager.Instance._hero]);
            BuriedPoint.CollectSuitMadeLevel2Point(gameManager.Instance._dataManager.Hero1Suit[0]);
        }
    }
}

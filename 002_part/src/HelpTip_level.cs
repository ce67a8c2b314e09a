/*
 * Each time it is enabled, shows the next level's max bet and level-up coin reward for the current
 * hero, read from the level-up table row for the hero's level plus one.
 */
using UnityEngine;

public class HelpTip_level : MonoBehaviour
{
    public Transform numNextLvlmaxBet;
    public Transform numNextLvlCoinReward;
    private int _hero = -1;

    void OnEnable()
    {
        int hero_ = SlotManager.Instance._hero;
        int lvl_ = SaveDataManager.Instance._dataManager.level[hero_];
        TableItemtbl_lvup data_ = Tabletbl_lvup.Instance().FindItem(lvl_ + 1);
        CommonMethods.DspNumNGUI(data_.m_bet3, numNextLvlmaxBet, false, NumAlignType.Left, 18f);
        CommonMethods.DspNumNGUI(data_.m_leveluprewardcount, numNextLvlCoinReward, false, NumAlignType.Left, 18f);
    }
}

using UnityEngine;

/// <summary>
/// The bet of a spin, one of the three the level allows (tbl_lvup m_bet1..3). The bet button steps
/// through them; a new level keeps the chosen step.
/// </summary>
public class SlotBet : MonoBehaviour {
    public UILabel betLabel;
    int[] bets = new int[3];
    int index;

    public int CurrBet { get { return bets[index]; } }

    public void SetBetData(int bet1, int bet2, int bet3) {
        bets = new int[] { bet1, bet2, bet3 };
        betLabel.text = CurrBet.ToString();
    }

    public void OnBetButtonClicked() {
        index = (index + 1) % bets.Length;
        betLabel.text = CurrBet.ToString();
    }
}

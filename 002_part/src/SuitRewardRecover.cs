/*
 * Pays out recurring suit rewards. Each frame, every enabled unit compares the time since its last
 * payout with the shared coinRecoverTimer. When the timer is reached, it spawns a random number of
 * reward items at the table center; otherwise it sends the remaining whole seconds to the UI
 * countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuitRewardRecover : MonoBehaviour {
    public class SuitRewardRecoverUnit
    {
        public float lastTime;
        public bool isEnable;
        public float timerOffset;
        public int rewardid;
        public int numMin;
        public int numMax;
        public SuitRewardRecoverUnit(bool isEnable, float timerOffset, int rewardid, int numMin, int numMax)
        {
            this.isEnable = isEnable;
            this.timerOffset = timerOffset;
            this.rewardid = rewardid;
            this.numMin = numMin;
            this.numMax = numMax;
        }
        public void UpdateData(bool isEnable, float timerOffset)
        {
            this.isEnable = isEnable;
            this.timerOffset = timerOffset;
        }
        public void Update()
        {
            CalcTime();

        }
        void CalcTime()
        {
            // lastTime starts at 0, so the first payout comes once Time.time reaches the timer.
            // With a 60 second timer and 45.7 seconds elapsed, the UI shows 14.
            float timeOffset = Time.time - lastTime;
            if (timeOffset >= gameManager.Instance._dataManager.coinRecoverTimer)
            {
                gameManager.Instance._itemManager.SpawnMultiple(rewardid, Random.Range(numMin, numMax), SpawnPosType.POS_TableCenter_together, 0.2f);
                resetTime();
            }
            else
            {
                UIManagerForMainScene.Instance.UpdateCoinRecoverTimer((int)(gameManager.Instance._dataManager.coinRecoverTimer - timeOffset));
            }
        }
        void resetTime()
        {
            lastTime = Time.time;
        }
    }

    private DataManager _dm;
    public List<SuitRewardRecoverUnit> _slist;
    // Use this for initialization
    void Start () {
        _dm = gameManager.Instance._dataManager;
        _slist = new List<SuitRewardRecoverUnit>();
        // Random.Range with int bounds excludes the maximum, so the coin unit pays 20 to 49 and
        // the gem unit always pays 1. Each unit is enabled by the second entry of its hero's suit
        // data.
        AddReward(new SuitRewardRecoverUnit(_dm.Hero0Suit[1] > 0, 100, (int)EItemSpVaule.Coin1, 20, 50));
        AddReward(new SuitRewardRecoverUnit(_dm.Hero1Suit[1] > 0, 100, RewardMulti.GemId, 1, 2));
        
	}
    public void AddReward(SuitRewardRecoverUnit reward)
    {
        _slist.Add(reward);
    }
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < _slist.Count; ++i)
        {
            if (_slist[i].isEnable)
            {
                _slist[i].Update();
            }
        }
	}
}

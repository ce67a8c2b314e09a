using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The slot machine of the third stage. Loads the slot tables, takes the bet from SlotBet, draws each
/// result from tbl_3rdsolt (or the cheat book row named by the play number) and pays it through
/// UIManager.
/// </summary>
public class SlotManager : MonoBehaviour {
    public static SlotState currentState = SlotState.Ready;
    private static SlotManager me;
    public static SlotManager Instance { get { return me; } }

    public BaseDataManager _bdm;
    public int _hero = 2;
    public SingleSlot[] slots;
    public float spinTime = 2f;

    DataManager _dataManager;
    bool paused;
    bool bAuto;
    int autoLeft;
    bool quickStop;
    bool waitEffect;
    List<System.Action> stopEffects = new List<System.Action>();
    Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

    void Awake() {
        me = this;
        currentState = SlotState.Ready;
        _bdm = new BaseDataManager();
        _bdm.Init();
        if (SaveDataManager.Instance == null) {
            GameObject.Instantiate((GameObject)Resources.Load("Prefab/SaveDataManager"));
            SaveDataManager.Instance.Init();
        }
        _dataManager = SaveDataManager.Instance._dataManager;

        string strPath = Application.streamingAssetsPath + "/Config/Android/CN/";
        Tabletbl_3rdsolt.Instance().Load(strPath + "tbl_3rdsolt.dat", true);
        Tabletbl_3rdsolt_item.Instance().Load(strPath + "tbl_3rdsolt_item.dat", true);
        Tabletbl_CheatBook.Instance().Load(strPath + "tbl_CheatBook.dat", true);
        Tabletbl_CheatBook_bonus.Instance().Load(strPath + "tbl_CheatBook_bonus.dat", true);
        Tabletbl_lvup.Instance().Load(strPath + "tbl_lvup.dat", true);
    }

    void Start() {
        UIManager.Instance.SpinClickedEvent += StartSpin;
        UIManager.Instance.AutoSpinClickedEvent += OnAutoSpin;
        SlotEffectManager.Instance.EndSingleEffEvent += OnEndSingleEff;
    }

    void OnApplicationQuit() {
        SaveDataManager.Instance.Save((HeroType)_hero);
    }

    void OnApplicationPause(bool isPause) {
        if (isPause) SaveDataManager.Instance.Save((HeroType)_hero);
    }

    /// <summary> btn_main: back to the start scene, as gameManager.SwitchScene does for heroes 0 and 1. </summary>
    public void SwitchScene() {
        SaveDataManager.Instance.Save((HeroType)_hero);
        _dataManager.setGotoSceneName(sceneType.start.ToString());
        _dataManager.LastSceneIndex = _hero;
        Application.LoadLevel("loading");
    }

    public void Pause() {
        paused = true;
        UIManager.Instance.Pause();
    }

    public void Resume() {
        paused = false;
        UIManager.Instance.Resume();
    }

    public Texture GetTexture(string iconName) {
        if (!textures.ContainsKey(iconName)) textures[iconName] = Resources.Load<Texture>("SlotIcon/" + iconName);
        return textures[iconName];
    }

    /// <summary> stopBtn: stops the reels at once. </summary>
    public void OnStopClicked() {
        quickStop = true;
    }

    /// <summary> stopBtn_auto: ends auto play; the current spin still finishes. </summary>
    public void OnStopAutoClicked() {
        bAuto = false;
        autoLeft = 0;
        UIManager.Instance.UpdateAutoPlayTimes(0);
        UIManager.Instance.SetSpinButtonState(currentState, false);
    }

    /// <summary> count more spins follow the one started now. </summary>
    void OnAutoSpin(int count) {
        if (currentState != SlotState.Ready || paused) return;
        bAuto = true;
        autoLeft = count;
        StartSpin();
    }

    void OnEndSingleEff(GameObject sender) {
        waitEffect = false;
    }

    /// <summary>
    /// A free spin is taken while freeLaba remains, otherwise the bet is paid. With too few coins
    /// auto play ends and the coin shop opens.
    /// </summary>
    void StartSpin() {
        if (currentState != SlotState.Ready || paused) return;
        UIManager ui = UIManager.Instance;
        int bet = ui.slotBet.CurrBet;
        bool free = _dataManager.freeLaba > 0;
        if (free) {
            _dataManager.updateFreeLabaNum(-1);
            ui.UpdateFreeSpinShow();
        }
        else if (_dataManager.coins >= bet) {
            _dataManager.UpdateCoinNum(-bet);
            ui.UpdateCoinsNumShow(true);
            _dataManager.slotTotalCost += bet;
        }
        else {
            OnStopAutoClicked();
            ui.OnAddCoinButtonClicked();
            return;
        }
        StartCoroutine(Spin(bet, free));
    }

    /// <summary>
    /// The cheat book (the bonus one for free spins) names the result of a play number; otherwise
    /// the result is drawn by m_prob weight.
    /// </summary>
    TableItemtbl_3rdsolt Draw(bool free) {
        int playNo = _dataManager.slotPlayedCount + 1;
        int resultId = 0;
        if (free && Tabletbl_CheatBook_bonus.Instance().FindItem(playNo) != null)
            resultId = Tabletbl_CheatBook_bonus.Instance().FindItem(playNo).m_resultId;
        else if (!free && Tabletbl_CheatBook.Instance().FindItem(playNo) != null)
            resultId = Tabletbl_CheatBook.Instance().FindItem(playNo).m_resultId;
        if (Tabletbl_3rdsolt.Instance().FindItem(resultId) != null) return Tabletbl_3rdsolt.Instance().FindItem(resultId);

        List<TableItemtbl_3rdsolt> list = Tabletbl_3rdsolt.Instance().ListData();
        int total = 0;
        foreach (TableItemtbl_3rdsolt row in list) total += row.m_prob;
        int r = Random.Range(0, total);
        foreach (TableItemtbl_3rdsolt row in list) {
            r -= row.m_prob;
            if (r < 0) return row;
        }
        return list[list.Count - 1];
    }

    /// <summary>
    /// The first m_count reels show item m_itemID; the others show distinct symbols that are neither
    /// that item nor a pumpkin (ids 1-3), so they make no other line.
    /// </summary>
    void ShowResult(TableItemtbl_3rdsolt row) {
        TableItemtbl_3rdsolt_item win = Tabletbl_3rdsolt_item.Instance().FindItem(row.m_itemID);
        List<TableItemtbl_3rdsolt_item> fill = Tabletbl_3rdsolt_item.Instance().ListData().FindAll(t => t.m_id > 3 && t.m_id != row.m_itemID);
        SlotEffectManager sem = SlotEffectManager.Instance;
        for (int i = 0; i < slots.Length; i++) {
            if (win != null && i < row.m_count) {
                slots[i].SetData(win);
                Keep(sem.PlaySlotEffect(slots[i]), sem.StopSlotEffect);
                Keep(sem.PlaySlotAnim(slots[i]), sem.StopSlotAnim);
                if (win.m_id <= 3) Keep(sem.PlayJackpotFlyEffect(i), sem.StopJackpotFlyEffect);
            }
            else {
                int k = Random.Range(0, fill.Count);
                slots[i].SetData(fill[k]);
                fill.RemoveAt(k);
            }
        }
    }

    void Keep(Transform eff, System.Action<Transform> stop) {
        if (eff != null) stopEffects.Add(() => stop(eff));
    }

    IEnumerator Spin(int bet, bool free) {
        UIManager ui = UIManager.Instance;
        currentState = SlotState.Moving;
        ui.SetSpinButtonState(SlotState.Moving, bAuto);
        foreach (System.Action stop in stopEffects) stop();
        stopEffects.Clear();

        TableItemtbl_3rdsolt row = Draw(free);
        List<TableItemtbl_3rdsolt_item> items = Tabletbl_3rdsolt_item.Instance().ListData();
        quickStop = false;
        for (float t = 0; t < spinTime && !quickStop; t += Time.deltaTime) {
            foreach (SingleSlot s in slots) s.SetData(items[Random.Range(0, items.Count)]);
            yield return null;
        }
        ShowResult(row);

        int win = (int)(bet * row.m_result);
        ui.UpdateRewardCoins(win);
        ui.UpdateJackpot(bet * 0.1f);
        if (row.m_itemID >= 1 && row.m_itemID <= 3) {
            _dataManager.jackpotPoint_3rd += row.m_count;
            StartCoroutine(ui.PlayJackpotCharctorAnim(1f));
        }
        // ShowGetHint runs on the UI, which a banner deactivates: let it credit the win first.
        if (win > 0) yield return new WaitForSeconds(3.5f);

        // Levels of the last exp are raised tick by tick; counting them again would pay them twice.
        while (LevelPending()) yield return null;
        int lvCoins = ui.UpdateExp(bet);
        if (lvCoins > 0) ui.BeginDynamicUptateUserCoin(lvCoins);
        // The level-up banner hides the UI and stops its coroutines, so the spin ends after it.
        while (LevelPending()) yield return null;

        if (row.m_result >= 10) SlotEffectManager.Instance.AddCongratulationToList(row.m_result, win);
        if (_dataManager.jackpotPoint_3rd >= DataManager.maxJackpotPoint_3rd) {
            int pool = (int)_dataManager.poolCoins[_hero];
            _dataManager.jackpotPoint_3rd = 0;
            _dataManager.poolCoins[_hero] = 100;
            ui.BeginDynamicUptateUserCoin(pool);
            SlotEffectManager.Instance.PlayJackpot(pool);
            ui.ClearJackpot();
        }
        waitEffect = SlotEffectManager.Instance.CheckEffectList() || !ui.gameObject.activeSelf;
        while (waitEffect) yield return null;

        _dataManager.slotPlayedCount++;
        _dataManager.slotPlayedCount_activity++;
        currentState = SlotState.Ready;
        if (bAuto && autoLeft > 0) StartCoroutine(NextAuto());
        else {
            bAuto = false;
            ui.SetSpinButtonState(SlotState.Ready, false);
        }
    }

    bool LevelPending() {
        return _dataManager.level[_hero] < 99 && _dataManager.exp[_hero] >= Tabletbl_lvup.Instance().FindItem(_dataManager.level[_hero] + 1).m_levelupterm;
    }

    IEnumerator NextAuto() {
        yield return new WaitForSeconds(0.5f);
        while (paused || !UIManager.Instance.gameObject.activeSelf) yield return null;
        if (!bAuto) yield break;
        UIManager.Instance.UpdateAutoPlayTimes(--autoLeft);
        StartSpin();
    }
}

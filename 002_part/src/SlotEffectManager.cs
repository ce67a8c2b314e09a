//this class is use to manager all the effects which were played in slot Stop event;
//include Particle;  Anim; data collect;  
//for performance optimization , this object has a object pool, use to pool above eff object;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class SlotEffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Instance returns null before any instance has awoken, and a later instance
    /// replaces an earlier one.
    /// </summary>
    private static SlotEffectManager inst;
    public GameObject EFFSEN_pumpkin;
    public GameObject EFFSEN_key1;
    public GameObject EFFSEN_key2;
    public GameObject EFFSEN_common;
    public GameObject EFFSEN_3number;
    public GameObject EFFSEN_3castle;
    public GameObject EFFSEN_3chest;
    public GameObject EFFSEN_3coffers;
    public GameObject EFFSEN_3coin;
    public GameObject effnangua_02;

    /// <summary>
    /// The names of these prefabs become pool keys. flySlot's prefab must be named exactly flySlot,
    /// because PlayCardFlyEffect spawns by that literal.
    /// </summary>
    public GameObject flySlot;
    public GameObject slot_n17;
    public GameObject slot_n18;
    public GameObject slot_n19;
    public GameObject slot_n20;
    public GameObject slot_n21;
    public GameObject slot_n22;
    public GameObject slot_n23;
    public GameObject slot_n24;
    public GameObject slot_n29;
    public GameObject slot_n30;

    //------------below is for Jackpot and Congratulations  effect obj
    public EffectMask mask;
    public EffJackpot jackpot;
    public EffCongratulations congra;
    public EffLevelUp LevelUp;

    //coin change effect
    public GameObject EFFUI_coinbox;
    public GameObject Coin_suckup;
    public GameObject Eff_wave;
    public GameObject _effGezi;

    /// <summary>
    /// Holds the full-screen effects waiting to be shown. The Add and Play methods let jackpot,
    /// congra and LevelUp in at most once each. currEffect is the one on screen, or null.
    /// </summary>
    private List<GameObject> effList = new List<GameObject>();
    private GameObject currEffect;

    public GameObject effui_nangua01;

    public Camera mainCamera;
    public Camera slotCamera;
    public Camera uiCcamera;

    /// <summary>
    /// World positions of the reels, indexed by slotIdx, used as start points for the fly effects.
    /// </summary>
    public Transform[] slotPosArr;
    /// <summary>
    /// Maps a prefab name to its pool parent. The same name is the key for spawning and despawning,
    /// which is why spawned objects are renamed to it.
    /// </summary>
    Dictionary<string, Transform> poolParentList = new Dictionary<string, Transform>();

    SpawnPool spawnPool;

    public Transform cardCollPos;
    public Transform jackpotTargetPos;

    //------------ general slot eff end-----------------


    public event EffEndHandler EndSingleEffEvent;

    public delegate void EffEndHandler(GameObject sender);

    public static SlotEffectManager Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        // Mask and level-up start hidden, and ShowSingleEffect turns them on.
        mask.gameObject.SetActive(false);
        LevelUp.gameObject.SetActive(false);
        mask.ClickedEvent += OnMaskClicked;
        // The pool must be fetched before InitPool registers prefab types in it.
        spawnPool = PoolManager.Pools["SlotEffectPool"];
        InitPool();
        // Starts the _effGezi cycle: it first appears 5 s after Start, then stays visible for 3 s
        // and hidden for 30 s, with OpenGezi and CloseGezi calling each other in turn.
        Invoke("OpenGezi", 5f);
    }

    void CloseGezi()
    {
        _effGezi.SetActive(false);
        Invoke("OpenGezi", 30f);
    }

    void OpenGezi()
    {
        _effGezi.SetActive(true);
        Invoke("CloseGezi", 3f);
    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Returns null for a type that CreatePoolByType never registered. Otherwise it spawns the
    /// object under that type's pool parent.
    /// </summary>
    Transform SpwanFromPool(string type)
    {
        Transform parent_;
        if (poolParentList.TryGetValue(type, out parent_))
        {
            return spawnPool.Spawn(type, parent_);
        }
        return null;
    }

    /// <summary>
    /// Does nothing for an unregistered type, so an object whose name no longer matches its prefab
    /// is not returned to the pool.
    /// </summary>
    void DespawnFromPool(string type, Transform effect, float delaytime = 0f)
    {
        Transform parent_;
        if (poolParentList.TryGetValue(type, out parent_))
        {
            spawnPool.Despawn(effect, delaytime, parent_);
        }
    }


    /// <summary>
    /// Registers 21 prefabs, each with a preload of 10 and a cull threshold of 15, both passed to
    /// CommonMethods.CreatePoolByType.
    /// </summary>
    void InitPool()
    {
        CreatePoolByType(EFFSEN_pumpkin, 10, 15);
        CreatePoolByType(EFFSEN_key1, 10, 15);
        CreatePoolByType(EFFSEN_key2, 10, 15);
        CreatePoolByType(EFFSEN_common, 10, 15);
        CreatePoolByType(EFFSEN_3number, 10, 15);
        CreatePoolByType(EFFSEN_3castle, 10, 15);
        CreatePoolByType(EFFSEN_3chest, 10, 15);
        CreatePoolByType(EFFSEN_3coffers, 10, 15);
        CreatePoolByType(EFFSEN_3coin, 10, 15);
        CreatePoolByType(effnangua_02, 10, 15);

        //anim
        CreatePoolByType(slot_n17, 10, 15);
        CreatePoolByType(slot_n18, 10, 15);
        CreatePoolByType(slot_n19, 10, 15);
        CreatePoolByType(slot_n20, 10, 15);
        CreatePoolByType(slot_n21, 10, 15);
        CreatePoolByType(slot_n22, 10, 15);
        CreatePoolByType(slot_n23, 10, 15);
        CreatePoolByType(slot_n24, 10, 15);
        CreatePoolByType(slot_n29, 10, 15);
        CreatePoolByType(slot_n30, 10, 15);

        //fly
        CreatePoolByType(flySlot, 10, 15);
    }

    void CreatePoolByType(GameObject prefab, int preloadAmount, int cullAbove)
    {
        // A second prefab with the same name is only logged and skipped, because names are the
        // pool keys.
        if (poolParentList.ContainsKey(prefab.name))
        {
            Debug.Log("this type pool was already created!!!   type=" + prefab.name);
            return;
        }
        // Fetches the pool here as well, in case it has not been set yet.
        if (spawnPool == null)
        {
            spawnPool = PoolManager.Pools["SlotEffectPool"];
        }
        Transform typePool_ = CommonMethods.CreatePoolByType(spawnPool, prefab, 0, preloadAmount, cullAbove);
        poolParentList[prefab.name] = typePool_;
    }


    public Transform PlaySlotEffect(SingleSlot slot)
    {
        TableItemtbl_3rdsolt_item data = slot.Data;
        // The table row's m_effect string is the pool key, so it must match a registered prefab
        // name. Otherwise nothing plays and null is returned.
        Transform effect = SpwanFromPool(data.m_effect);
        if (effect != null)
        {
            effect.parent = slot.transform;
            effect.localPosition = Vector3.zero;
            effect.localScale = Vector3.one;
            // Sets the name back to the key, because StopSlotEffect despawns by eff.name.
            effect.name = data.m_effect;

            PlayParticle(effect);
            // Table ids 1 to 3 also tint the pumpkin, with the id cast directly to
            // EffPumpkinColor.
            if (data.m_id == 1 || data.m_id == 2 || data.m_id == 3)
            {
                EffPumpkin pump = effect.GetComponent<EffPumpkin>();
                pump.SetColor((EffPumpkinColor)data.m_id);
            }
        }
        return effect;
    }

    public void StopSlotEffect(Transform eff)
    {
        DespawnFromPool(eff.name, eff);
    }

    public Transform PlaySlotAnim(SingleSlot slot)
    {
        TableItemtbl_3rdsolt_item data = slot.Data;
        // An empty m_anim means the symbol has no animation, and null is returned.
        if (data.m_anim != string.Empty)
        {
            Transform anim = SpwanFromPool(data.m_anim);
            if (anim != null)
            {
                anim.parent = slot.transform;
                anim.localPosition = Vector3.zero;
                anim.localScale = Vector3.one;
                anim.name = data.m_anim;
                //hide icon
                slot.target.SetActive(false);

                return anim;
            }
        }

        return null;
    }

    public void StopSlotAnim(Transform anim)
    {
        // Expects a SlotAnim component on the object or one of its children.
        anim.GetComponentInChildren<SlotAnim>().Stop();
        DespawnFromPool(anim.name, anim);
    }

    /// <summary>
    /// This coroutine waits 0.5 s, then spawns a flySlot textured with the symbol's icon at reel
    /// slotIdx. Over delaytime seconds it shrinks the object to 0.3 scale, spins it one full turn
    /// and moves it linearly to cardCollPos, then returns it to the pool.
    /// </summary>
    public IEnumerator PlayCardFlyEffect(int slotIdx, SingleSlot slot, float delaytime = 1f)
    {
        yield return new WaitForSeconds(0.5f);
        Transform effect = SpwanFromPool("flySlot");
        Transform icon = effect.Find("icon");
        icon.GetComponent<MeshRenderer>().material.mainTexture = SlotManager.Instance.GetTexture(slot.Data.m_icon);

        Vector3 fromPos = slotPosArr[slotIdx].position;
        effect.position = fromPos;
        effect.localScale = Vector3.one;
        effect.gameObject.SetActive(true);
        Vector3 toPos = cardCollPos.position;
        toPos.z = 3.38f;

        // Kills tweens left on a reused pooled object, so they do not conflict with the new ones.
        effect.DOKill();

        effect.DOScale(new Vector3(0.3f, 0.3f, 0.1f), delaytime);
        // FastBeyond360 makes the rotation from 0 to 360 a full turn instead of treating it as no
        // change.
        effect.DORotate(new Vector3(0, 0, 360), delaytime, RotateMode.FastBeyond360);
        effect.DOMove(toPos, delaytime, false).SetEase(Ease.Linear).OnComplete(() =>
        {
            transform.DOKill();
            DespawnFromPool("flySlot", effect, 0f);
        });
    }

    /// <summary>
    /// Spawns effnangua_02 at reel slotIdx and starts its particles. After 0.5 s it moves toward
    /// jackpotTargetPos with an InQuad ease, and the jackpot point effect plays right away. The
    /// caller returns the object to the pool with StopJackpotFlyEffect.
    /// </summary>
    public Transform PlayJackpotFlyEffect(int slotIdx, float duration = 1f)
    {
        Transform effect = SpwanFromPool(effnangua_02.name);
        if (effect != null)
        {
            effect.localPosition = Vector3.zero;
            effect.localScale = Vector3.one;
            // Sets the name back to the pool key, so StopJackpotFlyEffect can despawn by
            // anim.name.
            effect.name = effnangua_02.name;

            Vector3 fromPos = slotPosArr[slotIdx].position;
            Vector3 toPos = jackpotTargetPos.position;
            toPos.z = 3.38f;
            effect.position = fromPos;

            PlayParticle(effect);
            StartCoroutine(MoveJackpotFly(effect, toPos, duration));

            PlayAddJackpotPointEffect();
        }

        return effect;
    }


    public void StopJackpotFlyEffect(Transform anim)
    {
        DespawnFromPool(anim.name, anim);
    }

    IEnumerator MoveJackpotFly(Transform effect, Vector3 toPos, float duration)
    {
        yield return new WaitForSeconds(0.5f);
        effect.DOKill();
        effect.DOMove(toPos, duration, false).SetEase(Ease.InQuad).OnComplete(() =>
        {
            transform.DOKill();
            Debug.Log("Despawn  JackpotFly effect  ");
        });
    }

    public void PlayAddJackpotPointEffect(float delay = 3f)
    {
        // The activeSelf check ignores calls while the effect is still playing, so it is never
        // restarted midway. StopEffect hides it after delay seconds.
        if (!effui_nangua01.activeSelf)
        {
            effui_nangua01.SetActive(true);
            ParticleSystem[] pars_ = effui_nangua01.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pars_.Length; i++)
            {
                pars_[i].Play();
            }
            StartCoroutine(StopEffect(effui_nangua01, delay));
        }
    }


    /// <summary>
    /// Shows or hides a slot icon after delay seconds.
    /// </summary>
    IEnumerator SetSlotTargetVisiable(GameObject slotTarget, bool bVisiable, float delay)
    {
        yield return new WaitForSeconds(delay);
        slotTarget.SetActive(bVisiable);
    }

    void PlayParticle(Transform obj)
    {
        if (obj != null)
        {
            // The object is activated first, because particle systems on an inactive object do not
            // play.
            if (!obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(true);
            }
            ParticleSystem[] pars_ = obj.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pars_.Length; i++)
            {
                pars_[i].Play();
            }
        }
    }

    /// <summary>
    /// 停止效果
    /// </summary>
    void StopParticle(Transform obj)
    {
        if (obj != null)
        {
            ParticleSystem[] particals = obj.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particals.Length; i++)
            {
                particals[i].Stop();
            }
        }
    }

    /// <summary>
    /// 检查列表里是否有特效
    /// </summary>
    public bool CheckEffectList()
    {
        // Starts a queued effect only when nothing is on screen. It picks jackpot before congra
        // before LevelUp, whatever order they were queued in, and returns true whenever that
        // condition held.
        if (effList.Count > 0 && currEffect == null)
        {
            if (effList.Contains(jackpot.gameObject))
            {
                currEffect = jackpot.gameObject;
            }
            else if (effList.Contains(congra.gameObject))
            {
                currEffect = congra.gameObject;
            }
            else if (effList.Contains(LevelUp.gameObject))
            {
                currEffect = LevelUp.gameObject;
            }

            ShowSingleEffect();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every effect is ended 5 s after this call, so congra, which appears 0.5 s late, stays on
    /// screen for about 4.5 s.
    /// </summary>
    void ShowSingleEffect()
    {
        if (currEffect == null)
        {
            return;
        }

        // LevelUp and jackpot appear immediately, with the mask up and the main UI hidden. congra
        // waits 0.5 s before doing the same.
        if (currEffect == LevelUp.gameObject)
        {
            currEffect.SetActive(true);
            mask.gameObject.SetActive(true);
            UIManager.Instance.gameObject.SetActive(false);
            LevelUp.Play();
        }

        else if (currEffect == congra.gameObject)
        {
            StartCoroutine(PlayCongraDelay(0.5f));
        }

        else if (currEffect == jackpot.gameObject)
        {
            currEffect.SetActive(true);
            mask.gameObject.SetActive(true);
            UIManager.Instance.gameObject.SetActive(false);
            jackpot.Play();
        }

        //自动消失
        StartCoroutine(StopSingleEffect(5f));
    }

    IEnumerator PlayCongraDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        currEffect.SetActive(true);
        mask.gameObject.SetActive(true);
        UIManager.Instance.gameObject.SetActive(false);
        congra.Play();
    }

    /// <summary>
    /// After the timer, restores the mask and UI, removes the finished effect from the queue and
    /// tries to show the next one. EndSingleEffEvent fires only when nothing else was started, and
    /// it carries the last effect shown.
    /// </summary>
    IEnumerator StopSingleEffect(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        mask.gameObject.SetActive(false);
        UIManager.Instance.gameObject.SetActive(true);

        // Saved before currEffect is cleared, so the end event can report it.
        GameObject sender = currEffect;
        if (currEffect != null)
        {
            currEffect.SetActive(false);
            effList.Remove(currEffect);
            currEffect = null;
        }

        if (!CheckEffectList())
        {
            if (EndSingleEffEvent != null)
            {
                EndSingleEffEvent(sender);
            }
        }

    }

    /// <summary>
    /// Queues the level-up without showing it. If one is already queued, the new level and coins
    /// are ignored.
    /// </summary>
    public void AddLevelupToList(int lvl, int coins)
    {
        if (!effList.Contains(LevelUp.gameObject))
        {
            LevelUp.Level = lvl;
            LevelUp.Coins = coins;
            effList.Add(LevelUp.gameObject);
        }
    }

    //----------------------Level up Effect ---------------------
    public void PlayLevelUp(int lvl, int coins)
    {
        // Same as AddLevelupToList, but it also tries to show the queue at once.
        if (!effList.Contains(LevelUp.gameObject))
        {
            LevelUp.Level = lvl;
            LevelUp.Coins = coins;
            effList.Add(LevelUp.gameObject);
            CheckEffectList();
        }

    }

    public void AddCongratulationToList(float rate, int coins)
    {
        // Rate bands are 75 and above for Perfect, 50 for Bravo, 25 for Fantastic and 10 for
        // Amazing. For example, 30 gives Fantastic. Below 10 the type stays Empty, but the effect
        // is still queued.
        EffCongraType type = EffCongraType.Empty;
        if (rate >= 75f)
        {
            type = EffCongraType.Perfect;
        }
        else if (rate >= 50f)
        {
            type = EffCongraType.Bravo;
        }
        else if (rate >= 25f)
        {
            type = EffCongraType.Fantastic;
        }
        else if (rate >= 10f)
        {
            type = EffCongraType.Amazing;
        }

        if (!effList.Contains(congra.gameObject))
        {
            congra.CurrType = type;
            congra.Coins = coins;
            effList.Add(congra.gameObject);
        }
    }

    //----------------------Congratulations effect ---------------------
    public void PlayCongratulations(float rate, int coins)
    {
        // Coins are updated even when congra is already queued, while the queued type is kept.
        // Rates below 10 queue nothing.
        congra.Coins = coins;
        if (rate >= 75f)
        {
            PlayCongratulations(EffCongraType.Perfect);
        }
        else if (rate >= 50f)
        {
            PlayCongratulations(EffCongraType.Bravo);
        }
        else if (rate >= 25f)
        {
            PlayCongratulations(EffCongraType.Fantastic);
        }
        else if (rate >= 10f)
        {
            PlayCongratulations(EffCongraType.Amazing);
        }
    }

    void PlayCongratulations(EffCongraType type)
    {
        if (!effList.Contains(congra.gameObject))
        {
            congra.CurrType = type;
            effList.Add(congra.gameObject);
            CheckEffectList();
        }

    }

    public void AddJackpotToList(int coinNum)
    {
        if (!effList.Contains(jackpot.gameObject))
        {
            jackpot.Coins = coinNum;
            effList.Add(jackpot.gameObject);
        }
    }

    //-----------------Jackpot effect --------------------
    public void PlayJackpot(int coinNum)
    {
        // Like AddJackpotToList, this only queues the jackpot. It appears at the next
        // CheckEffectList call.
        if (!effList.Contains(jackpot.gameObject))
        {
            jackpot.Coins = coinNum;
            effList.Add(jackpot.gameObject);
        }
    }

    //play coin street
    public void PlayAddCoin()
    {
        // The activity check skips calls while the coin box is still playing. Otherwise it plays
        // the coin-fly sound and hides the box after 2 s.
        if (EFFUI_coinbox != null && !EFFUI_coinbox.activeSelf)
        {
            PlayParticle(EFFUI_coinbox.transform);
            SoundManager.Instance.PlaySoundOverlap(SoundType.game_coin_fly, false);
            StartCoroutine(StopEffect(EFFUI_coinbox, 2f));
        }
    }

    //play coin wave
    public void PlayEffWave()
    {
        // Wave and suck-up follow the same pattern, with lifetimes of 2 s and 3 s.
        if (Eff_wave != null && !Eff_wave.activeSelf)
        {
            PlayParticle(Eff_wave.transform);
            StartCoroutine(StopEffect(Eff_wave, 2f));
        }

    }

    public void PlayCoinSuckup()
    {
        if (Coin_suckup != null && !Coin_suckup.activeSelf)
        {
            PlayParticle(Coin_suckup.transform);
            StartCoroutine(StopEffect(Coin_suckup, 3f));
        }
    }

    IEnumerator StopEffect(GameObject effectObj, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // The object may have been destroyed during the wait, hence the null check.
        if (effectObj != null)
        {
            StopParticle(effectObj.transform);
            effectObj.SetActive(false);
        }
    }


    public void OnMaskClicked()
    {

    }


    /// <summary>
    /// Projects a slot-camera world point to the screen and back out through the main camera. The
    /// screen z, which is the point's depth from the slot camera, is reused as the depth from the
    /// main camera.
    /// </summary>
    Vector3 SlotCamPosToMainCamPos(Vector3 slotCamPos)
    {
        Vector3 screenPos = slotCamera.WorldToScreenPoint(slotCamPos);
        return mainCamera.ScreenToWorldPoint(screenPos);
    }

}

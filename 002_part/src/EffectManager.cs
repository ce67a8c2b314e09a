/*
 * Plays the game's visual effects in two ways. Short-lived effects of the EffectType kinds are
 * spawned from the PathologicalGames pool named "EffectPool" and handed back after a delay. Fixed
 * UI and scene objects assigned in the inspector are switched on and off, with timed shutdowns by
 * coroutine or by Invoke. Other code reaches it through the static Instance set in Awake, and the
 * pooled calls need Start to have built the per-type pools first. The celebration and gem-mix
 * displays also change camera culling, toggle the world camera and pause the game, and ask the
 * logic manager to cancel its advert delay.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;

public class EffectManager : MonoBehaviour {
    /// <summary>
    /// Spawns look up the pool by each member's name through ToString, so renaming a member changes
    /// which pooled prefab is asked for; MAX equals the number of members before it.
    /// </summary>
    public enum EffectType {
        Hit = 0,
        EFFSEN_coindown = 1,
        EFFSEN_water = 2,
        EFFUI_moncoin = 3,
        EFFUI_moncoinbig = 4,
        EFFUI_moncoinlong = 5,
        EFFUI_monshake = 6,
        EFFUI_monslot = 7,
        EFF_MonsterDead = 8,
        EFF_gemstone = 9,
        MAX = 10,
    }

    /// <summary>
    /// Layer numbers become culling masks by shifting: 1 &lt;&lt; 5 is 32 for Unity's UI layer, and
    /// 1 &lt;&lt; 9 is 512 for the celebration layer.
    /// </summary>
    private const int UILayerIndex = 5;
    private const int CongratulationsLayerIndex = 9;
    /// <summary>
    /// Assigned in Awake, so Instance is null until then, and a later EffectManager's Awake
    /// replaces it.
    /// </summary>
    private static EffectManager inst;
    public GameObject coinHit;
    public GameObject EFFSEN_coindown;
    public GameObject EFFSEN_water;
    public GameObject[] EFFUI_COMBO;
    public GameObject EFFUI_COMBO_OUT;
    public GameObject EFFUI_Fruit1;
    public GameObject EFFUI_Fruit2;
    public GameObject EFFUI_moncoin;
    public GameObject EFFUI_moncoinbig;
    public GameObject EFFUI_moncoinlong;
    public GameObject EFFUI_monshake;
    public GameObject EFFUI_monslot;
    public GameObject EFF_MonsterDead;
    public GameObject EFF_gemstone;
    public GameObject EFF_LimitItemDisappear;

    public GameObject GemJackpot2;
    private GameObject GemJackpot2Inst;

    /// <summary>
    /// Filled with prefabs in the inspector; Start replaces each entry with a hidden instance, so
    /// after Start the array holds scene objects indexed by hero skill number.
    /// </summary>
    public GameObject[] SkillTime;

    public GameObject EFFUI_coinbox;
    public GameObject EFFUI_chipbox;
    public GameObject EFFUI_spin;
    public GameObject boxOpen;

    public GameObject EFFUI_upline;

    public GameObject Congratulations;
    private GameObject CongratulationsInst;

    private SpawnPool spawnPool;

    /// <summary>
    /// Maps each pooled effect type to the transform returned by CommonMethods.CreatePoolByType,
    /// which is passed as the parent on spawn and despawn; a type missing here has no pool and its
    /// spawns return null.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<EffectType, Transform> poolParentList =
        new System.Collections.Generic.Dictionary<EffectType, Transform>();

    public static EffectManager Instance {
        get { return inst; }
    }

    private void Awake() {
        inst = this;
    }

    // Use this for initialization
    private void Start() {
        // The pool must be fetched before InitPool runs.
        spawnPool = PoolManager.Pools["EffectPool"];
        InitPool();

        // Each skill effect is parented under mapManager's effect dummy at its origin and stays
        // hidden until PlaySkillTime.
        for (var i = 0; i < SkillTime.Length; i++) {
            SkillTime[i] = Instantiate(SkillTime[i]);
            SkillTime[i].transform.parent = mapManager.Instance.centerDummy_effect;
            SkillTime[i].transform.localPosition = Vector3.zero;
            SkillTime[i].SetActive(false);
        }
    }

    private void OnDestroy() {
    }

    /// <summary>
    /// Returns null when the type was never given a pool, so every caller checks the result before
    /// using it.
    /// </summary>
    private Transform SpwanFromPool(EffectType type) {
        Transform paTrans;
        if (poolParentList.TryGetValue(type, out paTrans)) {
            return spawnPool.Spawn(type.ToString(), paTrans);
        }
        return null;
    }

    /// <summary>
    /// Hands the effect back to the pool after delaytime seconds rather than now, which lets a
    /// just-started effect play out; types without a pool are ignored.
    /// </summary>
    private void DespawnFromPool(EffectType type, Transform effect, float delaytime = 0f) {
        Transform paTrans;
        if (poolParentList.TryGetValue(type, out paTrans)) {
            spawnPool.Despawn(effect, delaytime, paTrans);
        }
    }

    private void InitPool() {
        // Arguments are the preload count, then the cull threshold. For example, coin-down effects
        // start with 50 ready instances, and culling applies once more than 200 exist.
        CreatePoolByType(coinHit, EffectType.Hit, 10, 50);
        CreatePoolByType(EFFSEN_coindown, EffectType.EFFSEN_coindown, 50, 200);
        CreatePoolByType(EFFSEN_water, EffectType.EFFSEN_water, 50, 200);
        CreatePoolByType(EFFUI_moncoin, EffectType.EFFUI_moncoin, 2, 10);
        CreatePoolByType(EFFUI_moncoinbig, EffectType.EFFUI_moncoinbig, 2, 10);
        CreatePoolByType(EFFUI_moncoinlong, EffectType.EFFUI_moncoinlong, 2, 10);
        CreatePoolByType(EFFUI_monshake, EffectType.EFFUI_monshake, 2, 10);
        CreatePoolByType(EFFUI_monslot, EffectType.EFFUI_monslot, 2, 10);

        CreatePoolByType(EFF_MonsterDead, EffectType.EFF_MonsterDead, 10, 30);

        CreatePoolByType(EFF_gemstone, EffectType.EFF_gemstone, 3, 10);
    }

    private void CreatePoolByType(GameObject prefab, EffectType type, int preloadAmount, int cullAbove) {
        // A second request for the same type only logs and keeps the first pool.
        if (poolParentList.ContainsKey(type)) {
            Debug.Log("this type pool was already created!!!   type=" + type);
            return;
        }
        // Fetches the pool here too, so this works even if called before Start has set spawnPool.
        if (spawnPool == null) {
            spawnPool = PoolManager.Pools["EffectPool"];
        }
        var paTrans = CommonMethods.CreatePoolByType(spawnPool, prefab, (int)type, preloadAmount, cullAbove);
        poolParentList[type] = paTrans;
    }

    /// <param name="activeRoot">就是存放粒子的节点</param>
    private void PlayParticle(Transform activeRoot) {
        if (activeRoot != null) {
            // Activating the root first matters because GetComponentsInChildren without arguments
            // skips inactive objects, so a hidden root would yield no particle systems.
            if (!activeRoot.gameObject.activeSelf) {
                activeRoot.gameObject.SetActive(true);
            }
            //激活中所有特效
            var particles = activeRoot.GetComponentsInChildren<ParticleSystem>();
            for (var i = 0; i < particles.Length; i++) {
                particles[i].Play();
            }
        }
    }

    private void StopParticle(Transform activeRoot) {
        if (activeRoot != null) {
            //停用中所有特效
            var particles = activeRoot.GetComponentsInChildren<ParticleSystem>();
            for (var i = 0; i < particles.Length; i++) {
                particles[i].Stop();
            }
        }
    }

    /// <summary>
    /// 首先会停掉 effectObj 所有的粒子效果 deactivate掉 effectObj
    /// </summary>
    /// <param name="effectObj"></param>
    /// <param name="delayTime">停掉特效的时间</param>
    /// <returns></returns>
    private IEnumerator StopEffect(GameObject effectObj, float delayTime) {
        yield return new WaitForSeconds(delayTime);
        // After the wait the object may already be destroyed, which Unity's null comparison
        // reports as null, so the check avoids touching it.
        if (effectObj != null) {
            StopParticle(effectObj.transform);
            effectObj.SetActive(false);
        }
    }

    /// <summary>
    /// The effect is placed at pos, played, and already scheduled to return to the pool after
    /// delaytime (2 seconds by default); the returned transform may be null and belongs to the pool
    /// again after that delay.
    /// </summary>
    public Transform PlayEffect(EffectType type, Vector3 pos, float delaytime = 2f) {
        var effect = SpwanFromPool(type);
        if (effect != null) {
            effect.position = pos;
            PlayParticle(effect);
            DespawnFromPool(type, effect, delaytime);
        }
        return effect;
    }

    public void PlayMonsterDeadEffect(Transform beginTrans) {
        var effect = SpwanFromPool(EffectType.EFF_MonsterDead);
        if (effect != null) {
            // The effect is raised and pushed forward from the target, so a target at (0, 0, 0)
            // gives (0, 15, 40). It is tilted -45 degrees about X and returned to the pool after
            // 0.9 seconds.
            var pos = beginTrans.position;
            pos.y += 15;
            pos.z += 40;

            effect.position = pos;
            effect.localRotation = Quaternion.Euler(new Vector3(-45, 0, 0));
            PlayParticle(effect);
            DespawnFromPool(EffectType.EFF_MonsterDead, effect, 0.9f);
        }
    }

    public void ShowComboEffect(float closeOffset) {
        ShowGetComboEffect();
        // Invoke finds the method by name, so renaming HideGetComboEffect breaks the timed hide;
        // closeOffset is the number of seconds the combo stays visible.
        Invoke("HideGetComboEffect", closeOffset);
    }

    private void ShowGetComboEffect() {
        EFFUI_COMBO_OUT.SetActive(true);
        for (var i = 0; i < EFFUI_COMBO.Length; i++) {
            EFFUI_COMBO[i].SetActive(true);
        }
    }

    private void HideGetComboEffect() {
        for (var i = 0; i < EFFUI_COMBO.Length; i++) {
            EFFUI_COMBO[i].SetActive(false);
        }
        EFFUI_COMBO_OUT.SetActive(false);
    }

    public void PlaySkillTime(int heroskill) {
        // heroskill must be a valid index into SkillTime, which after Start holds the instantiated
        // skill effects.
        if (SkillTime[heroskill] != null) {
            SkillTime[heroskill].SetActive(true);
            PlayParticle(SkillTime[heroskill].transform);
        }
    }

    public void StopSkillTime(int heroskill) {
        // Even with a zero delay the stop goes through the coroutine, so it happens after a yield
        // rather than inside this call.
        StartCoroutine(StopEffect(SkillTime[heroskill], 0));
    }

    public void PlayBoxOpen() {
        if (boxOpen != null) {
            boxOpen.SetActive(true);
            PlayParticle(boxOpen.transform);
            StartCoroutine(StopEffect(boxOpen, 2));
        }
    }

    public void PlayAddCoin() {
        // An active coin box means an earlier call is still running, and skipping keeps that
        // effect from restarting. PlayParticle switches the box on, and StopEffect switches it off
        // after 2 seconds, which lets the next call through.
        if ((EFFUI_coinbox == null) || EFFUI_coinbox.activeSelf) {
            return;
        }
        PlayParticle(EFFUI_coinbox.transform);
        StartCoroutine(StopEffect(EFFUI_coinbox, 2));
    }

    public void PlayAddChip() {
        if ((EFFUI_chipbox == null) || EFFUI_chipbox.activeSelf) {
            return;
        }
        PlayParticle(EFFUI_chipbox.transform);
        StartCoroutine(StopEffect(EFFUI_chipbox, 2));
    }

    /// <summary>
    /// This is a coroutine, so callers must start it with StartCoroutine. The active check happens
    /// before the delay, and the spin object is then shown for 3 seconds.
    /// </summary>
    public IEnumerator PlaySpinMoving(float delayTime) {
        if ((EFFUI_spin == null) || EFFUI_spin.activeSelf) {
            yield break;
        }
        yield return new WaitForSeconds(delayTime);
        EFFUI_spin.SetActive(true);
        Invoke("StopSpinMoving", 3f);
    }

    private void StopSpinMoving() {
        EFFUI_spin.SetActive(false);
    }

    public void PlayFruitEffect() {
        EFFUI_Fruit1.SetActive(true);
        EFFUI_Fruit2.SetActive(true);
        Invoke("StopFruitEffect", 1.5f);
    }

    private void StopFruitEffect() {
        EFFUI_Fruit1.SetActive(false);
        EFFUI_Fruit2.SetActive(false);
    }

    public void PlayUplineEffect() {
        EFFUI_upline.SetActive(true);
        Invoke("StopUplineEffect", 2.5f);
    }

    private void StopUplineEffect() {
        EFFUI_upline.SetActive(false);
    }

    public void PlayCongratulations(float duringTime) {
        // The celebration object is built once and kept until StopCongratulations destroys it.
        // Each call after a stop therefore builds a new one under the UI root, 230 units down,
        // turned 180 degrees about Y and scaled by 20000.
        if (CongratulationsInst == null) {
            CongratulationsInst = Instantiate(Congratulations);
            CongratulationsInst.transform.parent = UIManagerForMainScene.Instance.transform;
            CongratulationsInst.transform.localPosition = new Vector3(0, -230f, 0);
            CongratulationsInst.transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
            CongratulationsInst.transform.localScale = Vector3.one * 20000f;
        }
        CongratulationsInst.SetActive(true);
        // While the celebration shows, the UI camera renders only layer 9; StopCongratulations
        // puts it back to layer 5 only.
        GetHintManager.Instance.uiCamera.cullingMask = 1 << CongratulationsLayerIndex;

        // The advert delay is cancelled both when the celebration starts and when it ends.
        Invoke("StopCongratulations", duringTime);
        if (logicManager.Instance != null) {
            logicManager.Instance.CancelAvertiseDelay();
        }
    }

    private void StopCongratulations() {
        Destroy(CongratulationsInst);
        GetHintManager.Instance.uiCamera.cullingMask = 1 << UILayerIndex;
        if (logicManager.Instance != null) {
            logicManager.Instance.CancelAvertiseDelay();
        }
    }

    public void PlayGemMixEffect(float duringTime) {
        // The instance is created with no parent, so the local position and scale set here are
        // effectively world values.
        if (GemJackpot2Inst == null) {
            GemJackpot2Inst = Instantiate(GemJackpot2);
            GemJackpot2Inst.transform.localPosition = new Vector3(0f, -16f, 6.4f);
            GemJackpot2Inst.transform.localScale = Vector3.one * 1.15f;
        }
        GemJackpot2Inst.SetActive(true);
        Invoke("StopGemMixEffect", duringTime);
        // The world camera is switched off and the game paused for duringTime seconds;
        // StopGemMixEffect undoes both and destroys the instance.
        GetHintManager.Instance.worldCamera.gameObject.SetActive(false);
        gameManager.Instance.Pause();
        if (logicManager.Instance != null) {
            logicManager.Instance.CancelAvertiseDelay();
        }
    }

    private void StopGemMixEffect() {
        Destroy(GemJackpot2Inst);
        GetHintManager.Instance.worldCamera.gameObject.SetActive(true);
        gameManager.Instance.Resume();
        if (logicManager.Instance != null) {
            logicManager.Instance.CancelAvertiseDelay();
        }
    }

    /// <summary>
    /// Not pooled: a fresh copy is made on each call and destroyed after destroyTime seconds.
    /// </summary>
    public void CreateOnceEffect(GameObject effect, Vector3 pos, float destroyTime) {
        var obj = Instantiate(effect);
        obj.transform.position = pos;
        obj.SetActive(true);
        Destroy(obj, destroyTime);
    }
}

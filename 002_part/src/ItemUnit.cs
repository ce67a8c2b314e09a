/*
 * Per-item component that holds the item's table row and reads its type, id and per-hero values
 * from that row. It plays the landing sound once, on first contact with a table-tagged collider,
 * and for VCoin it hides the skill effect on the first collision. It randomly flashes _bling. A
 * timed item counts down using Time.time while it is not paused, updates its TimeBoard, and
 * despawns itself through ItemManager when the time runs out. Attached boards are destroyed along
 * with the object.
 */
using UnityEngine;

public class ItemUnit : MonoBehaviour {
	/// <summary>
	/// Number of seconds at or below which the timer board shows its warning color.
	/// </summary>
	const int _damgTime = 10;
	public int _id;
	public bool bDamaged = false;
	public bool checkEffect = false;

	public Transform _bling;
	//for limted item
	public bool _blnDestroyAuto = false;
	public float _LimitTime;	//time in seconds
	public int _LastTime;
	/// <summary>
	/// Start reference taken from Time.time. While the item is paused it is advanced by each
	/// frame's deltaTime, so paused time is not counted toward the limit.
	/// </summary>
	public float lasttime;
	public TimeBoard _timerText;
	int _timerType;
	public FreeSlotBoard _freeBoard;
	public Transform _skillCoinEff;

	public ItemBaseData.ItemBaseUnit _data;

	public SoundType sound_Down;	//落地
	public SoundType sound_eachOther;//移动碰撞
	public bool bSoundPlayed=false;
	public bool bPlaySound=true;
	public bool isInTableCollection=false;

	private float currenttime = 0;
	private float timeoffset = 5;
	private bool isPause=false;

	/// <summary>
	/// _data must be set by FillData before this or any of the other data properties is read.
	/// </summary>
	public EItemType coinType{
		get{
			return (EItemType)_data.type;
		}
	}
	public EItemSpVaule coinSpVaule{
		get{
			return (EItemSpVaule)_data.id;
		}
	}
	/// <summary>
	/// Per-hero arrays are indexed by gameManager's current _hero. addCoinNum and damage read the
	/// same value array.
	/// </summary>
	public int addCoinNum{
		get{
			return _data.value[gameManager.Instance._hero];
		}
	}
	public int addCoinScore{
		get{
			return _data.score [gameManager.Instance._hero];
		}
	}
	public int damage{
		get{
			return _data.value[gameManager.Instance._hero];
		}
	}
	public bool IsOnTable{
		get{
			return isInTableCollection;
		}
		set{
			isInTableCollection=value;
		}
	}
	void Awake(){
		if (_bling != null) {
			CloseBling ();
		}
	}
	public void PlayDownSound(){
		SoundManager.Instance.PlaySoundOverlap(sound_Down, false);
		bSoundPlayed=true;
	}
	void OnCollisionEnter(Collision c){
		if (c.gameObject != null) {
			if(coinType==EItemType.VCoin&&!checkEffect){
				if(_skillCoinEff){
					_skillCoinEff.gameObject.SetActive(false);
				}
				checkEffect=true;
			}
			if(!bSoundPlayed&&bPlaySound&&c.gameObject.tag=="table"){
				PlayDownSound();
			}
		}
	}

	/// <summary>
	/// A new ItemBaseUnit is built from the row and the damaged flag is cleared, so a reused pooled
	/// item starts out undamaged.
	/// </summary>
	public void FillData(ItemBaseData.ItemBaseUnit unit){
		_data=new ItemBaseData.ItemBaseUnit (unit);
		bDamaged=false;
	}

	void Update(){
		if (_blnDestroyAuto) {
			if (isPause) {
				lasttime += Time.deltaTime;
			} else {
				CalcTime ();
			}
		}
		//================================= dengguang
		if (_bling != null) {
			currenttime += Time.deltaTime;
			if (currenttime >= timeoffset) {
				currenttime = 0;
				if (UnityEngine.Random.Range (1, 101) > 50) {
					_bling.gameObject.SetActive (true);
					Invoke ("CloseBling", 1f);
				}
			}
		}
	}

	void CloseBling(){
		_bling.gameObject.SetActive (false);
	}
	public void SetFreeSlotItem(FreeSlotBoard freeboard){
		freeboard.SetBG();
		_freeBoard=freeboard;
		_freeBoard._target = this;
	}
	/// <summary>
	/// A limit of 8 starts in the warning color straight away. A limit of 30 starts in the normal
	/// color and switches once the remaining time drops to 10 or less.
	/// </summary>
	public void SetLimitTimeItem(float limitTime,TimeBoard timerText,int type){
		_blnDestroyAuto = true;
		_LimitTime=limitTime;
		_LastTime=0;
		lasttime = Time.time;
		_timerText = timerText;
		_timerText._target = this;
		_timerType = type;

		if(limitTime>_damgTime){
			_timerText.SetColor(false,type);
		}else{
			_timerText.SetColor(true,type);
		}
		_timerText.UpdateTimer(limitTime);
	}

	private void CalcTime()
	{
		// Example: with a limit of 30 and 21.4 seconds elapsed, the remaining time is the integer
		// part of 8.6, which is 8, so the warning color is set.
		float time = Time.time - lasttime;
		if (time >= _LimitTime) {
			
			// The flag is cleared first so the expiry runs only once. After that, the sound, the
			// board removal, the effect and the despawn follow.
			_blnDestroyAuto=false;
			SoundManager.Instance.PlaySoundOverlap(SoundType.game_boxmiss, false);
			GameObject.Destroy (_timerText.gameObject);
			EffectManager.Instance.CreateOnceEffect(EffectManager.Instance.EFF_LimitItemDisappear,transform.position,1.5f);
			gameManager.Instance._itemManager.Despawn(this);
		}
		else
		{
			_LastTime=(int)(_LimitTime-time);
			if (_LastTime <= _damgTime){
				_timerText.SetColor(true,_timerType);
			}
			_timerText.UpdateTimer (_LastTime);
		}
	}

	public void OnDestroy(){
		if (_timerText != null) {
			GameObject.Destroy (_timerText.gameObject);
		}
		if (_freeBoard != null) {
			GameObject.Destroy (_freeBoard.gameObject);
		}
	}
	///////////////////
	//暂停
	///////////////////
	public void Pause()
	{
		// Affects only the countdown of timed items. The blink and the sounds keep running.
		isPause = true;
	}
	public void Resume()
	{
		isPause = false;
	}
}

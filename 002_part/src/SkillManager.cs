/*
 * Runs the two timed hero skills. Button clicks registered in Start check ownership and power,
 * then StartSkill records the active skill and its start time. Update drives the progress bar
 * until the skill's duration from the data manager has passed, and StopSkill then undoes
 * everything. Only one skill runs at a time, guarded by blnSkilled, and _currHeroSkill is -1 after
 * a skill has ended. Starting and stopping also switch effects, background music, the turntable
 * speed and the coin value used while a skill runs.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour {

	public enum skillType{

		NULL = -1,
		skill_1 = 0,
		skill_2 = 1,
	}

	gameManager _gm;

	public bool blnSkilled = false;//current skill
	float _time = 0;
	float _lasttime = 0;//pause时间
	/// <summary>
	/// The coin value in effect: Coin3 while skill 1 runs, Coin1 otherwise.
	/// </summary>
	public EItemSpVaule _Vcoin;
	public int _currHeroSkill;
	private AudioSource as_skillFire;

	private void Start(){

		_gm = gameManager.Instance;
		_Vcoin = EItemSpVaule.Coin1;

		UIEventListener.Get (UIManagerForMainScene.Instance._heroSkillButton [0].gameObject).onClick += OnClickS1;
		UIEventListener.Get (UIManagerForMainScene.Instance._heroSkillButton [1].gameObject).onClick += OnClickS2;
	}

	public skillType getCurrentSkill(){

		// Returns NULL (-1) after a skill has ended, since StopSkill sets _currHeroSkill to -1.
		return (skillType)_currHeroSkill;
	}

	void Update(){

		if (blnSkilled) {
			float elapsed = Time.time - _time;
			// Progress is elapsed time over the skill's duration, capped at 1. A 10-second skill
			// gives 0.4 after 4 seconds and 1.0 after 12 seconds, which also ends the skill below.
			float progress = (elapsed / _gm._dataManager.HeroSkillTimer[_currHeroSkill]) > 1.0f ?1.0f:(elapsed / _gm._dataManager.HeroSkillTimer[_currHeroSkill]);
			UIManagerForMainScene.Instance.UpdateHeroSkillState (progress,_currHeroSkill);
			if (elapsed >= _gm._dataManager.HeroSkillTimer[_currHeroSkill]) {
				StopSkill ();
			}
		}
	}

	void OnClickS1(GameObject o){
		if (_gm._dataManager.ownSkill [0] == 1) {
			// UpdateHeroSkillValue is called before the blnSkilled test, so it runs even while a
			// skill is active; once both pass, StartSkill cannot refuse.
			if(_gm._dataManager.UpdateHeroSkillValue(0,0) && !blnSkilled){	
                StartSkill(0);
                EffectManager.Instance.PlaySkillTime(0);
				SoundManager.Instance.PlayMusicSoundOverlap (BgMusicType.bgm_skill1);
				// The looping fire sound is kept so StopSkill can stop it when skill 0 ends.
				as_skillFire = SoundManager.Instance.PlaySoundOverlap (SoundType.game_skill1fire, true);
				// StartSkill has just set _currHeroSkill to 0, so this pauses the stage-1 music.
				if (_currHeroSkill == 0)
					SoundManager.Instance.PauseMusicSound (BgMusicType.bgm_stage1);
				else
					SoundManager.Instance.PauseMusicSound (BgMusicType.bgm_stage2);
				BuriedPoint.CollectSkillUserPoint ();
			}
		}
		else
		{	
			Tooltip.Instance.ShowEasyTip(Words.NotEnoughPower);
		}
	}

	void OnClickS2(GameObject o){
		if (_gm._dataManager.ownSkill [1] == 1) {
			if(_gm._dataManager.UpdateHeroSkillValue(0,1) && !blnSkilled){
                StartSkill(1);
                EffectManager.Instance.PlaySkillTime(1);
				SoundManager.Instance.PlayMusicSoundOverlap (BgMusicType.bgm_skill2);
				// After StartSkill, _currHeroSkill is 1 here, so the stage-2 music is paused.
				if (_currHeroSkill == 0)
					SoundManager.Instance.PauseMusicSound (BgMusicType.bgm_stage1);
				else
					SoundManager.Instance.PauseMusicSound (BgMusicType.bgm_stage2);
				BuriedPoint.CollectSkillUserPoint ();
			}
		}
		else
		{	
			Tooltip.Instance.ShowEasyTip(Words.NotEnoughPower);
		}
	}

	public bool StartSkill(int heroSkill){
		if (blnSkilled == true) {
			return false;
		}

		_currHeroSkill = heroSkill;

		// Clears the skill's stored value and updates its button before the timer starts; skill 0
		// also slows the turntable to half speed until StopSkill resets it.
		_gm._dataManager.ClearHeroSkillValue (_currHeroSkill);
		UIManagerForMainScene.Instance.UpdateHeroSkillButton (false, _currHeroSkill, true);
		if (_currHeroSkill == 0) {
			mapManager.Instance.SetTurnTableHalfSpeed ();
		}
		// Update measures elapsed time from this start time.
		_time = Time.time;
		_Vcoin = _currHeroSkill == 0? EItemSpVaule.Coin1 : EItemSpVaule.Coin3;
		blnSkilled = true;
		return true;
	}

	void StopSkill(){
		
		_time = 0;
		blnSkilled = false;	
		_Vcoin = EItemSpVaule.Coin1;

		if (_currHeroSkill == 0) {
			mapManager.Instance.ResetTurnTable ();
		}
		UIManagerForMainScene.Instance.UpdateHeroSkillButton (false, _currHeroSkill, true);
		UIManagerForMainScene.Instance.UpdateHeroSkillState (1.0f, _currHeroSkill);
		EffectManager.Instance.StopSkillTime(_currHeroSkill);

        if (_currHeroSkill == 0)
        {
            SoundManager.Instance.StopMusicSoundOverlap(BgMusicType.bgm_skill1);
			SoundManager.Instance.PlayMusicSound(BgMusicType.bgm_stage1, true, false);
			TeachManager.Instance.CheckShowGuideTeach(TeachType_Guide.Suit_skillPower);
			SoundManager.Instance.StopSoundOverlap (as_skillFire);
			as_skillFire = null;
        }
        else if (_currHeroSkill == 1)
        {
            SoundManager.Instance.StopMusicSoundOverlap(BgMusicType.bgm_skill2);
			SoundManager.Instance.PlayMusicSound(BgMusicType.bgm_stage2, true, false);
        }
		// Marks that no skill is active; it must come after the per-skill branches above, which
		// still read the old value.
		_currHeroSkill = -1;
		UIManagerForMainScene.Instance.CheckToShowDailyADReward_skill ();
	}
}

/*
 * Handles a monster hit by falling coins: each coin collision subtracts the coin's damage from the
 * current hero's HP, moves the HP bar texture, and on zero life triggers death and rewards.
 * FillData must run before any hit, since it sets the per-hero data, lifeMax and a cleared bar
 * that the collision code reads. DeadAward runs at the moment of death, spawning drops and queuing
 * effects, and sets bTrigLaBa. DeadAward_later runs later, after the death animation, and uses
 * that flag and data.spValues to pay the slot, coin-change, shake and chest rewards. All HP and
 * drop tables are indexed by gameManager.Instance._hero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class monster : MonoBehaviour
{
	public bool isDie;
	public MeshRenderer _hp;
	public float _hpmin = 0.5f;
	public float _hpmax;

	public MonsterBaseData.MonsterBaseUnit data;
	bool bTrigLaBa = false;
	bool isForTeachBoss = false; // 专门为新手引导教学Boss来的
	public bool ForTeachBoss { set { isForTeachBoss = value; } get { return isForTeachBoss; } }

	public int life
	{
		get { return data.hp[gameManager.Instance._hero]; }
		set { data.hp[gameManager.Instance._hero] = value; }
	}
	public int lifeMax;
	public Dictionary<int, int[]> DropcoinNum
	{
		get { return data.dropData[gameManager.Instance._hero]; }
	}
	public MonsterType type
	{
		get { return (MonsterType)data.pid; }
	}

	private Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	/* attack to live */
	void OnCollisionEnter(Collision collisionInfo)
	{
		// Life at zero covers the half second before a delayed Dead sets isDie.
		if (isDie == true || life <= 0)
			return;

		if (collisionInfo.gameObject.tag == "coin")
		{
			ItemUnit coin = collisionInfo.gameObject.GetComponent<ItemUnit>();

			// Each coin deals damage at most once, even if it touches the monster again.
			if (coin.bDamaged)
				return;

			// Sends the coin downward at speed 40 after the hit.
			collisionInfo.gameObject.GetComponent<Rigidbody>().velocity = Vector3.down * 40.0f;

			// Skill 1 also pauses the turntable for the configured onion-skill time.
			if (logicManager.Instance._sm._currHeroSkill == 1)
			{
				mapManager.Instance.SetTurnTablePause(gameManager.Instance._dataManager.OnionSkillTunableTimer, true);
			}

			coin.bDamaged = true;
			this.life -= coin.damage;
			// The offset grows from 0 at full life to _hpmin at zero life, e.g. 30 of 100 HP gives
			// 0.5 - 0.3 * 0.5 = 0.35; overkill to -10 gives 0.55, which the next line clamps to
			// 0.5.
			float offSetX = _hpmin - (float)life / (float)lifeMax * _hpmin;
			_hp.material.mainTextureOffset = new Vector2(offSetX > _hpmin ? _hpmin : offSetX, 0.0f);
			{
				if (life <= 0)
				{

                    // Until the coin-kill teaching view is finished, Dead waits 0.5 s, but
                    // DeadAward still runs at once.
                    if (!TeachManager.Instance.IsViewTeachFinished(TeachType_View.KillMon_coin))
                        Invoke("Dead", .5f);
                    else
                        Dead();
                    DeadAward();
					gameManager.Instance._monsterManager.UpdateMonsterCount(this.type, -1);
					gameManager.Instance._dataManager.updateDailyKillMonsterNum(1);

					if (ForTeachBoss)
					{
						logicManager.Instance.TeachBossReward();
					}
				}
				else
				{
					Attacked();
				}
				EffectManager.Instance.PlayEffect(EffectManager.EffectType.Hit, coin.transform.position, 2f);
				if (logicManager.Instance._sm._Vcoin == EItemSpVaule.Coin1)
					SoundManager.Instance.PlaySoundOverlap(SoundType.game_punch01);
				else if (logicManager.Instance._sm._Vcoin == EItemSpVaule.VCoin1)
					SoundManager.Instance.PlaySoundOverlap(SoundType.game_punch02);
				else if (logicManager.Instance._sm._Vcoin == EItemSpVaule.VCoin2)
					SoundManager.Instance.PlaySoundOverlap(SoundType.game_punch03);
			}
		}
	}

	void Attacked()
	{
		anim.SetTrigger("attacked");
	}
	
	void Dead()
	{
		isDie = true;

		anim.SetTrigger("dead");
	}

	void destroyMonster()
	{
		gameManager.Instance.afterMonsterDie(this);
	}

	/* 填充monster的数据 */
	public void FillData(MonsterBaseData.MonsterBaseUnit unit)
	{
		data = new MonsterBaseData.MonsterBaseUnit(unit);
		isDie = false;
		lifeMax = data.hp[gameManager.Instance._hero];
		_hp.material.mainTextureOffset = Vector2.zero;
		bTrigLaBa = false;
	}

	/// <summary>
	/// Plays the monster death effect on the parent transform; it is called once for each drop that
	/// spawns.
	/// </summary>
	void DeadEffect(int id, int count)
	{
		Transform[] parents = mapManager.Instance.spwanDummy_tableTop;
		EffectManager.Instance.PlayMonsterDeadEffect(transform.parent);
	}

    public void DeadAward()
	{
		// 掉落的物品
		foreach (KeyValuePair<int, int[]> item in this.DropcoinNum)
		{
			if (item.Key == 0)   //不掉落
			{
				continue;
			}
			else
			{
				int a = item.Value[0];  //最小掉落个数
				int b = item.Value[1];  //最大掉落个数
				// Random.Range with ints excludes the maximum, so b + 1 makes b reachable, e.g.
				// [2, 4] yields 2, 3 or 4.
				int count = Random.Range(a, b + 1);  //随机出掉落个数
				
			    DeadEffect(item.Key, count);  //怪物倒地播放的特效
			    gameManager.Instance._itemManager.SpawnMultiple(item.Key, count, SpawnPosType.POS_TableTop_orderly, 0.2f);  //怪物掉落的货币

				if (item.Key == 1)
				{
					TeachManager.stTargetMonPos = this.transform.parent.position;
					TeachManager.Instance.ShowTeachView(TeachType_View.KillMon_coin);
				}
			}
		}

		// Each entry is item id, count and a chance out of 10000. Entries with a zero id or chance
		// are skipped, and the first one that passes ends the loop, so at most one boss drop
		// spawns.
		foreach (int[] arr in data.dropDataBoss[gameManager.Instance._hero])
		{
			if (arr[0] == 0 || arr[2] == 0)
				continue;

			// A chance of 2500 passes for rolls 1..2500, which is 25%.
			int roll = Random.Range(1, 10001);
			if (roll <= arr[2])
			{
				DeadEffect(arr[0], arr[1]);
				gameManager.Instance._itemManager.SpawnMultiple(arr[0], arr[1], SpawnPosType.POS_TableCenter_orderly, 0.2f);

				if (arr[0] == 1)
				{
					TeachManager.stTargetMonPos = this.transform.position;
					TeachManager.Instance.ShowTeachView(TeachType_View.KillMon_coin);
				}
				break;
			}
		}

		// Each effect started takes index++, so the second effect waits 0.75 s after the first.
		int index = 0;
		float offsetTime = 0.75f;
		// 播放拉霸不加钱的表现
		int priorityLABA = Random.Range(1, 101);
		Transform parent = null;
		if (priorityLABA <= data.laba && !FruitMachine.instance.IsRunning)   // 概率成功，且扭蛋机没有开启
		{
			StartCoroutine(PlayDeadAwardEffect(EffectManager.EffectType.EFFUI_monslot, offsetTime * (index++)));

			bTrigLaBa = true;
		}
		
		if (data.spValues != null)
		{
			int count = 0;
			switch ((MosterSpValue)data.spValues[0])
			{
			case MosterSpValue.CoinToBig:  // 正反面变大		
				StartCoroutine(PlayDeadAwardEffect(EffectManager.EffectType.EFFUI_moncoinbig, offsetTime * (index++)));
				break;
			case MosterSpValue.SlightShake:   // 桌面晃动
				StartCoroutine(PlayDeadAwardEffect(EffectManager.EffectType.EFFUI_monshake, offsetTime * (index++)));
				break;
			case MosterSpValue.CoinToHalfLong:  // 正反面变长
				StartCoroutine(PlayDeadAwardEffect(EffectManager.EffectType.EFFUI_moncoinlong, offsetTime * (index++)));
				break;
			}
		}

		if (bTrigLaBa || data.spValues != null)   // BOSS出现音乐
		{
			// Maps monster type to sound by a fixed offset, so MonsterType.NORMAL1 plays
			// game_slot01 and each later type plays the sound at the same distance past it.
			int addValue = (int)SoundType.game_slot01 - (int)MonsterType.NORMAL1;
			SoundManager.Instance.PlaySoundOverlap((SoundType)((int)this.type + addValue));
		}
	}

	/// <summary>
	/// Waits, then parents the effect to the monster's parent with zero local position and rotation
	/// so it follows that transform.
	/// </summary>
	private IEnumerator PlayDeadAwardEffect(EffectManager.EffectType type, float delay)
	{
		yield return new WaitForSeconds(delay);
		Transform eff = EffectManager.Instance.PlayEffect(type, base.transform.parent.position, 1);
		if (eff != null)
		{
			eff.parent = base.transform.parent;
			eff.localPosition = Vector3.zero;
			eff.localRotation = Quaternion.Euler(Vector3.zero);
		}
	}

	/// <summary>
    /// 死亡后，需要等待后续动画结束后的奖励；怪物死亡时的奖励请参看DeadAward
	/// </summary>
	public void DeadAward_later()
	{
		// 播放 拉霸奖励
		if(bTrigLaBa)
		{
			// Until the slot teaching view is finished, only that view is shown. Results of -2 are
			// not added to today's slot count.
			if (TeachManager.Instance.IsViewTeachFinished(TeachType_View.KillMon_LaBa))
			{
				int result = gameManager.Instance.openLABA();
				if (result != -2)
				{
					gameManager.Instance._dataManager.UpdateTodayLaBaNum();
				}
			}
			else
			{
				TeachManager.Instance.ShowTeachView(TeachType_View.KillMon_LaBa);
			}
		}

		// 特殊值的处理
		if (data.spValues != null)
		{
			int count = 0;
			Transform parent = null;
			switch ((MosterSpValue)data.spValues[0])
			{
			case MosterSpValue.CoinToBig:  // 正反面变大
				// The int upper bound is exclusive, so spValues 3 and 6 change 3 to 5 coins.
				count = Random.Range(data.spValues[1], data.spValues[2]);
				EffectManager.Instance.PlayUplineEffect();
				gameManager.Instance._itemManager.RandomCoinsToChange(count, CoinChangeType.ToBig);
                TeachManager.Instance.ShowTeachView(TeachType_View.KillMon_coinToBig);
				break;
			case MosterSpValue.SlightShake:   // 桌面晃动
				mapManager.Instance._shakeTable.Begin(true, 1.0f);
				mapManager.Instance.PlaySlightShakeTable();
                TeachManager.Instance.ShowTeachView(TeachType_View.KillMon_tableShake);

				break;
			case MosterSpValue.CoinToHalfLong:  // 正反面变长
				count = Random.Range(data.spValues[1], data.spValues[2]);
				EffectManager.Instance.PlayUplineEffect();
				gameManager.Instance._itemManager.RandomCoinsToChange(count, CoinChangeType.ToHalfLong);
                TeachManager.Instance.ShowTeachView(TeachType_View.KillMon_coinToLong);

				break;
			}
		}

		// Hero 0 uses the bxys chest table and every other hero uses bxys2.
		if (gameManager.Instance._hero == 0)
		{
			// 掉落的宝箱
			if (data.bxys != null)
			{
				// Rows are checked in order, and the first row whose third column is at least the
				// roll wins. For example, thresholds 3000 then 10000 give the first row 30% and
				// the second row 70%.
				int rate = Random.Range(1, 10001);
				for (int i = 0; i < data.bxys.GetLength(0); i++)
				{
					if (rate <= data.bxys[i, 2])
					{
	                	gameManager.Instance._itemManager.SpawnMultiple(data.bxys[i,0], data.bxys[i,1], SpawnPosType.POS_TableTop_together, 0.2f);
						break;
					}
				}
			}
		}
		else
		{
			if (data.bxys2 != null)
			{
				int rate = Random.Range(1, 10001);
				for (int i = 0; i < data.bxys2.GetLength(0); i++)
				{
					if (rate <= data.bxys2[i, 2])
					{
						gameManager.Instance._itemManager.SpawnMultiple(data.bxys2[i, 0], data.bxys2[i, 1], SpawnPosType.POS_TableTop_together, 0.2f);
						break;
					}
				}
			}
		}


	}
}

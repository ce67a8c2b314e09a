/*
 * Runs one gashapon spin. Begin settles the result at the start from two rolls of 1 to 100 against
 * the table data, updates the hero's LABA count and loops the spin sound. It schedules End after
 * spinTime. End clears the running flag, stops the sound and hands the result to logicManager.
 */
using UnityEngine;

/// <summary>
/// 扭蛋机：按tbl_FruitMachine抽出结果，转完后交给logicManager发奖。
/// </summary>
public class FruitMachine : MonoBehaviour {
	public static FruitMachine instance;

	public float spinTime = 3f;	//转动时长（秒）

	private bool isRunning = false;
	private int result;
	private AudioSource spinSound;

	public bool IsRunning {
		get { return isRunning; }
	}

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// 已在转动时返回-2；否则返回抽出的结果（-1为未中奖）。
	/// </summary>
	public int Begin () {
		if (isRunning) {
			return -2;
		}
		gameManager gm = gameManager.Instance;
		FruitMachineBaseData fm = gm._bdm._fruitMachineBaseData;
		int index = fm.GetIndex (Random.Range (1, 101), gm._hero);
		// The first roll picks an index; the second decides whether it is awarded, and otherwise
		// the result is -1.
		result = fm.blnSame (index, Random.Range (1, 101), gm._hero) ? index : -1;
		isRunning = true;
		gm._dataManager.UpdateAllLaBaNum (gm._hero);
		spinSound = SoundManager.Instance.PlaySoundOverlap (SoundType.game_spin, true);
		// Invoke finds End by name, so renaming that method silently stops the spin from
		// finishing.
		Invoke ("End", spinTime);
		return result;
	}

	void End () {
		isRunning = false;
		StopSoundEffect ();
		logicManager.Instance.resolveFruitMachineResult (result, -1);
	}

	public void StopSoundEffect () {
		if (spinSound != null) {
			SoundManager.Instance.StopSoundOverlap (spinSound);
			spinSound = null;
		}
	}
}

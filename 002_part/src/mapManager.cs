/*
 * Sets up and drives the play table for the current hero. Awake picks the table and exp textures
 * and the hero-specific objects, then caches the animators. SpawnDefaultCoins lays out the
 * starting coin grid. The turntable speed setters record their value so Resume can restore it
 * after Pause zeroes every animator. The wall and push-board skills each use up one stored charge
 * and start a button cooldown; with no charges left they open the prop shop instead.
 */
using UnityEngine;

public class mapManager : MonoBehaviour {
	//生成初始金币的位置 以及coinnum
	public Transform coinPos1;
	public Transform coinPos2;
	/// <summary>
	/// Set in SpawnDefaultCoins as the z distance from coinPos1 to coinPos2 and used as the grid
	/// spacing on both x and z.
	/// </summary>
	private float coinOffset;

	public Transform combo_1Position;
	public Transform[] monsterDummy;
	public Transform[] spwanDummy_tableTop;
    public Transform[] spwanDummy_tableCenter;
    public Transform[] spwanDummy_tableCenter777;
    public Transform spwanDummy_tableSp;
	public Transform spwanDummy_tableTeach;
	public Transform centerDummy_effect; //中心效果点

	public ObjectShake _shakeTable;
	public Animator _shakeAnim;
	public Animator _slightshakeAnim;
	public GameObject turnTable;
	public GameObject exp;
	public GameObject forTomato;
	public GameObject forOnion;

	public GameObject skill_wall;
	private Animator animWall;
	public GameObject skill_pushboard;
	private Animator animPushBoard;	
	private Animator animTurnTable;

	/// <summary>
	/// Holds the last speed set by the turntable methods, because Pause sets the speed to 0 and
	/// Resume would otherwise have no record of it.
	/// </summary>
	private float lastTunTableSpeed = 1.0f;

	private static mapManager me; 
	public static mapManager Instance{
		get{ return me; }
	}

	private void Awake(){
		me = this;
		//mapManager只会对应存在不同地图的两个关卡,特别处理即可
		string stage = string.Empty;
		string expstage = string.Empty;
		// For a hero other than 0 or 1 both names stay empty, so the loads below use the bare
		// "Textures/" path.
		if(gameManager.Instance._hero == 0){
			stage = "scene1";
			expstage = "exp1";
			forTomato.SetActive (true);
			forOnion.SetActive (false);
		}else if(gameManager.Instance._hero == 1){
			stage = "scene2";
			expstage = "exp2";
			forTomato.SetActive (false);
			forOnion.SetActive (true);
		}
		Texture tex = (Texture)Resources.Load("Textures/"+stage);
		// sharedMaterial changes the material asset itself, so every renderer that shares it picks
		// up the texture.
		turnTable.GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = tex;

		tex = (Texture)Resources.Load ("Textures/" + expstage);
		exp.GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = tex;

		animWall = skill_wall.GetComponent <Animator>();
		// Stays disabled until StartSkill_wall or SkillWall_fromSystem turns it on.
		animWall.enabled = false;
		animPushBoard = skill_pushboard.GetComponent <Animator> ();
		animTurnTable = turnTable.GetComponent <Animator> ();
	}


	public void SetTurnTableHalfSpeed()
	{
		animTurnTable.speed = 0.5f;
		lastTunTableSpeed = animTurnTable.speed;
	}

	public void SetTurnTablePause(float delay,bool reset)
	{
		animTurnTable.speed = 0;
		lastTunTableSpeed = animTurnTable.speed;
		if (reset == true) {
			// Cancelling first means repeated calls restart the delay instead of queuing several
			// resets.
			this.CancelInvoke ("ResetTurnTable");
			this.Invoke ("ResetTurnTable", delay);
		}
	}

	public void ResetTurnTable()
	{
		animTurnTable.speed = 1;
		lastTunTableSpeed = animTurnTable.speed;
	}

	public void PlayShakeTable(){
		_shakeAnim.SetTrigger ("push");
	}

	public void PlaySlightShakeTable(){
		_slightshakeAnim.SetTrigger ("push");
	}

	//游戏开始时生成
	public void SpawnDefaultCoins(){
		// Layer 0 holds 5 rows by 6 columns (30 coins); layer 1 holds 4 by 5 (20 coins), sits 1.08
		// higher and is shifted half a spacing on x and z, so 50 coins in total.
		int layer = 2;
		int numRow = 5;
		int numColl = 6;

		float coinPosX = coinPos1.position.x;
		float coinPosY = coinPos1.position.y;
		float coinPosZ = coinPos1.position.z;

		Vector3 spawnPos = coinPos1.position;
		coinOffset = ExMethods.GetPositionZ (coinPos1) - ExMethods.GetPositionZ (coinPos2);
		Transform newCoin = null;
		for (int k = 0; k < layer; k++) {
			spawnPos.y = coinPosY + k * 1.08f;
			for (int i = 0; i < numRow - k; i++) {
				spawnPos.x = coinPosX - k * coinOffset / 2 - coinOffset * i;
				for (int j = 0; j < numColl - k; j++) {
					spawnPos.z = coinPosZ - k * coinOffset / 2 - coinOffset * j;
					// In layer 0, column 0, rows 2 and 3 use item types 9 and 8; every other cell
					// uses type 1.
					if (k == 0 && j == 0) {
						if (i == 2) {
							newCoin = gameManager.Instance._itemManager.Spawn(9,spawnPos,false);
						} 
						else if (i == 3) {
							newCoin = gameManager.Instance._itemManager.Spawn(8,spawnPos,false);
						}else{
						newCoin = gameManager.Instance._itemManager.Spawn(1,spawnPos,false);
					}
					} else {
						newCoin = gameManager.Instance._itemManager.Spawn(1,spawnPos,false);
					}
				}
			}
		}

		GameObject comboItem = gameManager.Instance._itemManager.Spawn(10,Vector3.zero,true).gameObject;
		comboItem.transform.position = new Vector3 (combo_1Position.position.x,combo_1Position.position.y,combo_1Position.position.z);
		// The combo item is placed at combo_1Position and made 1.5 times its spawned scale.
		comboItem.transform.localScale *= 1.5f;
	}

	public void Pause(){
		animPushBoard.speed = 0;
		animWall.speed = 0;
		skill_wall.GetComponent<StageWall> ().Pause ();
		_shakeAnim.speed = 0;
		_slightshakeAnim.speed = 0f;
		animTurnTable.speed = 0;
	}

	public void Resume(){
		animPushBoard.speed = 1;
		animWall.speed = 1;
		skill_wall.GetComponent<StageWall> ().Resume ();
		_shakeAnim.speed = 1;
		_slightshakeAnim.speed = 1f;
		// Every other animator goes back to speed 1, but the turntable returns to its recorded
		// speed, for example 0.5 after SetTurnTableHalfSpeed.
		animTurnTable.speed = lastTunTableSpeed;
	}

	public void StartSkill_pushBoard(){
		// With a charge, it starts the push animation and spends one charge. It stops the
		// animation after 3 seconds, spawns 30 type-1 items at the table center after 5 seconds,
		// and puts the button on an 8 second cooldown.
		if (gameManager.Instance._dataManager.skill2Num > 0) {
			gameManager.Instance.playAnimation2 (skill_pushboard, "push2",true);
			gameManager.Instance._dataManager.updateSkill2Num(-1);
			UIManagerForMainScene.Instance.updateSkill2NumShow (true);
			this.Invoke("stopSkil_pushBoard",3f);
			this.Invoke ("PuchBoardAward", 5f);
			ButtonCDController.Instance.StartCD (UIManagerForMainScene.Instance.btn_skill_pushboard.GetComponent<UIButton> (), 8);
		} else {
			UIManagerForMainScene.Instance.ShowPropShop ();
			UIManagerForMainScene.Instance.shop.MovePropsPanel (865); //滚动到使用推板的道具位置
		}
	}

	void stopSkil_pushBoard()
	{
		gameManager.Instance.playAnimation2 (skill_pushboard, "push2",false);
	}

	void PuchBoardAward()
	{
		gameManager.Instance._itemManager.SpawnMultiple (1, 30, SpawnPosType.POS_TableCenter_together, 0.2f);
	}


	public void StartSkill_wall(){
		// Enables the wall animator before playing "wallup", because Awake left it disabled.
		if (gameManager.Instance._dataManager.skill1Num > 0) {
			skill_wall.GetComponent <Animator>().enabled = true;
			gameManager.Instance.playAnimation (skill_wall, "wallup");
			gameManager.Instance._dataManager.updateSkill1Num (-1);
			UIManagerForMainScene.Instance.updateSkill1NumShow (true);
			ButtonCDController.Instance.StartCD (UIManagerForMainScene.Instance.btn_skill_wall.GetComponent<UIButton>(), 15); // 先写死了吧,总要15秒吧
		} else {
			UIManagerForMainScene.Instance.ShowPropShop ();
			UIManagerForMainScene.Instance.shop.MovePropsPanel (0); //滚动到使用围墙的道具位置
		}
	}

	public void SkillWall_fromSystem()
	{
		// Same wall animation as StartSkill_wall, but it spends no charge and uses an 8 second
		// cooldown.
		skill_wall.GetComponent <Animator>().enabled = true;
		gameManager.Instance.playAnimation (skill_wall, "wallup");
		ButtonCDController.Instance.StartCD (UIManagerForMainScene.Instance.btn_skill_wall.GetComponent<UIButton>(), 8);
	}
}

/*
 * Builds the host's main scene as one tree under a "main" root and registers the item and monster
 * templates the game loads by path. BuildMain creates the managers, cameras, map, areas and
 * interface, then links them by assigning one object's fields to another, so each reference is set
 * before play begins. RegisterMainPrefabs reads the item and monster tables itself and turns each
 * row into one template, which is registered under one or more "Prefab/..." paths.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The main scene (the coin pusher of heroes 0 and 1): gameplay objects, with the interface from
/// BuildMainUI, and the item and monster prefabs of tbl_Item and tbl_Monster.
/// </summary>
public static partial class Scenes
{
	// ItemManager.ItemFloderName by EItemType number.
	static readonly string[] itemFolders = { "", "coin", "coin", "coin", "combo", "gems", "egg", "ball", "baoxiang", "baoxiang", "baoxiang" };

	public static void BuildMain()
	{
		Transform root = Make<Transform>("main");
		Make<SpawnPool>("ElementPool", root);
		Make<SpawnPool>("EffectPool", root);
		// Created first, so that its Start (the item and monster pools) runs before gameManager.Start,
		// and gameManager.Awake runs before the others' Awake.
		SpawnManager spawn = Make<SpawnManager>("SpawnManager", root);
		gameManager gm = Make<gameManager>("gameManager", root);
		BuildMainUI(root);
		// The true argument also searches inactive children, so the manager is found even if
		// BuildMainUI left its object inactive.
		UIManagerForMainScene ui = root.GetComponentInChildren<UIManagerForMainScene>(true);
		// Each board is an asset made by Board, not a child of root, and the interface manager
		// gets that asset's transform.
		ui.timeBoard = Board<TimeBoard>("timeBoard", ui.uiCamera);
		ui.timeBoardBomb = Board<TimeBoard>("timeBoardBomb", ui.uiCamera);
		ui.freeBoard = Board<FreeSlotBoard>("freeBoard", ui.uiCamera);

		Camera cam = Make<Camera>("Main Camera", root);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 60f, -40f);
		// The intro camera turns first; touch and the main camera come on when it ends.
		StartCamera intro = Make<StartCamera>("StartCamera", root);
		intro.et = Make<EasyTouch>("EasyTouch", root);
		intro.et.enabled = false;
		intro._mainCamera = cam.gameObject;
		// The intro camera keeps both et and _mainCamera, so it can re-enable them after this
		// disables them.
		cam.gameObject.SetActive(false);

		mapManager map = Make<mapManager>("mapManager", root);
		map.turnTable = Make<Animator>("turnTable", map.transform).gameObject;
		map.turnTable.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		map.exp = Make<MeshRenderer>("exp", map.transform).gameObject;
		map.exp.GetComponent<MeshRenderer>().sharedMaterial = new Material();
		map.skill_wall = Make<StageWall>("skill_wall", map.transform).gameObject;
		map.skill_wall.AddComponent<Animator>();
		map.skill_pushboard = Make<Animator>("skill_pushboard", map.transform).gameObject;
		map._shakeTable = Make<ObjectShake>("table", map.transform);
		map.coinPos1 = Make<Transform>("coinPos1", map.transform);
		map.coinPos1.position = new Vector3(8f, 31f, 36f);
		map.coinPos2 = Make<Transform>("coinPos2", map.transform);
		map.coinPos2.position = new Vector3(8f, 31f, 32f);
		Pub(map, 4);

		ItemManager items = gm._itemManager = Make<ItemManager>("ItemManager", root);
		items._sm = spawn;
		// Both dummy fields point to the same empty array, so neither holds any table positions.
		items.tableUpDummy = items.tableCenterDummy = new Transform[0];
		gm._monsterManager = Make<MonsterManager>("MonsterManager", root);
		gm._gemManager = Make<GemManager>("GemManager", root);
		gm._expBunnerManager = Make<ExpBunnerMananger>("exp", root);
		gm._expBunnerManager.gameObject.AddComponent<MeshRenderer>();
		Pub(gm._expBunnerManager);
		Pub(gm);

		logicManager logic = Make<logicManager>("logicManager", root);
		logic.heroParent = Make<Transform>("heroParent", root).gameObject;
		logic.heroParent.transform.position = new Vector3(0f, 40f, -20f);
		Make<FruitMachine>("FruitMachine", root);

		EffectManager effects = Make<EffectManager>("EffectManager", root);
		effects.coinHit = Make<Transform>("Hit", effects.transform).gameObject;
		Pub(effects, 2);
		GetHintManager hint = Make<GetHintManager>("GetHintManager", root);
		hint.uiCamera = ui.uiCamera;
		hint.worldCamera = cam;
		hint.itemHint = Make<UISprite>("itemHint", hint.transform);
		Pub(hint);
		// The hint sprite made here and the three hint objects on GetHintManager's fields all
		// start hidden.
		foreach (GameObject h in new[] { hint.itemHint.gameObject, hint.comboCoinHint, hint.comboGemHint, hint.coins300Hint })
			h.SetActive(false);

		// The buttons a scene file wires to public methods.
		ui.btn_skill_wall.GetComponent<UIButton>().onClick = map.StartSkill_wall;
		ui.btn_skill_pushboard.GetComponent<UIButton>().onClick = map.StartSkill_pushBoard;
		(ui.btn_main.GetComponent<UIButton>() ?? ui.btn_main.AddComponent<UIButton>()).onClick = gm.SwitchScene;

		// isTrigger makes the box report entries instead of blocking items; the script's "ITEM
		// enters AREA" lines reach these areas through EngineHost.Trigger.
		Make<TableCollectionArea>("tableArea", root).gameObject.AddComponent<BoxCollider>().isTrigger = true;
		DestroyArea("mainArea", root, logicManager.coinDestroyAreaType.main);
		// Both flank areas carry the same twoFlanks type, so code that reads areaType cannot tell
		// them apart.
		DestroyArea("sideAreaL", root, logicManager.coinDestroyAreaType.twoFlanks);
		DestroyArea("sideAreaR", root, logicManager.coinDestroyAreaType.twoFlanks);
		DestroyArea("mapArea", root, logicManager.coinDestroyAreaType.map);
	}

	static void DestroyArea(string name, Transform parent, logicManager.coinDestroyAreaType type)
	{
		// Each destroy area is a trigger box that carries the area type its handler reads.
		mapDestroyArea_contro area = Make<mapDestroyArea_contro>(name, parent);
		area.areaType = type;
		area.gameObject.AddComponent<BoxCollider>().isTrigger = true;
	}

	/// <summary>A board prefab that follows its item (timer or free slot) on the interface.</summary>
	static Transform Board<T>(string name, Camera uiCamera) where T : Component
	{
		// The board is an asset kept as a template, not a scene object; T only chooses which parts
		// are built, and any T other than TimeBoard gets the free-slot layout.
		GameObject go = EngineHost.Asset(new GameObject(name));
		if (typeof(T) == typeof(TimeBoard))
		{
			go.AddComponent<UILabel>();
			TimeBoard tb = go.AddComponent<TimeBoard>();
			tb._uiCamera = uiCamera;
			tb._BG = Make<UISprite>("bg", go.transform);
			tb._Bomb = Make<Transform>("bomb", go.transform);
		}
		else
		{
			FreeSlotBoard fb = go.AddComponent<FreeSlotBoard>();
			fb._uiCamera = uiCamera;
			fb._bg = Make<UISprite>("bg", go.transform);
		}
		return go.transform;
	}

	/// <summary>
	/// Item prefabs: ItemUnit and Rigidbody on the root, the collider on a child, both tagged "coin";
	/// monster prefabs: monster, Animator, collider and the life bar.
	/// </summary>
	public static void RegisterMainPrefabs()
	{
		// A fresh ItemBaseData is filled here, separate from the one gameManager holds, just to
		// learn each row's type and prefab names.
		ItemBaseData itemData = new ItemBaseData();
		itemData.InitDataByTable(true);
		foreach (ItemBaseData.ItemBaseUnit u in itemData.getList().Values)
		{
			GameObject go = EngineHost.Asset(new GameObject(u.prefab[0]));
			go.tag = "coin";
			ItemUnit unit = go.AddComponent<ItemUnit>();
			go.AddComponent<Rigidbody>();
			// The collider is on a child and also carries the coin tag, so the tag is there
			// whether a check looks at the collider's object or the root.
			Make<BoxCollider>("collider", go.transform).tag = "coin";
			if (u.type == (int)EItemType.VCoin)
				unit._skillCoinEff = Make<Transform>("skillCoinEff", go.transform);
			// One template serves every name in the row's prefab list: a type 5 row with prefabs A
			// and B registers Prefab/gems/A and Prefab/gems/B, both on the object named A.
			foreach (string prefab in u.prefab)
				EngineHost.RegisterPrefab("Prefab/" + itemFolders[u.type] + "/" + prefab, go);
		}

		MonsterBaseData monsterData = new MonsterBaseData();
		monsterData.InitDataByTable(true);
		foreach (MonsterBaseData.MonsterBaseUnit u in monsterData.getList().Values)
		{
			GameObject go = EngineHost.Asset(new GameObject(u.prefab));
			go.AddComponent<Animator>();
			go.AddComponent<BoxCollider>();
			// The monster's life bar is a child renderer named hp and is handed to the monster
			// component as _hp.
			go.AddComponent<monster>()._hp = Make<MeshRenderer>("hp", go.transform);
			// Each monster row has one prefab name, so it is registered under exactly one path in
			// the monster folder.
			EngineHost.RegisterPrefab("Prefab/monster/" + u.prefab, go);
		}
	}
}

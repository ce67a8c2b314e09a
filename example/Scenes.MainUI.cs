/*
 * Builds the main scene's interface in code. BuildMainUI puts a UIManagerForMainScene under root
 * and hangs the HUD on its gameScreen panel. It assigns by hand each field that needs a particular
 * shape or handler, while Shop, Box and Collection build the popup screens and return them hidden.
 * Pub then gives any public field still null a new child named after the field, so it runs after
 * the explicit assignments on a component and only adds what they left out. Opener wires the
 * OpenClose buttons that show or hide those screens.
 */
using System;
using System.Reflection;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The main scene's interface: UIManagerForMainScene with its HUD, wheels, popups and screens. Popups
/// and screens are saved inactive; the wheel manager is active and hides itself in Start.
/// </summary>
public static partial class Scenes
{
	public static void BuildMainUI(Transform root)
	{
		// The manager sits under root as "UIRoot"; everything below hangs off its transform t or
		// the gameScreen panel hud.
		UIManagerForMainScene ui = Make<UIManagerForMainScene>("UIRoot", root);
		Transform t = ui.transform;
		ui.gameScreen = Make<UIPanel>("gameScreen", t);
		Transform hud = ui.gameScreen.transform;
		// Same path RegisterPrefabs registers the RewardMulti prefab under; the as cast gives null
		// rather than throwing if what loads is no GameObject.
		ui.rewardMultiPrefab = Resources.Load("Prefab/RewardMulti") as GameObject;

		ui.btn_skill_wall = Button("btn_skill_wall", hud).gameObject;
		ui.btn_skill_pushboard = Button("btn_skill_pushboard", hud).gameObject;
		// The two-argument Button, so these have a sprite and collider but no onClick; indexes 0
		// and 1 match the two masks made next.
		ui._heroSkillButton = new UIButton[] { Button("heroSkill0", hud), Button("heroSkill1", hud) };
		ui._heroSkillMask = new UISprite[] { Make<UISprite>("mask", ui._heroSkillButton[0].transform), Make<UISprite>("mask", ui._heroSkillButton[1].transform) };
		// Bar returns the transform holding the TweenPosition, so each arrow's parent is its bar,
		// which the onFinished hookups below rely on.
		ui.lBarArrow = Make<Transform>("arrow", Bar("leftBar", hud));
		ui.rBarArrow = Make<Transform>("arrow", Bar("rightBar", hud));
		ui.lBarArrow.parent.GetComponent<TweenPosition>().onFinished = ui.EndLeftBarMove;
		ui.rBarArrow.parent.GetComponent<TweenPosition>().onFinished = ui.EndRightBarMove;
		Transform suitBtn = Make<Transform>("btn_suit", hud);
		Make<TweenPosition>("item0", Make<Transform>("items", suitBtn));
		ui.numSuitCollection = Make<Transform>("num", Make<Transform>("badge", suitBtn));
		// Path btn_chest/badge/num; the chest Opener further down reaches btn_chest again as
		// numChest.parent.parent.
		ui.numChest = Make<Transform>("num", Make<Transform>("badge", Make<TweenRotation>("btn_chest", hud).transform));
		ui._missionprogressBar = Make<UISlider>("bar", Make<TweenScale>("missionBar", hud).transform);
		ui.transStageBtn = Make<Animator>("btn_transStage", hud);
		ui.transStageBtn.gameObject.AddComponent<Button500>();
		// Icon pairs the thresholds 0, 1000 and 10000 by index with coin1, coin2 and coin3
		// (gem1..gem3 for the gem icon).
		ui.coinNumIcon = Icon("coinIcon", hud, "coin");
		ui.gemNumIcon = Icon("gemIcon", hud, "gem");
		ui.foundationCtl = Make<foundationControl>("foundation", t);
		// The chained assignment makes the manager's foundationMsg and the controller's msg one
		// object, whose click calls claimFoundation.
		ui.foundationMsg = ui.foundationCtl.msg = Button("foundationMsg", hud, ui.foundationCtl.claimFoundation).gameObject;
		ui.libao_CW = Pack("libao_CW", t, ui.onCWLibaoBuyButtonClicked);
		ui.libao_key = Hidden(Make<TweenScale>("libao_key", t)).gameObject;

		ui.spin = Make<TurnplateManager>("spin", t);
		// Hidden returns its argument, so one statement creates, deactivates and stores the item
		// wheel in both turnplate_item and item.
		Turnplate_item item = ui.spin.turnplate_item = Hidden(Make<Turnplate_item>("turnplate_item", ui.spin.transform));
		item.table1st = Slices("table1st", item.transform);
		item.table2nd = Slices("table2nd", item.transform);
		Pub(item.banner = Make<TrunplatBanner_item>("banner", item.transform));
		item.btn1st = Button("btn1st", item.transform, item.FirstStartBtnPressed);
		item.btn2ndAgain = Button("btn2ndAgain", item.transform, item.SecondStartBtnPressed);
		item.btn2ndGet = Button("btn2ndGet", item.transform, item.SecondGetPressed);
		// Runs after banner, tables and buttons are set, so only the item wheel's public fields
		// still null get children.
		Pub(item);
		Turnplate_gem gem = ui.spin.turnplate_gem = Hidden(Make<Turnplate_gem>("turnplate_gem", ui.spin.transform));
		gem.btn1st = Button("btn1st", gem.transform, gem.FirstStartBtnPressed);
		gem.btn2ndAgain = Button("btn2ndAgain", gem.transform, gem.SecondStartBtnPressed);
		gem.btn2ndGet = Button("btn2ndGet", gem.transform, gem.SecondGetPressed);
		// With 7, array fields of the gem wheel still null get seven children each, named
		// field0..field6.
		Pub(gem, 7);
		// Last, so turnplate_item and turnplate_gem are already set and Pub keeps them.
		Pub(ui.spin);

		ui.lvlUp = Make<LevelUp>("levelUp", t);
		Pub(Hidden(ui.lvlUp));
		Button("btn_close", ui.lvlUp.transform, ui.lvlUp.Close);
		ui.shop = Shop(t);
		ui.box = Box(t);
		ui.collectionScreenMgr = Collection(t);
		ui.btnCollection = Opener("btn_collection", hud, ui.collectionScreenMgr.gameObject, true).gameObject;
		Opener("btn_chest", ui.numChest.parent.parent, ui.box.gameObject, true);
		// With open false the screen goes in the close list, so each btn_close hides the screen it
		// sits in.
		Opener("btn_close", ui.shop.transform, ui.shop.gameObject, false);
		Opener("btn_close", ui.box.transform, ui.box.gameObject, false);
		Opener("btn_close", ui.collectionScreenMgr.transform, ui.collectionScreenMgr.gameObject, false);

		// OpenEgg is a hidden child of the pool and also its prefab, wrapped in a PrefabPool added
		// to _perPrefabPoolOptions.
		SpawnPool pool = Make<SpawnPool>("UIPool", t);
		OpenEgg egg = Make<OpenEgg>("openegg", pool.transform);
		Pub(Hidden(egg));
		pool._perPrefabPoolOptions.Add(new PrefabPool(egg.transform));

		ButtonCDController cd = Make<ButtonCDController>("buttonCD", hud);
		cd.mask = Make<UISprite>("cdMask", cd.transform);
		cd.mask.gameObject.AddComponent<TweenFillAmount>();

		// Runs last with array length 2, so every field assigned above stays and only the null
		// ones, arrays included, get new children.
		Pub(ui, 2);
	}

	/// <summary>
	/// A hidden shop with pages page0..page2: coin0..coin3 on the first, gem0..gem2 on the second,
	/// item0..item3 and props on the third, plus an ad button on each of the first two.
	/// </summary>
	static shopContor Shop(Transform parent)
	{
		shopContor shop = Hidden(Make<shopContor>("shop", parent));
		shop.pages = Children("page", shop.transform, 3);
		shop.coinButtons = Children("coin", shop.pages[0].transform, 4);
		shop.gemButtons = Children("gem", shop.pages[1].transform, 3);
		shop.itemButtons = Children("item", shop.pages[2].transform, 4);
		shop.adButtons = new GameObject[] { Button("ad", shop.pages[0].transform, shop.OnCoinADClicked).gameObject, Button("ad", shop.pages[1].transform, shop.OnGemADClicked).gameObject };
		shop.propsPanel = Make<Transform>("props", shop.pages[2].transform);
		return shop;
	}

	static Box Box(Transform parent)
	{
		// Three chests; chest0 is BoxType.Common and the next two take the enum's following
		// values, while their unlock objects are numbered from 1.
		Box box = Hidden(Make<Box>("box", parent));
		box.boxList = new BoxItem[3];
		box.unlockBtnList = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			BoxItem b = box.boxList[i] = Make<BoxItem>("chest" + i, box.transform);
			b.type = (BoxType)((int)BoxType.Common + i);
			b.btnSprite = Button("btn", b.transform).GetComponent<UISprite>();
			Pub(b);
			box.unlockBtnList[i] = Make<Transform>("unlock" + (i + 1), b.transform).gameObject;
		}
		Pub(box);
		return box;
	}

	/// <summary>
	/// A hidden collection screen with a suit manager (four pages of nine items, each page with mix
	/// info, mix result and page light) and a monster manager with 22 monsters on a scroll grid.
	/// </summary>
	static collectionScreenManager Collection(Transform parent)
	{
		collectionScreenManager col = Hidden(Make<collectionScreenManager>("collection", parent));
		CollectionSuitManager csm = col.collectionSuitManager = Make<CollectionSuitManager>("suits", col.transform);
		csm.suitGrid = Make<UICenterOnChild>("grid", csm.transform);
		CollectionItem[][] pages = new CollectionItem[4][];
		csm.mixInfos = new GameObject[4];
		csm.mixInfos_result = new GameObject[4];
		csm.pagelight = new GameObject[4];
		for (int p = 0; p < 4; p++)
		{
			Transform page = Make<Transform>("btn_suit" + (p + 1), csm.suitGrid.transform);
			pages[p] = new CollectionItem[9];
			for (int i = 0; i < 9; i++)
				Pub(pages[p][i] = Make<CollectionItem>("suit" + i, page));
			csm.mixInfos[p] = Make<UILabel>("mixInfo" + p, csm.transform).gameObject;
			Make<UILabel>("label", csm.mixInfos[p].transform);
			csm.mixInfos_result[p] = Make<Transform>("mixResult" + p, csm.transform).gameObject;
			Make<UILabel>("label", csm.mixInfos_result[p].transform);
			csm.pagelight[p] = Make<Transform>("pagelight" + p, csm.transform).gameObject;
		}
		// Pages map in order to btnCollectionItem1, btnCollectionItem2 and their _onion
		// counterparts; currCollectionItem is the same array as btnCollectionItem1, not a copy.
		csm.btnCollectionItem1 = pages[0];
		csm.btnCollectionItem2 = pages[1];
		csm.btnCollectionItem1_onion = pages[2];
		csm.btnCollectionItem2_onion = pages[3];
		csm.currCollectionItem = pages[0];
		CollectionInfo_sell sell = csm.collectionInfo_sell = Hidden(Make<CollectionInfo_sell>("sell", col.transform));
		sell.sellBtn1 = Button("sellBtn1", sell.transform).GetComponent<UISprite>();
		OpenClose oc = sell.sellBtn1.gameObject.AddComponent<OpenClose>();
		// Both lists are empty arrays rather than null, so this OpenClose toggles nothing.
		oc.open = oc.close = new GameObject[0];
		Pub(sell);
		Pub(csm, 2);

		CollectionMonsterManager cmm = col.collectionMonsterManager = Make<CollectionMonsterManager>("monsters", col.transform);
		cmm.suitGrid = Make<UICenterOnChild>("grid", Make<UIScrollView>("scroll", cmm.transform).transform);
		cmm.monsterList = new CollectionMonster[22];
		for (int i = 0; i < 22; i++)
		{
			CollectionMonster m = cmm.monsterList[i] = Make<CollectionMonster>("btn_charact" + (i + 1), cmm.suitGrid.transform);
			// The first 11 get types 1001..1011; from i = 11 the type is 1090 + i, so 1101..1111,
			// and monster 11 sits at x 7150.
			m.type = (MonsterType)(i < 11 ? 1001 + i : 1090 + i);
			// 650 apart, so that CollectionMonsterManager's jump for hero 1 (-7150) lands on its first monster.
			m.transform.localPosition = new Vector3(650f * i, 0f, 0f);
			Pub(m);
		}
		// Array fields of the monster manager still null get 11 children each.
		Pub(cmm, 11);
		return col;
	}

	/// <summary>An OpenClose button that opens (or closes) target.</summary>
	static OpenClose Opener(string name, Transform parent, GameObject target, bool open)
	{
		// The unused list is an empty array, not null, so one click only opens or only closes
		// target.
		OpenClose oc = Make<OpenClose>(name, parent);
		GameObject[] none = new GameObject[0];
		oc.open = open ? new GameObject[] { target } : none;
		oc.close = open ? none : new GameObject[] { target };
		return oc;
	}

	/// <summary>
	/// Unlike the onClick overload in the start scene's builder, this sets no handler.
	/// </summary>
	static UIButton Button(string name, Transform parent)
	{
		UIButton b = Make<UIButton>(name, parent);
		b.gameObject.AddComponent<UISprite>();
		b.gameObject.AddComponent<BoxCollider>();
		return b;
	}

	/// <summary>A menu bar shown at x 0, hidden at its tween's to.x.</summary>
	static Transform Bar(string name, Transform parent)
	{
		TweenPosition tp = Make<TweenPosition>(name, parent);
		tp.to = new Vector3(-300f, 0f, 0f);
		// Disabled so the bar does not slide until the tween is enabled.
		tp.enabled = false;
		return tp.transform;
	}

	static numIcon Icon(string name, Transform parent, string sprite)
	{
		numIcon icon = Make<numIcon>(name, parent);
		icon.icon = Make<UISprite>("icon", icon.transform);
		icon.limits = new int[] { 0, 1000, 10000 };
		icon.sprites = new string[] { sprite + "1", sprite + "2", sprite + "3" };
		return icon;
	}

	/// <summary>A wheel face with the slices item0..item7, each with "num" and "icon".</summary>
	static Transform Slices(string name, Transform parent)
	{
		Transform table = Make<Transform>(name, parent);
		for (int i = 0; i < 8; i++)
		{
			Transform slice = Make<Transform>("item" + i, table);
			Make<UILabel>("num", slice);
			Make<UISprite>("icon", slice);
		}
		return table;
	}

	/// <summary>
	/// Names count from 0: n = 3 and "page" give page0, page1, page2, each a plain object.
	/// </summary>
	static GameObject[] Children(string name, Transform parent, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++)
			a[i] = Make<Transform>(name + i, parent).gameObject;
		return a;
	}

	static T Hidden<T>(T c) where T : Component
	{
		c.gameObject.SetActive(false);
		return c;
	}

	/// <summary>Like Fill, for the public fields only (what a scene file holds).</summary>
	static void Pub(Component c, int arrayLength = 0)
	{
		// DeclaredOnly skips fields inherited from a base class, and non-public fields are never
		// read.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			object v = f.GetValue(c);
			// A set field is kept, but a destroyed UnityEngine.Object equals null through Unity's
			// overloaded == and is replaced.
			if (v != null && !(v is UnityEngine.Object o && o == null))
				continue;
			Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			bool go = e == typeof(GameObject);
			// Numbers, strings and abstract component types are left alone; for arrays the element
			// type decides.
			if (!go && (!typeof(Component).IsAssignableFrom(e) || e.IsAbstract))
				continue;
			// A GameObject field gets a child with only its Transform, and that child's gameObject
			// is stored.
			Type ct = go ? typeof(Transform) : e;
			if (!f.FieldType.IsArray)
			{
				Component ch = Child(c.transform, f.Name, ct);
				f.SetValue(c, go ? (object)ch.gameObject : ch);
			}
			else if (arrayLength > 0)
			{
				// Array fields are filled only when arrayLength is above 0, with children field0,
				// field1 and so on; with the default 0 they stay null.
				Array a = Array.CreateInstance(e, arrayLength);
				for (int i = 0; i < arrayLength; i++)
				{
					Component ch = Child(c.transform, f.Name + i, ct);
					a.SetValue(go ? (object)ch.gameObject : ch, i);
				}
				f.SetValue(c, a);
			}
		}
	}
}

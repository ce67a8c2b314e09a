using System;
using PathologicalGames;
using UnityEngine;

/// <summary>The start and loading scenes, and the prefabs every scene shares.</summary>
public static partial class Scenes
{
	public static void RegisterPrefabs()
	{
		// Prefabs are marked as assets before their components are added, so no Awake runs on them.
		GameObject save = EngineHost.Asset(new GameObject("SaveDataManager"));
		save.AddComponent<SaveDataManager>();
		EngineHost.RegisterPrefab("Prefab/SaveDataManager", save);

		GameObject sound = EngineHost.Asset(new GameObject("SoundManager"));
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>();
		SpawnPool sounds = Make<SpawnPool>("Sounds", sound.transform);
		// The one sound prefab SoundManager spawns (by the name "AudioModel"); its instances stay where spawned.
		GameObject pooled = EngineHost.Asset(new GameObject("AudioModel"));
		pooled.AddComponent<AudioSource>();
		pooled.AddComponent<PooledSound>();
		sounds._perPrefabPoolOptions.Add(new PrefabPool(pooled.transform));
		EngineHost.RegisterPrefab("Prefab/SoundManager", sound);

		RewardMulti reward = EngineHost.Asset(new GameObject("RewardMulti")).AddComponent<RewardMulti>();
		Fill(reward);
		reward.missionInfo.gameObject.SetActive(false);
		reward.mask.SetActive(false);
		reward.statusBar.SetActive(false);
		Make<UISprite>("icon", reward.itemTemp.transform);
		Make<UILabel>("num", reward.itemTemp.transform);
		reward.itemTemp.SetActive(false);
		Button("btn_close", reward.transform, reward.OnCloseButtonClicked);
		EngineHost.RegisterPrefab("Prefab/RewardMulti", reward.gameObject);

		RegisterMainPrefabs();
	}

	/// <summary>The reward popup prefab, for each scene's rewardMultiPrefab.</summary>
	public static GameObject RewardMultiPrefab()
	{
		return Resources.Load("Prefab/RewardMulti") as GameObject;
	}

	public static void BuildStart()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/SoundManager")).name = "SoundManager";
		Make<SwitchControl>("SwitchControl");

		UIManagerForStartScene ui = Make<UIManagerForStartScene>("UIRoot");
		Transform root = ui.transform;
		Button("btn_moregame", root, ui.OnMoveGameClicked);
		Button("btn_sign", root, ui.OnSignButtonClicked);
		ui.rewardMultiPrefab = RewardMultiPrefab();

		UISprite start = Button("startBtn", root, ui.btnStartClick).GetComponent<UISprite>();
		start.gameObject.AddComponent<TweenScale>();
		ui.startBtn = start.gameObject;

		// The stage pages: a scroll view whose centered child's name ends in the page number.
		Transform view = Make<UIScrollView>("stageView", root).transform;
		ui.ghh = Make<UICenterOnChild>("ghh", view).gameObject;
		// Placed where UIManagerForStartScene.stageOffset moves the view: stage 2 to the right, the slots stage to the left.
		for (int i = 1; i <= 3; i++)
			Make<Transform>("stage" + i, ui.ghh.transform).localPosition = new Vector3(new[] { 0f, 650f, -650f }[i - 1], 0f, 0f);

		// Page indicators: page[i] is the highlight inside dot i; dot 3 hides with the slots stage.
		Transform dots = Make<Transform>("pageDots", root);
		ui.page = new GameObject[3];
		for (int i = 0; i < 3; i++)
			ui.page[i] = Make<Transform>("page" + i, Make<Transform>("dot" + i, dots)).gameObject;

		ui.stagesLocked = new GameObject[3];
		ui.canUnlocks = new GameObject[3];
		ui.stageAnim = new Animator[3];
		for (int i = 0; i < 3; i++)
		{
			ui.stagesLocked[i] = Button("stageLocked" + i, root, ui.OnLockMaskClick).gameObject;
			ui.canUnlocks[i] = Make<Animator>("canUnlock" + i, root).gameObject;
			ui.stageAnim[i] = Make<Animator>("stageAnim" + i, root);
		}
		ui._texturebgs = new Texture[3];
		for (int i = 0; i < 3; i++)
			ui._texturebgs[i] = Resources.Load("Texture/startBg" + (i + 1)) as Texture;

		ui.collectionSuitList_tomato = new UISprite[18];
		ui.collectionSuitList_onion = new UISprite[18];
		for (int i = 0; i < 18; i++)
		{
			ui.collectionSuitList_tomato[i] = Make<UISprite>("tomato" + i, root);
			ui.collectionSuitList_onion[i] = Make<UISprite>("onion" + i, root);
		}

		ui.soundSetting = Make<SoundSetting>("soundSetting", root);
		Fill(ui.soundSetting);
		Button("btn_music", ui.soundSetting.transform, ui.soundSetting.OnMusicClicked);
		Button("btn_sound", ui.soundSetting.transform, ui.soundSetting.OnSoundClicked);

		ui.sign = Popup<Sign>("sign", root);
		ui.sign.btnSign = Button("btnSign", ui.sign.transform, ui.sign.OnSignButtonClicked).GetComponent<UISprite>();
		Fill(ui.sign, 7);
		Button("btn_close", ui.sign.transform, ui.sign.OnCloseButtonClicked);

		ui.startActivity = Popup<StartActivity>("startActivity", root);
		ui.startActivity.btn1Libao = Button("btn1Libao", ui.startActivity.transform, ui.on1LibaoBuyButtonClicked).GetComponent<UISprite>();
		Button("btn_close", ui.startActivity.transform, ui.startActivity.OnCloseButtonClicked);

		ui.libao_1RMB = Pack("libao_1RMB", root, ui.on1LibaoBuyButtonClicked);
		ui.libao_CW = Pack("libao_CW", root, ui.onCWLibaoBuyButtonClicked);

		ui.showDailyTip = Popup<Transform>("showDailyTip", root).gameObject;
		Button("btn_pay", ui.showDailyTip.transform, ui.pay6yuan);
		Button("btn_close", ui.showDailyTip.transform, () => { ui.showDailyTip.SetActive(false); ui.closeDailyMenu(); });

		ui.showCash = Popup<Transform>("showCash", root).gameObject;
		Button("btn_go", ui.showCash.transform, ui.gotoCashStage);
		Button("btn_close", ui.showCash.transform, () => { ui.showCash.SetActive(false); ui.closeCash(); });

		ui.LBNoticeShow = Popup<Transform>("LBNoticeShow", root).gameObject;
		Button("btn_close", ui.LBNoticeShow.transform, () => { ui.LBNoticeShow.SetActive(false); ui.showtanchu(); });

		ui.slideGuide = Make<TeachView>("slideGuide", root);
		ui.slideGuide.gameObject.SetActive(false);

		// The remaining public fields (Fill would also fill the private tween fields, which must stay null).
		ui.des = Make<UILabel>("des", root);
		ui.poolcoins0 = Make<Transform>("poolcoins0", root);
		ui.poolcoins1 = Make<Transform>("poolcoins1", root);
		ui.poolcoins2 = Make<Transform>("poolcoins2", root);
		ui.numLv_hero0 = Make<Transform>("numLv_hero0", root);
		ui.numLv_hero1 = Make<Transform>("numLv_hero1", root);
		ui.numLv_hero2 = Make<Transform>("numLv_hero2", root);
		ui.userCoins = Make<Transform>("userCoins", root);
		ui.userGems = Make<Transform>("userGems", root);
		ui.stage3Panel = Make<Transform>("stage3Panel", root).gameObject;
		ui.stageWidgets = new GameObject[3];
		ui.stagesNormal = new GameObject[3];
		ui.cannotUnlocks = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			ui.stageWidgets[i] = Make<Transform>("stageWidget" + i, root).gameObject;
			ui.stagesNormal[i] = Make<Transform>("stageNormal" + i, root).gameObject;
			ui.cannotUnlocks[i] = Make<Transform>("cannotUnlock" + i, root).gameObject;
		}
		ui._uitextureBg = Make<UITexture>("bg", root);
		ui.effectCamera = Make<Transform>("effectCamera", root).gameObject;
		ui.btn_doubleLibao = Make<Transform>("btn_doubleLibao", root).gameObject;
	}

	public static void BuildLoading()
	{
		loadingScene loading = Make<loadingScene>("loading");
		Fill(loading);
	}

	/// <summary>A new object with a BoxCollider, a UISprite and a UIButton running onClick.</summary>
	static UIButton Button(string name, Transform parent, Action onClick)
	{
		UIButton button = Make<UIButton>(name, parent);
		button.gameObject.AddComponent<BoxCollider>();
		button.gameObject.AddComponent<UISprite>();
		button.onClick = onClick;
		return button;
	}

	/// <summary>A hidden panel with the TweenScale that opens it.</summary>
	static T Popup<T>(string name, Transform parent) where T : Component
	{
		T panel = Make<T>(name, parent);
		if (panel.GetComponent<TweenScale>() == null)
			panel.gameObject.AddComponent<TweenScale>();
		panel.gameObject.SetActive(false);
		return panel;
	}

	/// <summary>A gift pack: hidden, with a buy button and a close button that hides it (its DisableEvent tells the start).</summary>
	static GameObject Pack(string name, Transform parent, Action buy)
	{
		GameObject pack = Popup<DisableEvent>(name, parent).gameObject;
		Button("btn_buy", pack.transform, buy);
		Button("btn_close", pack.transform, () => pack.SetActive(false));
		return pack;
	}
}

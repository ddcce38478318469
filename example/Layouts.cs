// Stands in for the engine's scenes: each scene's layout holds just the objects and values that the
// scripts reference; every scene starts with the kept Main object. Art is a blank placeholder.
using System.Reflection;
using Cross.Android;
using UnityEngine;

/// <summary>
/// Builds scenes in code: each scene method creates GameObjects and fills the script fields that
/// point at them, and the helpers at the end give every object a name, an optional parent and an
/// active state.
/// </summary>
public static class Layouts
{
	/// <summary>
	/// StageSelect is registered under StageSelect000, the name that WorldButton reloads.
	/// </summary>
	public static void Register()
	{
		Player.scenes["Title"] = Title;
		Player.scenes["ModeSelect"] = ModeSelect;
		Player.scenes["StageSelect000"] = StageSelect;
		Player.scenes["Classic"] = Classic;
	}

	/// <summary>
	/// Each scene builder runs this first, so every scene makes a new Main; MainManager.Awake
	/// destroys any copy after the first and keeps that one across loads.
	/// </summary>
	static void MainObject()
	{
		var main = New("Main");
		var mainManager = main.AddComponent<MainManager>();
		var saveData = main.AddComponent<SaveData>();
		// A [SerializeField] private field, set as the engine's scene loading does.
		typeof(SaveData).GetField("mainManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(saveData, mainManager);
		// SceneManager2.Awake stores only the first instance, and that is the loader TouchMessage
		// uses.
		main.AddComponent<SceneManager2>();
	}

	static void Title()
	{
		MainObject();
		var manager = New("TitleManager");
		manager.AddComponent<TitleManager>();
		// With no target, this button only loads ModeSelect; QuitYesButton below instead sends
		// Positive to the TitleManager object and loads nothing.
		Button("StartButton", null, null, null, "ModeSelect", "START");
		var dialog = New("QuitDialog");
		Label("QuitText", dialog, "Quit the game?");
		Button("QuitYesButton", dialog, manager, "Positive", null, "YES");
	}

	static void ModeSelect()
	{
		MainObject();
		var manager = New("ModeSelectManager").AddComponent<ModeSelectManager>();
		manager.stageButton = Button("StageButton", null, null, null, null, "STAGE");
		Button("ClassicButton", null, null, null, "Classic", "CLASSIC");

		// The bonus is built inactive, and so is the Filter below, which is a root object rather
		// than a child of the bonus.
		var bonus = New("LoginBonus", null, false).AddComponent<LoginBonus>();
		manager.loginBonusWindow = bonus;
		bonus.Filter = New("Filter", null, false);
		bonus.loginBonusLogo = Sprite("LoginBonusLogo", bonus.gameObject, "login_bonus_logo");
		// Window is a child of the bonus object, and the particle, labels and bonus base hang
		// under it.
		var window = New("Window", bonus.gameObject);
		bonus.window = window.AddComponent<Window>();
		New("BonusParticle", window, false).AddComponent<ParticleSystem>();
		bonus.continueLabel = Label("ContinueLabel", window);
		bonus.totalLabel = Label("TotalLabel", window);
		bonus.bonusBase = New("BonusBase", window);
		Sprite("BonusIcon", bonus.bonusBase).gameObject.AddComponent<BreathMove>();
		Sprite("BonusFilter", bonus.bonusBase, "login_bonus_filter");
		Sprite("BonusCheck", bonus.bonusBase, "login_bonus_check");
		Sprite("BonusFrame", bonus.bonusBase, "login_bonus_frame_1");
		bonus.offsetPos = new Vector3(100, 0, 0);
		bonus.bonusTotalY = 1;
		// Seven items in a fixed order: Heart, Continue and None repeat, and the seventh is Heart
		// again.
		bonus.items.AddRange(new[] { LoginBonus.Items.Heart, LoginBonus.Items.Continue, LoginBonus.Items.None, LoginBonus.Items.Heart,
			LoginBonus.Items.Continue, LoginBonus.Items.None, LoginBonus.Items.Heart });
		// Sends close to the LoginBonus object itself, not to its window child.
		Button("BonusCloseButton", window, bonus.gameObject, "close", null, "CLOSE");

		var gift = New("GiftWindow").AddComponent<GiftWinodw>();
		// GiftButton is a root button that sends ClickOpenButton to the gift window; the NEW label
		// is a child of that button and is kept as newLabel.
		gift.newLabel = Label("NewLabel", Button("GiftButton", null, gift.gameObject, "ClickOpenButton", null, "GIFTS").gameObject, "NEW");
		// string.Empty is not null, so Button adds a UILabel with empty text, and GetComponent
		// returns it as the tab label; RecordTab works the same way but sends GetHistory.
		gift.giftTabLabel = Button("GiftTab", gift.gameObject, gift.gameObject, "ClickOpenButton", null, string.Empty).GetComponent<UILabel>();
		gift.recordTabLabel = Button("RecordTab", gift.gameObject, gift.gameObject, "GetHistory", null, string.Empty).GetComponent<UILabel>();
		var panel = New("GiftPanel", gift.gameObject);
		gift.draggablePanel = panel.AddComponent<UIPanel>();
		// NGUI reads clipRange as centre x, centre y, width and height, so this is a 600 by 530
		// area centred 250 units below the panel origin.
		gift.draggablePanel.clipRange = new Vector4(0, -250, 600, 530);
		panel.AddComponent<SpringPanel>();
		gift.dragCollider = New("GiftDragCollider", gift.gameObject).AddComponent<UIDragPanelContents>();
		// The drag collider is scaled to the same 600 by 530 as the clip area.
		gift.dragCollider.transform.localScale = new Vector3(600, 530, 1);
		var index = New("GiftIndex", panel).AddComponent<GiftIndex>();
		index.textLabel = Label("GiftText", index.gameObject);
		index.insertTimeLabel = Label("GiftInsertTime", index.gameObject);
		index.getTimeLabel = Label("GiftGetTime", index.gameObject);
		index.getCountLabel = Label("GiftCount", index.gameObject);
		index.icon = Sprite("GiftIcon", index.gameObject);
		index.background = Sprite("GiftBackground", index.gameObject, "gift_frame");
		// GetButton sends OnClick to its own GiftIndex object; its label is a child with empty
		// text.
		index.getButton = Button("GetButton", index.gameObject, index.gameObject, "OnClick");
		Label("GetButtonLabel", index.getButton.gameObject);
		gift.indexOriginal = index;
	}

	static void StageSelect()
	{
		MainObject();
		var go = New("StageSelectManager");
		var manager = go.AddComponent<StageSelectManager>();
		manager.background = Sprite("Background", null);
		manager.backButton = Sprite("BackButton", null, "back_button");
		// The back button is a sprite whose TouchMessage has no handler and only loads ModeSelect.
		manager.backButton.gameObject.AddComponent<TouchMessage>().nextSceneName = "ModeSelect";
		manager.dragCamera = New("DragCamera").AddComponent<UIDraggableCamera>();
		manager.cameraDragCollider = New("CameraDragCollider").AddComponent<UIDragCamera>();
		manager.restLifeText = Label("RestLife", null);
		manager.timerLabel = Label("LifeTimer", null);
		var icons = New("StageIcons");
		// All ten icons share the name StageIcon, so Program's click command tells them apart by
		// its count, as in click StageIcon 3.
		for (int i = 0; i < 10; i++)
		{
			var icon = New("StageIcon", icons).AddComponent<StageIcon>();
			// x runs from -270 for the first icon to 270 for the tenth, 60 apart and centred on
			// zero.
			icon.transform.localPosition = new Vector3(-270 + 60 * i, 0, 0);
			icon.lockIcon = Sprite("Lock", icon.gameObject, "stage_lock").gameObject;
			icon.sprite = Sprite("Sprite", icon.gameObject, "stage_icon");
			manager.stageIcons.Add(icon);
		}
		manager.copyOffsetY = 100;
		// Each world button sends its handler to the manager's object and then reloads
		// StageSelect000; the difficult one has an empty sprite name.
		manager.nextWorldButton = WorldButton("NextWorldButton", go, "SetNextWorld", "next_world");
		manager.prevWorldButton = WorldButton("PrevWorldButton", go, "SetPrevWorld", "prev_world");
		manager.difficultWorldButton = WorldButton("DifficultWorldButton", go, "SetDifficultWorld", string.Empty);

		// The ready, unlock and shop windows start inactive; each close button sends Init to its
		// own window, and Window.Init hides it by deactivating the object.
		var ready = New("ReadyWindow", null, false);
		manager.readyWindow = ready.AddComponent<MessageWindow>();
		Button("PlayButton", ready, go, "Play", null, "PLAY");
		manager.heart = Sprite("Heart", ready, "heart").gameObject.AddComponent<Heart>();
		manager.treasureWindow = New("TreasureWindow", ready);
		manager.treasureSprite = Sprite("Treasure", manager.treasureWindow);
		manager.treasureItem = Sprite("TreasureItem", manager.treasureWindow, "sword");
		manager.treasureNum = Label("TreasureNum", manager.treasureWindow, "x1");
		Button("ReadyCloseButton", ready, ready, "Init", null, "CLOSE");

		var unlock = New("UnlockWindow", null, false);
		manager.unlockWindow = unlock.AddComponent<MessageWindow>();
		Sprite("UnlockItemSprite", unlock);
		Label("UnlockItemName", unlock);
		Label("UnlockPowerText", unlock);
		Button("UnlockCloseButton", unlock, unlock, "Init", null, "OK");
		manager.stageParticle = New("StageParticle").AddComponent<ParticleSystem>();
		manager.animeFilter = New("AnimeFilter", null, false);

		Button("ShopButton", null, go, "OpenShopWindow", null, "SHOP");
		var shop = New("ShopWindow", null, false);
		manager.shopWindow = shop.AddComponent<MessageWindow>();
		manager.shopLifeText.Add(Label("ShopLife", shop));
		manager.shopContinueText.Add(Label("ShopContinue", shop));
		manager.shopHammerText.Add(Label("ShopHammer", shop));
		manager.shopRainbowText.Add(Label("ShopRainbow", shop));
		manager.shopLifeLimitPlusText.Add(Label("ShopLifeLimitPlus", shop));
		Button("ShopCloseButton", shop, shop, "Init", null, "CLOSE");

		// One BuyWindow is shared by all six buy buttons.
		var buyWindow = BuyWindow();
		// LifeBuyButton is a root object outside the shop, with the same product and texts as
		// ShopLifeButton inside it.
		manager.lifePointBuyButton = BuyButton("LifeBuyButton", null, buyWindow, "life_5", "BuySuccessLifePoint", "life",
			"5 lives", "ライフ5個", "Play 5 more times now.", "すぐに5回遊べます。");
		BuyButton("ShopLifeButton", shop, buyWindow, "life_5", "BuySuccessLifePoint", "life",
			"5 lives", "ライフ5個", "Play 5 more times now.", "すぐに5回遊べます。");
		// Each button stores a product id, a success method name, an item sprite name and English
		// and Japanese titles and texts.
		BuyButton("ShopContinueButton", shop, buyWindow, "continue_ticket", "BuySccessContinueTicket", "continue",
			"Continue ticket", "コンティニューチケット", "Go on after a lost stage.", "負けたステージを続けられます。");
		BuyButton("ShopHammerButton", shop, buyWindow, "hammer_3", "BuySuccessHammer", "sword",
			"3 hammers", "ハンマー3個", "Break the block you choose.", "好きなブロックを壊せます。");
		BuyButton("ShopRainbowButton", shop, buyWindow, "rainbow_3", "BuySuccessRainbow", "block_19_1",
			"3 rainbows", "レインボー3個", "Clear every block of one colour.", "1色のブロックを全部消せます。");
		BuyButton("ShopLifeLimitButton", shop, buyWindow, "life_limit_3", "BuySuccessAddLifeLimit", "add_life",
			"Life limit +3", "ライフ上限+3", "Hold 3 more lives.", "ライフを3個多く持てます。");
	}

	static void Classic()
	{
		MainObject();
		var gauge = New("TimeGauge").AddComponent<TimeGauge>();
		// The gauge sprite is a child of the gauge object and is stored as its prefab.
		gauge.timeGaugePrefab = Sprite("Gauge", gauge.gameObject, "time_gauge").gameObject;
		gauge.addTimeLabel = Label("AddTime", gauge.gameObject);
		gauge.restTimeLabel = Label("RestTime", gauge.gameObject);
		gauge.speed = 20;
		var manager = New("ClassicModeManager").AddComponent<ClassicModeManager>();
		manager.timeGauge = gauge;
		manager.blockManager = New("Board").AddComponent<BlockManager>();
		manager.score = New("Score").AddComponent<Score>();
		// The result window starts inactive; its OK button loads ModeSelect without a handler.
		manager.resultWindow = New("ResultWindow", null, false).AddComponent<MessageWindow>();
		Button("ResultButton", manager.resultWindow.gameObject, null, null, "ModeSelect", "OK");
		manager.levelLabel = Label("Level", null, "1");
		manager.ClearLogo = Sprite("ClearLogo", null, "clear_logo").gameObject;
		manager.ClearLogo.transform.localPosition = new Vector3(0, 800, 0);
		manager.levelUpScore = new[] { 1000, 2000, 3000 };
		manager.levelUpAddTimerSpeed = 5;
		manager.maxTimerSpeed = 30;
	}

	// A next, previous or difficult world button: it sends its handler, then reloads the stage select.
	static GameObject WorldButton(string name, GameObject manager, string method, string spriteName)
	{
		// text is left null, so no label is added, and the sprite added next is what Show prints
		// for the button.
		var button = Button(name, null, manager, method, "StageSelect000").gameObject;
		button.AddComponent<UISprite>().spriteName = spriteName;
		// World buttons are the only objects here with a BoxCollider, so they are the only ones
		// that Program's click refuses while the collider is disabled.
		button.AddComponent<BoxCollider>();
		return button;
	}

	// The buy window: its Buy button is the BuyWindow's own object, with the billing controller.
	static BuyWindow BuyWindow()
	{
		// The window starts inactive; the BuyWindow component sits on the child Buy with the
		// billing controller, so the controller's SendMessage calls reach it on that same object.
		var window = New("BuyWindow", null, false);
		var buy = New("Buy", window).AddComponent<BuyWindow>();
		buy.gameObject.AddComponent<UILabel>().text = "BUY";
		buy.billingControllerCustom = buy.gameObject.AddComponent<BillingControllerCustom>();
		buy.window = window.AddComponent<MessageWindow>();
		buy.title = Label("BuyTitle", window);
		buy.text = Label("BuyText", window);
		buy.text2 = Label("BuyText2", window);
		buy.itemSprite = Sprite("BuyItemSprite", window);
		Button("BuyCloseButton", window, buy.gameObject, "Close", null, "CLOSE");
		return buy;
	}

	static BuyButton BuyButton(string name, GameObject parent, BuyWindow buyWindow, string productId, string successMethod, string spriteName,
		string titleEn, string titleJp, string textEn, string textJp)
	{
		var button = New(name, parent).AddComponent<BuyButton>();
		button.buyWindow = buyWindow;
		button.billingProductId.productId = productId;
		button.buySuccessMethodName = successMethod;
		button.itemSpriteName = spriteName;
		button.titleEn = titleEn;
		button.titleJp = titleJp;
		button.textEn = textEn;
		button.textJp = textJp;
		button.gameObject.AddComponent<UILabel>().text = titleEn;
		return button;
	}

	static GameObject New(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// With a null parent the object stays at the root; active defaults to true, so only
		// callers that pass false build hidden objects.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		var label = New(name, parent).AddComponent<UILabel>();
		// text defaults to an empty string, so Show prints such labels as empty quotes.
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		var sprite = New(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A TouchMessage that sends method to target, then loads nextScene; a label when text is given.
	static TouchMessage Button(string name, GameObject parent, GameObject target, string method, string nextScene = null, string text = null)
	{
		var button = New(name, parent).AddComponent<TouchMessage>();
		// A null target adds no call, and method is then ignored; an empty parameter makes
		// CallMethod.Send call SendMessage with no argument.
		if (target != null) button.callMethodList.Add(new CallMethod(target, method, string.Empty));
		button.nextSceneName = nextScene;
		// A null text adds no UILabel, while an empty string adds one with empty text.
		if (text != null) button.gameObject.AddComponent<UILabel>().text = text;
		return button;
	}
}

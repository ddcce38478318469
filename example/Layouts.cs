// Stands in for the engine's scenes: each scene's layout holds just the objects and values that the
// scripts reference; every scene starts with the kept Main object. Art is a blank placeholder.
using System.Reflection;
using UnityEngine;

public static class Layouts
{
	public static void Register()
	{
		Player.scenes["Title"] = Title;
		Player.scenes["ModeSelect"] = ModeSelect;
	}

	static void MainObject()
	{
		var main = New("Main");
		var mainManager = main.AddComponent<MainManager>();
		var saveData = main.AddComponent<SaveData>();
		// A [SerializeField] private field, set as the engine's scene loading does.
		typeof(SaveData).GetField("mainManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(saveData, mainManager);
		main.AddComponent<SceneManager2>();
	}

	static void Title()
	{
		MainObject();
		var manager = New("TitleManager");
		manager.AddComponent<TitleManager>();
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

		var bonus = New("LoginBonus", null, false).AddComponent<LoginBonus>();
		manager.loginBonusWindow = bonus;
		bonus.Filter = New("Filter", null, false);
		bonus.loginBonusLogo = Sprite("LoginBonusLogo", bonus.gameObject, "login_bonus_logo");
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
		bonus.items.AddRange(new[] { LoginBonus.Items.Heart, LoginBonus.Items.Continue, LoginBonus.Items.None, LoginBonus.Items.Heart,
			LoginBonus.Items.Continue, LoginBonus.Items.None, LoginBonus.Items.Heart });
		Button("BonusCloseButton", window, bonus.gameObject, "close", null, "CLOSE");

		var gift = New("GiftWindow").AddComponent<GiftWinodw>();
		gift.newLabel = Label("NewLabel", Button("GiftButton", null, gift.gameObject, "ClickOpenButton", null, "GIFTS").gameObject, "NEW");
		gift.giftTabLabel = Button("GiftTab", gift.gameObject, gift.gameObject, "ClickOpenButton", null, string.Empty).GetComponent<UILabel>();
		gift.recordTabLabel = Button("RecordTab", gift.gameObject, gift.gameObject, "GetHistory", null, string.Empty).GetComponent<UILabel>();
		var panel = New("GiftPanel", gift.gameObject);
		gift.draggablePanel = panel.AddComponent<UIPanel>();
		gift.draggablePanel.clipRange = new Vector4(0, -250, 600, 530);
		panel.AddComponent<SpringPanel>();
		gift.dragCollider = New("GiftDragCollider", gift.gameObject).AddComponent<UIDragPanelContents>();
		var index = New("GiftIndex", panel).AddComponent<GiftIndex>();
		index.textLabel = Label("GiftText", index.gameObject);
		index.insertTimeLabel = Label("GiftInsertTime", index.gameObject);
		index.getTimeLabel = Label("GiftGetTime", index.gameObject);
		index.getCountLabel = Label("GiftCount", index.gameObject);
		index.icon = Sprite("GiftIcon", index.gameObject);
		index.background = Sprite("GiftBackground", index.gameObject, "gift_frame");
		index.getButton = Button("GetButton", index.gameObject, index.gameObject, "OnClick");
		Label("GetButtonLabel", index.getButton.gameObject);
		gift.indexOriginal = index;
	}

	static GameObject New(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		var label = New(name, parent).AddComponent<UILabel>();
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
		if (target != null) button.callMethodList.Add(new CallMethod(target, method, string.Empty));
		button.nextSceneName = nextScene;
		if (text != null) button.gameObject.AddComponent<UILabel>().text = text;
		return button;
	}
}

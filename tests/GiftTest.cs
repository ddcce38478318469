using System.Linq;
using UnityEngine;
using Xunit;

public class GiftTest : GameTest
{
	/// <summary>
	/// Builds the server JSON as a presents array. Each entry holds the id, the category's integer
	/// as presentType, elementId 3, the volume, a fixed insert time and the message "gift
	/// &lt;id&gt;", which Row uses to find the entry.
	/// </summary>
	static string Presents(params (int id, BuyButton.Category type, int volume)[] presents)
	{
		return "{\"presents\":[" + string.Join(",", presents.Select(p => "{\"id\":" + p.id + ",\"presentType\":" + (int)p.type
			+ ",\"elementId\":3,\"elementVolume\":" + p.volume + ",\"insertDatetime\":\"2026-12-01 10:00:00\",\"userMessage\":\"gift " + p.id + "\"}")) + "]}";
	}

	/// <summary>
	/// Takes the active GiftText label with the given message and returns its parent, the row that
	/// holds GiftIndex. First throws if no row shows that message.
	/// </summary>
	static GameObject Row(string message)
	{
		return Player.Active().First(go => go.name == "GiftText" && go.GetComponent<UILabel>().text == message).transform.parent.gameObject;
	}

	[Fact]
	public void ATappedPresentIsReceivedOnceAndThenStandsInTheHistory()
	{
		StartServer(Presents((1, BuyButton.Category.Hammer, 2), (2, BuyButton.Category.LifeLimitPlus, 1)));
		Program.Start("ModeSelect");
		Assert.True(GameObject.Find("NewLabel") != null);
		// A hammer present shows the sword sprite, as the shop's hammer offer does.
		Assert.Equal("sword", Row("gift 1").GetComponent<GiftIndex>().icon.spriteName);
		Assert.Equal("Get", Text("GetButtonLabel"));
		Assert.Equal(1, GameObject.Find("GiftDragCollider").transform.localScale.z);

		// Each click receives the next present. The hammer volume 2 takes hammerPoint from 1 to 3,
		// and the life limit present takes chanceMax from 5 to 6.
		Program.Run("click GetButton");
		Program.Run("click GetButton");
		Assert.Equal(3, SaveData.instance.data.hammerPoint);
		Assert.Equal(6, SaveData.instance.data.chanceMax);
		Assert.Equal(7, SaveData.instance.data.chancePoint); // with the first login bonus of the day
		// A received row's icon has its red channel lowered to 0.5.
		Assert.Equal(0.5f, Row("gift 1").GetComponent<GiftIndex>().icon.color.r);

		// The history tab lists received presents with a receive time and offers no GetButton.
		Program.Run("click RecordTab");
		Assert.NotEqual(string.Empty, Row("gift 1").GetComponent<GiftIndex>().getTimeLabel.text);
		Assert.Equal(0.5f, Row("gift 2").GetComponent<GiftIndex>().background.color.g);
		Assert.Null(GameObject.Find("GetButton"));

		// Clicking GiftButton again leaves no GiftText, and with every present received the
		// NewLabel is gone.
		Program.Run("click GiftButton");
		Assert.Null(GameObject.Find("GiftText"));
		Assert.Null(GameObject.Find("NewLabel"));
	}

	[Fact]
	public void OpeningTheWindowWhileTheFirstListIsPendingListsEachPresentOnce()
	{
		StartServer(Presents((1, BuyButton.Category.Hammer, 2)));
		int lists = 0;
		// Only on the first requestPresentList, before its answer, the hook clicks GiftButton, so
		// the window opens while that list is still pending. The single present must still fill
		// only one row.
		server.beforeAnswer = path =>
		{
			if (path.EndsWith("requestPresentList") && lists++ == 0) GameObject.Find("GiftButton").SendMessage("OnClick");
		};
		Program.Start("ModeSelect");
		Assert.Single(Player.Active(), go => go.name == "GiftText");
	}

	[Theory]
	[InlineData(BuyButton.Category.StageUnlock, WorldManager.Mode.Normal)]
	[InlineData(BuyButton.Category.DifficultStageUnlock, WorldManager.Mode.Difficult)]
	public void AStageUnlockWritesTheStarRecordsOfItsModeAndReloads(BuyButton.Category type, WorldManager.Mode mode)
	{
		// The volume of 20 becomes a star count of 20 for the present's mode. WorldManager
		// switches to that mode, and after the reload no gift rows remain.
		StartServer(Presents((1, type, 20)));
		Program.Start("ModeSelect");
		Program.Run("click GetButton");

		Assert.Equal(mode, WorldManager.worldMode);
		Assert.Equal(20, WorldManager.GetStarsCount());
		Assert.Null(GameObject.Find("GiftText"));
	}

	[Fact]
	public void AnUnknownKindIsNotSupportedAndCannotBeReceived()
	{
		// For this kind the row shows "Version not supported" instead of the message and offers no
		// GetButton.
		StartServer(Presents((1, (BuyButton.Category)99, 1)));
		Program.Start("ModeSelect");

		Assert.Equal("Version not supported", Text("GiftText"));
		Assert.Null(GameObject.Find("GetButton"));
	}
}

using System;
using Cross.Android;
using UnityEngine;
using Xunit;

public class ShopTest : GameTest
{
	/// <summary>
	/// Puts paidForTest back to false before the base stops the server and deletes the prefs file,
	/// so a paid state set in one test does not reach the next.
	/// </summary>
	public override void Dispose()
	{
		BillingControllerCustom.paidForTest = false;
		base.Dispose();
	}

	[Fact]
	public void BillingAnswersUnpaidAndNothingIsGiven()
	{
		StartServer("{}");
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		Program.Start("StageSelect000");
		Program.Run("click ShopButton");
		Program.Run("click ShopHammerButton");
		Assert.Equal("sword", SpriteName("BuyItemSprite"));
		Assert.Equal("ハンマー3個", Text("BuyTitle"));
		Assert.Equal("購入しますか？", Text("BuyText2"));

		// With paidForTest false, Buy closes the window, hammerPoint stays at 1 and nothing
		// reaches the server.
		Program.Run("click Buy");
		Assert.Null(GameObject.Find("BuyWindow"));
		Assert.Equal(1, SaveData.instance.data.hammerPoint);
		Assert.Empty(server.requests);

		// Closing the life offer also gives nothing, and chancePoint stays 5.
		Program.Run("click LifeBuyButton");
		Program.Run("click BuyCloseButton");
		Assert.Null(GameObject.Find("BuyWindow"));
		Assert.Equal(5, SaveData.instance.data.chancePoint);
	}

	[Fact]
	public void APaidPurchaseGivesEachRewardAndRecordsIt()
	{
		StartServer("{}");
		Program.Start("StageSelect000");
		Program.Run("click ShopButton");
		// Set after the shop opens, so every Buy below is answered as paid.
		BillingControllerCustom.paidForTest = true;
		// Each tuple holds the button, category, rank (the number bought), count before and after,
		// cash value and product id expected in the form. Lives go from 5 to 10, continue tickets
		// from 1 to 2, hammers and rainbows from 1 to 4, and the life limit from 5 to 8.
		var purchases = new[]
		{
			("ShopLifeButton", BuyButton.Category.LifeUp, 5, 5, 10, 99, "life_5"),
			("ShopContinueButton", BuyButton.Category.ContinueTicket, 1, 1, 2, 99, "continue_ticket"),
			("ShopHammerButton", BuyButton.Category.Hammer, 3, 1, 4, 150, "hammer_3"),
			("ShopRainbowButton", BuyButton.Category.Rainbow, 3, 1, 4, 150, "rainbow_3"),
			("ShopLifeLimitButton", BuyButton.Category.LifeLimitPlus, 3, 5, 8, 1000, "life_limit_3"),
		};
		foreach (var (button, category, rank, before, after, cash, product) in purchases)
		{
			Program.Run("click " + button);
			Program.Run("click Buy");
			Assert.Null(GameObject.Find("BuyWindow"));
			var form = server.requests[server.requests.Count - 1].form;
			Assert.Equal(((int)category).ToString(), form["item_category"]);
			Assert.Equal(rank.ToString(), form["item_rank"]);
			Assert.Equal(before.ToString(), form["item_before"]);
			Assert.Equal(after.ToString(), form["item_after"]);
			Assert.Equal(cash.ToString(), form["cash_value"]);
			Assert.Equal(product, form["pruduct_id"]);
			Assert.NotEmpty(form["order_number"]);
		}
		var data = SaveData.instance.data;
		// chancePoint ends at 13, that is the 10 after the life purchase plus 3, the same 3 by
		// which the later limit purchase raised chanceMax to 8.
		Assert.Equal((13, 2, 4, 4, 8), (data.chancePoint, data.continuePoint, data.hammerPoint, data.rainbowPoint, data.chanceMax));
		Assert.Equal("x4", Text("ShopHammer"));
		// One request per paid purchase, five in all.
		Assert.Equal(5, server.requests.Count);
	}
}

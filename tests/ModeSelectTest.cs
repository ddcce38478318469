using System;
using UnityEngine;
using Xunit;

public class ModeSelectTest : GameTest
{
	/// <summary>
	/// Server data that maps this device's identifier to a last login daysAgo days before today,
	/// written as yyyy-MM-dd.
	/// </summary>
	static string LastLogin(int daysAgo)
	{
		return "{\"lastLogin\":{\"" + SystemInfo.deviceUniqueIdentifier + "\":\"" + DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd") + "\"}}";
	}

	[Fact]
	public void FirstStartOfTheDayGivesTheBonusAndTheSecondDoesNot()
	{
		// An empty server record counts as a first login: day 1 for both counts, and chancePoint
		// goes from 5 to 6.
		StartServer("{}");
		Program.Start("ModeSelect");
		Program.Run("wait 1.5");

		// Today's cell, bonus_0_0, shows the frame_2 sprite, while the next day's check mark stays
		// hidden.
		Assert.Equal("login_bonus_frame_2", GameObject.Find("bonus_0_0").transform.FindChild("BonusFrame").GetComponent<UISprite>().spriteName);
		Assert.False(GameObject.Find("bonus_1_0").transform.FindChild("BonusCheck").gameObject.activeSelf);
		Assert.Equal("Day 1 consecutive login.", Text("ContinueLabel"));
		Assert.Equal("Day 1 total login.", Text("TotalLabel"));
		Assert.Equal(6, SaveData.instance.data.chancePoint);
		Program.Run("quit");

		// Relaunch resets static state but keeps the same server and prefs file. The second start
		// that day therefore gives no bonus, and chancePoint stays 6.
		Relaunch();
		Program.Start("ModeSelect");
		Program.Run("wait 1.5");
		Assert.Null(GameObject.Find("LoginBonus"));
		Assert.Equal(6, SaveData.instance.data.chancePoint);
	}

	[Theory]
	[InlineData(1, "en_US.UTF-8", "bonus_3_0", "Day 4 consecutive login.", "Day 4 total login.")]
	[InlineData(2, "ja_JP.UTF-8", "bonus_0_0", "連続ログイン1日目", "通算ログイン4日目")]
	public void ALoginTheDayAfterGoesOnCountingAndALaterOneStartsAgain(int daysAgo, string lang, string today, string continueText, string totalText)
	{
		// One day ago continues the run, so the count goes from 3 to 4 in cell bonus_3_0. Two days
		// ago breaks it, so the consecutive count restarts at 1 in bonus_0_0 while the total still
		// reaches 4. LANG picks the text language.
		StartServer(LastLogin(daysAgo));
		Saved("\"continueLoginTotal\":3,\"totalLoginDay\":3");
		Environment.SetEnvironmentVariable("LANG", lang);
		Program.Start("ModeSelect");
		Program.Run("wait 1.5");

		Assert.Equal("login_bonus_frame_2", GameObject.Find(today).transform.FindChild("BonusFrame").GetComponent<UISprite>().spriteName);
		Assert.Equal(continueText, Text("ContinueLabel"));
		Assert.Equal(totalText, Text("TotalLabel"));
	}

	[Fact]
	public void WithoutTheServerTheScreenOpensWithNoBonusAndTheStageButtonLoadsStageSelect()
	{
		// No server is started, so GAME_SERVER keeps the port 9 address that Relaunch sets, and no
		// bonus window appears.
		Program.Start("ModeSelect");
		Program.Run("wait 1.5");
		Assert.Null(GameObject.Find("LoginBonus"));

		Program.Run("click StageButton");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}
}

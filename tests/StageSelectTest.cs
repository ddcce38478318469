/*
 * Checks the StageSelect000 scene against saved star records. It covers which stages, worlds and
 * buttons are shown and playable, switching worlds and switching between normal and difficult
 * mode, starting a stage with and without a life, the motion that opens stage 101, and the life
 * timer. Stars writes a record of 3 for each of the first count stages.
 */
using UnityEngine;
using Xunit;

public class StageSelectTest : GameTest
{
	/// <summary>
	/// A stage counts as playable when its icon sprite is shown and its lock icon is hidden.
	/// </summary>
	static bool Playable(string stage)
	{
		var icon = GameObject.Find(stage).GetComponent<StageIcon>();
		return icon.sprite.gameObject.activeSelf && !icon.lockIcon.activeSelf;
	}

	[Fact]
	public void FifteenClearedStagesShowTheFirstWorld()
	{
		// Fifteen records make stage 016, the next one, playable while 017 stays locked.
		Saved("\"stageStars\":" + Stars(15));
		Program.Start("StageSelect000");

		// The first world holds 001 to 100. With 15 cleared there is no other world to switch to,
		// and the difficult button is locked, with the frame_6_lock2 sprite and its collider off.
		Assert.NotNull(GameObject.Find("001"));
		Assert.NotNull(GameObject.Find("100"));
		Assert.True(Playable("016"));
		Assert.False(Playable("017"));
		Assert.Null(GameObject.Find("PrevWorldButton"));
		Assert.Null(GameObject.Find("NextWorldButton"));
		Assert.Equal("frame_6_lock2", SpriteName("DifficultWorldButton"));
		Assert.False(GameObject.Find("DifficultWorldButton").GetComponent<BoxCollider>().enabled);
		Assert.Equal("bg_2", SpriteName("Background"));
		Assert.Equal("5/5", Text("RestLife"));
	}

	[Fact]
	public void WorldAndModeButtonsSwitchWhatIsShown()
	{
		// 130 normal records open the second world, which starts at 101, and 3 difficult records
		// give its button the stage_icon_2 sprite.
		Saved("\"stageStars\":" + Stars(130), "\"difficult\":" + Stars(3));
		Program.Start("StageSelect000");
		Assert.NotNull(GameObject.Find("101"));
		Assert.Null(GameObject.Find("100"));
		Assert.NotNull(GameObject.Find("PrevWorldButton"));
		Assert.Null(GameObject.Find("NextWorldButton"));
		Assert.Equal("stage_icon_2", SpriteName("DifficultWorldButton"));

		Program.Run("click PrevWorldButton");
		Assert.NotNull(GameObject.Find("001"));
		Assert.NotNull(GameObject.Find("NextWorldButton"));
		Assert.Null(GameObject.Find("PrevWorldButton"));

		// Difficult mode shows bg_3 with no BackButton. With 3 difficult stages cleared, 005 is
		// not playable.
		Program.Run("click DifficultWorldButton");
		Assert.Equal("bg_3", SpriteName("Background"));
		Assert.Null(GameObject.Find("BackButton"));
		Assert.Equal("stage_icon_1", SpriteName("DifficultWorldButton"));
		Assert.False(Playable("005"));
		// Cleared stage 002 shows frame_6_6 with no TreasureItem, while 004, the stage after the
		// three cleared, shows frame_6_5 with one.
		Program.Run("click 002");
		Assert.Equal("frame_6_6", SpriteName("Treasure"));
		Assert.Null(GameObject.Find("TreasureItem"));
		Program.Run("click 004");
		Assert.Equal("frame_6_5", SpriteName("Treasure"));
		Assert.NotNull(GameObject.Find("TreasureItem"));

		// A second click returns to normal mode and its background and BackButton.
		Program.Run("click DifficultWorldButton");
		Assert.Equal("bg_2", SpriteName("Background"));
		Assert.NotNull(GameObject.Find("BackButton"));
	}

	[Fact]
	public void PlaySpendsALifeAfterTheHeartOrOpensTheLifeShopWithoutOne()
	{
		Saved("\"stageStars\":" + Stars(15));
		Program.Start("StageSelect000");
		Program.Run("click 016");
		Assert.NotNull(GameObject.Find("ReadyWindow"));
		Assert.Null(GameObject.Find("TreasureWindow"));
		Assert.Equal(16, StageData.stageNumber);

		// The life is taken only after the wait: 5 right after the click, 4 once the Stage scene
		// has loaded.
		Program.Run("click PlayButton");
		Assert.Equal(5, SaveData.instance.data.chancePoint);
		Program.Run("wait 0.6");
		Assert.Equal(4, SaveData.instance.data.chancePoint);
		Assert.Equal("Stage", Application.loadedLevelName);

		Relaunch();
		// With chancePoint 0, Play keeps StageSelect000 and opens the buy window for 5 lives
		// instead.
		Saved("\"stageStars\":" + Stars(15) + ",\"chancePoint\":0");
		Program.Start("StageSelect000");
		Program.Run("click 001");
		Program.Run("click PlayButton");
		Program.Run("wait 0.6");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		Assert.Equal("5 lives", Text("BuyTitle"));
	}

	[Fact]
	public void TheNextStageMotionUnlocksStage101AndTellsOfTheSpecialStage()
	{
		Saved("\"stageStars\":" + Stars(100));
		Program.Start("StageSelect000");
		// With 100 records, stage 101 is next but still locked until the motion set here runs on
		// the reload.
		WorldManager.SetStageNumber(101);
		StageSelectManager.SetNextStageMotion();
		SceneManager2.instance.Load("StageSelect000");
		Program.Run("wait 0.1");
		// During the motion AnimeFilter is present and 101 still looks locked. After 3.5 more
		// seconds the filter is gone, the icon shows at scale 1, and the ready window announces
		// the special stage.
		Assert.NotNull(GameObject.Find("AnimeFilter"));
		var icon = GameObject.Find("101").GetComponent<StageIcon>();
		Assert.False(icon.sprite.gameObject.activeSelf);
		Assert.True(icon.lockIcon.activeSelf);

		Program.Run("wait 3.5");
		Assert.Null(GameObject.Find("AnimeFilter"));
		Assert.True(icon.sprite.gameObject.activeSelf);
		Assert.Equal(1, icon.sprite.transform.localScale.x);
		Assert.NotNull(GameObject.Find("ReadyWindow"));
		Assert.Equal("Special Stage open!", Text("UnlockItemName"));
	}

	[Fact]
	public void ASpentLifeComesBackWhenTheTimerRunsOut()
	{
		// One life below the maximum of 5 starts a 30-minute timer that counts down.
		Saved("\"chancePoint\":4");
		Program.Start("StageSelect000");
		Assert.Equal("00:30:00", Text("LifeTimer"));
		Program.Run("wait 0.5");
		Assert.Equal("00:29:59", Text("LifeTimer"));

		// With addChanceTimer set to 1, the timer runs out within the 1.1-second wait: lives
		// return to 5/5 and the timer shows 00:00:00.
		SaveData.instance.data.addChanceTimer = 1;
		Program.Run("wait 1.1");
		Assert.Equal("5/5", Text("RestLife"));
		Assert.Equal("00:00:00", Text("LifeTimer"));
	}
}

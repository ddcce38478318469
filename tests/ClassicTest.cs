using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClassicTest : GameTest
{
	static ClassicModeManager Manager()
	{
		return (ClassicModeManager)Object.FindObjectOfType(typeof(ClassicModeManager));
	}

	[Fact]
	public void TheRoundEndsWithTheResultOneScoreSentAndTheRankingInOrder()
	{
		StartServer("{}");
		// There are two earlier scores, 500 and 100, so a round ending at 300 has to be ranked
		// between them.
		Saved("\"localScoreList\":[{\"point\":500},{\"point\":100}]");
		Program.Start("Classic");
		Manager().score.currentValue = 300;
		// The rest-time label reads 59% after 2 seconds and 0% by 6 seconds, which ends the round.
		Program.Run("wait 2");
		Assert.Equal("59%", Text("RestTime"));

		// By then the result window shows, the blocks have stopped, and exactly one request, the
		// score form, has reached the server.
		Program.Run("wait 4");
		Assert.Equal("0%", Text("RestTime"));
		Assert.NotNull(GameObject.Find("ResultWindow"));
		Assert.True(Manager().blockManager.stopFlag);
		var score = Assert.Single(server.requests).form;
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, score["device_id"]);
		Assert.Equal("300", score["user_value01"]);
		// The ranking is kept in descending order, 500, 300, 100, and the new entry is also
		// written to the prefs file.
		Assert.Equal(new[] { 500, 300, 100 }, SaveData.instance.data.localScoreList.Select(rank => rank.point));
		Assert.Contains("\"point\":300", File.ReadAllText(prefsFile));
	}

	/// <summary>
	/// Sets a threshold score, waits 5.1 seconds for the level-up pause to stop the gauge, then
	/// taps, and the tap must restart it. 5.1 is the 1.1 plus 4 seconds that the first level-up
	/// takes in the test below.
	/// </summary>
	void LevelUp(int score)
	{
		Manager().score.currentValue = score;
		Program.Run("wait 5.1");
		Assert.True(Manager().timeGauge.stop);
		Program.Run("tap");
		Assert.False(Manager().timeGauge.stop);
	}

	[Fact]
	public void EachThresholdGivesOneLevelAFullGaugeAndAFasterTimer()
	{
		Program.Start("Classic");
		var gauge = Manager().timeGauge;
		// 1000 is the first threshold. Within 1.1 seconds the gauge and the blocks stop and the
		// clear logo sits at y 0. After 4 more seconds the level is 2, the gauge is full, the
		// speed is 25 and the logo is at y 800.
		Manager().score.currentValue = 1000;
		Program.Run("wait 1.1");
		Assert.True(gauge.stop && Manager().blockManager.stopFlag);
		Assert.Equal(0, Manager().ClearLogo.transform.localPosition.y);

		Program.Run("wait 4");
		Assert.Equal("2", Text("Level"));
		Assert.Equal(gauge.maxTime, gauge.restTime);
		Assert.Equal(25, gauge.speed);
		Assert.Equal(800, Manager().ClearLogo.transform.localPosition.y);
		Assert.False(Manager().blockManager.stopFlag);
		Program.Run("tap");
		Assert.False(gauge.stop);

		// Each score one below a threshold keeps the level. Here 2999 keeps level 2 and 16999
		// keeps level 4, while 3000, 6000 and 17000 each add one level.
		Manager().score.currentValue = 2999;
		Program.Run("wait 0.5");
		Assert.Equal("2", Text("Level"));
		LevelUp(3000);
		LevelUp(6000);
		Assert.Equal("4", Text("Level"));
		Assert.Equal(30, gauge.speed);
		Manager().score.currentValue = 16999;
		Program.Run("wait 0.5");
		Assert.Equal("4", Text("Level"));
		LevelUp(17000);
		Assert.Equal("5", Text("Level"));
	}

	[Fact]
	public void AddTimeIgnoresLessThanASecondAndClampsAtTheMaximum()
	{
		Program.Start("Classic");
		var gauge = Manager().timeGauge;
		// With the gauge stopped, restTime does not fall during the waits, so any change comes
		// from AddTime alone.
		gauge.stop = true;
		float rest = gauge.restTime;
		// 0.5 is below one second, so restTime stays where it was.
		gauge.AddTime(0.5f);
		Program.Run("wait 0.02");
		Assert.Equal(rest, gauge.restTime);

		gauge.restTime = 10;
		// 10 + 500 is above maxTime, so restTime is held at maxTime, while the label still shows
		// the +500 that was asked for.
		gauge.AddTime(500);
		Program.Run("wait 0.02");
		Assert.Equal(gauge.maxTime, gauge.restTime);
		Assert.Equal("+500", Text("AddTime"));
	}

	[Fact]
	public void ALineReleaseEffectGrowsFadesAndDestroysItself()
	{
		// The effect is built by hand on a new object with no scene. After 0.1 seconds its scale
		// is above 0.01 and its alpha is partway; by 0.6 seconds it has destroyed its object.
		var go = new GameObject("Effect");
		var effect = go.AddComponent<LineReleaseEffect>();
		effect.sprite = go.AddComponent<UISprite>();
		Program.Run("wait 0.1");
		Assert.True(go.transform.localScale.x > 0.01f);
		Assert.InRange(effect.sprite.color.a, 0.01f, 0.99f);

		Program.Run("wait 0.5");
		Assert.Null(GameObject.Find("Effect"));
	}
}

/*
 * Confirming quit on the title screen should end play and write save data to the prefs file.
 */
using UnityEngine;
using Xunit;

public class TitleTest : GameTest
{
	[Fact]
	public void TitleStartsAndPositiveQuitsAndSaves()
	{
		Program.Start("Title");
		Assert.Equal(-1, StageData.stageNumber);
		// Set before quitting, so the file check shows that quitting saved this value.
		SaveData.instance.data.hammerPoint = 7;

		Program.Run("click QuitYesButton");

		Assert.True(Player.quit);
		Assert.Contains("\"hammerPoint\":7", System.IO.File.ReadAllText(prefsFile));
	}
}

/*
 * Checks how save data is loaded and written in four settings: across two real launches of the
 * program as a separate process, under the Main object's debug and clear flags, with a cut-off
 * star record, and through SaveData's dialog answer lists. The prefs file named by PLAYERPREFS
 * holds one line per key, in the form GameTest's Saved writes.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveDataTest : GameTest
{
	/// <summary>
	/// Runs the program assembly with the Title scene as a child process, with PLAYERPREFS set to
	/// this test's file, and sends quit on standard input. Returns the first standard error line
	/// starting with "deviceId = ", and First throws if none was logged.
	/// </summary>
	string Launch()
	{
		var start = new ProcessStartInfo("dotnet", typeof(Layouts).Assembly.Location + " Title")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		start.Environment["PLAYERPREFS"] = prefsFile;
		using (var player = Process.Start(start))
		{
			player.StandardInput.WriteLine("quit");
			player.StandardOutput.ReadToEnd();
			string log = player.StandardError.ReadToEnd();
			player.WaitForExit();
			return log.Split('\n').First(line => line.StartsWith("deviceId = "));
		}
	}

	[Fact]
	public void SaveDataAndDeviceIdLastAcrossTwoLaunchesOfThePlayer()
	{
		// With the file deleted, the first launch starts with no save and writes one with
		// hammerPoint 1.
		File.Delete(prefsFile);
		string firstId = Launch();
		// Changing the saved 1 to 4 checks that the second launch loads the edited value and
		// writes it back.
		File.WriteAllText(prefsFile, File.ReadAllText(prefsFile).Replace("\"hammerPoint\":1", "\"hammerPoint\":4"));

		Assert.Equal(firstId, Launch());
		Assert.NotEqual("deviceId = ", firstId.Trim());
		Assert.Contains("\"hammerPoint\":4", File.ReadAllText(prefsFile));
	}

	[Fact]
	public void DebugFlagNeitherLoadsNorSavesClearFlagDoesNotLoadAndMalformedStarsLeaveDefaults()
	{
		// The saved data holds hammerPoint 9 and a difficult record of two entries.
		string saved = "SaveData_DragonJewels={\"hammerPoint\":9}\nStageStarsData={\"difficult\":[1,2]}\n";
		File.WriteAllText(prefsFile, saved);
		// Under debugFlag, hammerPoint is the default 1 instead of 9, and after quit the file is
		// still exactly the text above.
		Start("Title", main => main.debugFlag = true);
		Assert.Equal(1, SaveData.instance.data.hammerPoint);
		Program.Run("quit");
		Assert.Equal(saved, File.ReadAllText(prefsFile));

		Relaunch();
		// Under clearFlag the same file again gives the default 1 and an empty difficult record.
		Start("Title", main => main.clearFlag = true);
		Assert.Equal(1, SaveData.instance.data.hammerPoint);
		Assert.Empty(SaveData.instance.stageStarsData.difficult);

		Relaunch();
		// A star line cut off after "[1," cannot be parsed. The main data still loads 9, but the
		// star data keeps its empty default.
		File.WriteAllText(prefsFile, "SaveData_DragonJewels={\"hammerPoint\":9}\nStageStarsData={\"difficult\":[1,\n");
		Program.Start("Title");
		Assert.Equal(9, SaveData.instance.data.hammerPoint);
		Assert.Empty(SaveData.instance.stageStarsData.difficult);
	}

	[Fact]
	public void DialogCallsKeepTheirValues()
	{
		Program.Start("Title");
		var save = SaveData.instance;

		// OK answers are stored per id, and an id never saved reads false.
		save.SaveDialogOkIdList(2, true);
		save.SaveDialogOkIdList(3, false);
		Assert.True(save.GetDialogOkIdList(2));
		Assert.False(save.GetDialogOkIdList(3));
		Assert.False(save.GetDialogOkIdList(4));

		// NoSumMax − 1 refusals of id 1 still read false, and one more reads true. With NoSumMax
		// 3, for example, two calls give false and the third gives true.
		for (int i = 1; i < SaveData.NoSumMax; i++) save.SaveDialogNoIdList(1);
		Assert.False(save.GetDialogNoIdList(1));
		save.SaveDialogNoIdList(1);
		Assert.True(save.GetDialogNoIdList(1));

		save.incentiveParam = 3;
		Assert.Equal(3, save.incentiveParam);
	}
}

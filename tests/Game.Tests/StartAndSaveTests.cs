/*
 * Checks the launch sequence, the frame-rate setting, and when the save file is written and how it
 * is read back. The save is a text file named saveData in the test data folder, and the asserts
 * look for the stage stored as a quoted string.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartAndSaveTests : GameTest
{
	string SaveFile => Path.Combine(DataDir, "saveData");

	[Fact]
	public void StartShowsLogoThenLoadsMainView()
	{
		Start(0.1f);
		Assert.Single(GameHost.All("Logo"));
		Assert.Equal(50, Application.targetFrameRate);
		Assert.Empty(GameHost.All("StageControl"));
		Host.Wait(8f);
		Assert.Empty(GameHost.All("Logo"));
		Assert.Single(GameHost.All("StageControl"));
	}

	[Fact]
	public void BatteryModeCapsTheFrameRate()
	{
		// The key is spelled as the game reads it. Save flushes PlayerPrefs before the launch
		// reads them.
		PlayerPrefsX.SetBool("BatterMode", true);
		PlayerPrefs.Save();
		Start(0.1f);
		Assert.Equal(30, Application.targetFrameRate);
	}

	[Fact]
	public void SaveIsWrittenEveryFiveSecondsAndOnPauseAndQuitAndReadBack()
	{
		Start();
		// The file is deleted first to show that the periodic save writes it again within 5 s.
		File.Delete(SaveFile);
		Host.Wait(5f);
		Assert.True(File.Exists(SaveFile));
		GameData.CurrentStage = 6;
		Run("pause");
		Assert.Contains("\"CurrentStage\":\"6\"", File.ReadAllText(SaveFile));
		GameData.CurrentStage = 7;
		Run("quit");
		Assert.Contains("\"CurrentStage\":\"7\"", File.ReadAllText(SaveFile));
		Start();
		Assert.Equal(7, GameData.CurrentStage);
	}

	[Fact]
	public void EmptySaveFileFallsBackToThePlayerPrefsCopy()
	{
		Start();
		GameData.CurrentStage = 9;
		Run("quit");
		// An empty file forces the load from the PlayerPrefs copy written at quit, and the file is
		// then rewritten from that copy.
		File.WriteAllText(SaveFile, "");
		Start();
		Assert.Equal(9, GameData.CurrentStage);
		Assert.Contains("\"CurrentStage\":\"9\"", File.ReadAllText(SaveFile));
	}
}

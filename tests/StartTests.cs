/*
 * Checks the start scenes: the data check moves on to the menu only when the expansion file is
 * present, shows its messages otherwise, and the splash leads to the menu with the daily reward.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void DataCheckMovesOnOnlyWithTheExpansionFile()
	{
		Start("first");
		Frames(2);
		Assert.Equal("intro_level", Application.loadedLevelName);
	}

	[Fact]
	public void DataCheckWithoutTheFileStaysWithItsMessage()
	{
		File.Delete(Path.Combine(Dir, "storage", "obb", "main.1.game.obb"));
		Start("first");
		Frames(2);
		Assert.Equal("first", Application.loadedLevelName);
		Assert.True(Shows("Missing data file. Try again later."));

		// With the storage folder gone entirely, the check reports storage as unavailable rather
		// than a missing file.
		Directory.Delete(Path.Combine(Dir, "storage"), true);
		Start("first");
		Frames(2);
		Assert.True(Shows("External storage not available"));
	}

	[Fact]
	public void SplashGivesWayToTheMenuAndRunsTheDailyReward()
	{
		ToMainMenu();
		// The 25 points come from the daily reward.
		Assert.Equal(25, LevelSelection.coins_manager.GetPoints());
		Assert.True(Drawn("Button", "playbg"));
	}
}

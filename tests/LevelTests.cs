/*
 * Plays single levels through the game's own scripts and reads the results from the draw list,
 * PlayerPrefs and the host log. Play opens the first era's grid through the menu when needed, then
 * sets MainMenu's era and level and loads it. Run also taps the ready screen. Arrive ends a run by
 * setting each train's flags and WorldUpdater's counts, then waits for the result screen. Eras
 * count from 0 in code and in prefs keys but from 1 in scene names, so era 0, level 2 is
 * world1_02.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	// Through the menu to the first era's grid, which makes the coin bar and opens the eras.
	void Grid()
	{
		ToMainMenu();
		Click("playbg");
		Frames(30);
		Click("world1");
		Frames(30);
	}

	// Level n of era w as the grid loads it.
	void Play(int w, int n)
	{
		// The grid walk runs only while the eras are still shut, so later Play calls in one test
		// skip the menu.
		if (!MainMenu.world_unlocked)
			Grid();
		MainMenu.currentWorld = w;
		MainMenu.currentLevel = n;
		// loadLevel picks the scene from the two statics just set.
		MainMenu.loadLevel();
		Frames(2);
	}

	void Tap() => EngineHost.Click(400, 240);

	// Loads the level and taps its ready screen.
	void Run(int w, int n)
	{
		Play(w, n);
		Tap();
	}

	/// <summary>
	/// Restarts from the result screen and taps the new ready screen, as Run does.
	/// </summary>
	void Replay()
	{
		Click("reload");
		Frames(1);
		Tap();
	}

	void Pause()
	{
		Click("pause");
		Frames(1);
	}

	WorldUpdater World => GameObject.Find("Main Camera").GetComponent<WorldUpdater>();

	// The level's trains reach their stations after that many clicks, with the targets met if asked,
	// as the scene's own scripts report it.
	void Arrive(int clicks, bool targetsMet = true)
	{
		foreach (GameObject train in GameObject.FindGameObjectsWithTag("Player"))
		{
			TrainMovement t = train.GetComponent<TrainMovement>();
			// A train with only finalizado set ends the level as a loss, as the level 5 run in
			// ALossSaysTryAgainWithItsCause shows.
			t.finalizado = true;
			t.finalizado_ok = true;
		}
		// Stars come from this count against minClicks: minClicks or fewer gives three, one more
		// gives two, two more gives one.
		WorldUpdater.num_clicks = clicks;
		if (targetsMet)
		{
			WorldUpdater.gold_earned = World.targetMoney;
			// CopyTo writes into the existing passengers_earned array rather than replacing it.
			World.targetPassengers.CopyTo(WorldUpdater.passengers_earned, 0);
		}
		// Two seconds is 60 frames at 30 a second, which gives the scene's scripts time to reach
		// the result screen.
		Wait(2);
	}

	/// <summary>
	/// The result screen's stars are star buttons 80x80 with empty text.
	/// </summary>
	int Stars => Gui.Count(l => l.StartsWith("Button ") && l.Contains(",80,80 \"\" tex=star "));

	static int Pref(string key) => PlayerPrefs.GetInt(key, 0);

	int Coins => LevelSelection.coins_manager.GetPoints();

	static void Tries(string level, int left, double minutesAgo)
	{
		PlayerPrefs.SetInt("intents_left_" + level, left);
		// The stamp goes back minutesAgo. With 0 left, tries return 30 minutes after it, so 25.5
		// leaves about 4.5 minutes (Next train in 4:...) and 31 gives a full set.
		PlayerPrefs.SetString("intentsLeftLastTime_" + level, DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyy-MM-dd H:mm:ss"));
	}

	[Fact]
	public void ReadyScreenShowsTriesAndTutorialAndATapStarts()
	{
		Play(0, 1);
		Assert.True(Shows("Ready? Tap to start!") && Shows("Level 1"));
		// A fresh level shows eight full tries, and the tap spends one, leaving 7.
		Assert.Equal(8, Gui.Count(l => l.Contains("tex=vida_on")));
		Assert.True(Shows(LocaleManager.getLiteral("TUTORIAL_1")) && Drawn("DrawTexture", "tutorial_1"));
		Assert.True(Drawn("Button", "caracol") && Drawn("Button", "solution"));
		Tap();
		Assert.Equal(1, WorldUpdater.state);
		Assert.Equal(7, Pref("intents_left_world1_01"));
	}

	[Fact]
	public void TriesComeBackHalfAnHourAfterTheLastStart()
	{
		Tries("world1_02", 0, 25.5);
		Play(0, 2);
		Assert.True(Shows("No trains left. Wait for more or get them now."));
		Assert.Contains(Gui, l => l.Contains("\"Next train in 4:"));
		Tap();
		Assert.Equal(0, WorldUpdater.state);

		Tries("world1_02", 0, 31);
		Play(0, 2);
		Assert.Equal(8, Gui.Count(l => l.Contains("tex=vida_on")));
		Tap();
		Assert.Equal(7, Pref("intents_left_world1_02"));
		// Starting stamps the current time, so the half hour is counted from this start.
		Assert.True(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("intentsLeftLastTime_world1_02", "")) < TimeSpan.FromMinutes(1));
	}

	[Fact]
	public void WithNoTriesLeftCoinsRefillThemAndAVideoGivesOne()
	{
		Tries("world1_02", 0, 1);
		Play(0, 2);
		Click("vida_more");
		// With no coins, vida_more opens the shop, and Escape leaves it before the video button is
		// tried.
		Assert.True(InAppPayments.is_enabled);
		Key(KeyCode.Escape);
		Click("vida_more_video");
		Frames(1);
		Assert.True(Shows("Ready? Tap to start!"));
		Assert.Equal(1, Pref("intents_left_world1_02"));

		Tries("world1_03", 0, 1);
		Play(0, 3);
		LevelSelection.coins_manager.SetPoints(150);
		Click("vida_more");
		// A full refill of 8 tries costs 100 coins, so 150 coins leave 50.
		Assert.Equal(50, Coins);
		Assert.Equal(8, Pref("intents_left_world1_03"));
	}

	[Fact]
	public void OneTryLeftIsAnnouncedBeforeTheStart()
	{
		Tries("world1_02", 1, 1);
		Play(0, 2);
		Assert.True(Shows("Only one train left!"));
		Tap();
		// The first tap only dismisses the notice. next returns to the ready screen, whose tap
		// spends the last try.
		Assert.Equal(0, WorldUpdater.state);
		Click("next");
		Frames(1);
		Assert.True(Shows("Ready? Tap to start!"));
		Tap();
		Assert.Equal(0, Pref("intents_left_world1_02"));
	}

	[Fact]
	public void HelpersCostCoinsOrOpenTheShop()
	{
		Play(0, 3);
		// Found now, because GameObject.Find skips inactive objects and fantasmas turns this one
		// off.
		GameObject ghost = GameObject.Find("Train3");
		Click("caracol");
		Assert.True(InAppPayments.is_enabled);
		Key(KeyCode.Escape);
		LevelSelection.coins_manager.SetPoints(100);
		Click("caracol");
		Click("fantasmas");
		// caracol and fantasmas cost 70 together, so 100 coins leave 30.
		Assert.Equal(30, Coins);
		Assert.False(ghost.activeSelf);
		Assert.Contains(Gui, l => l.Contains("tex=caracol") && l.EndsWith("disabled"));
		Tap();
		Assert.Equal(0.7f, Time.timeScale);

		Play(0, 4);
		GameObject car = GameObject.Find("Car1");
		LevelSelection.coins_manager.SetPoints(40);
		Click("coches");
		Assert.False(car.activeSelf);
	}

	[Fact]
	public void TheBoughtSolutionPlaysWithoutATryAndLaterForFree()
	{
		Play(0, 2);
		LevelSelection.coins_manager.SetPoints(100);
		Click("solution");
		Assert.Equal(1, WorldUpdater.state);
		// The solution costs 80 of the 100 coins and starts at once without spending a try, so 8
		// remain.
		Assert.Equal(20, Coins);
		Assert.Equal(8, Pref("intents_left_world1_02"));
		Frames(1);
		Click("play");
		Wait(2);
		Assert.Equal(0, WorldUpdater.state);
		Click("solution_free");
		Assert.Equal(1, WorldUpdater.state);
		Assert.Equal(20, Coins);
	}

	[Fact]
	public void PauseResumeRestartAndBackToLevels()
	{
		Run(0, 2);
		Wait(1);
		Assert.True(Shows("3") && Drawn("Button", "pause"));
		Pause();
		Assert.True(Shows("Paused") && Time.timeScale == 0);
		Click("play");
		Assert.True(WorldUpdater.state == 1 && Time.timeScale == 1);
		Wait(1);
		Pause();
		Click("reload");
		Frames(1);
		// The host logs each scene load, so reload makes a second world1_02 line.
		Assert.Equal(2, Log.Count(l => l == "scene: world1_02"));
		Tap();
		Wait(1);
		Pause();
		Click("backlevels");
		Assert.Equal("intro_level", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyAndBackgroundPauseAPlayingLevel()
	{
		Run(0, 2);
		Wait(1);
		EngineHost.Background();
		Frames(1);
		Assert.True(Shows("Paused"));
		EngineHost.Foreground();
		Click("play");
		Key(KeyCode.Escape);
		Frames(1);
		Assert.True(Shows("Paused"));
		Key(KeyCode.Escape);
		Assert.Equal("intro_level", Application.loadedLevelName);

		Play(0, 2);
		// On the ready screen Escape leaves at once, without a pause.
		Key(KeyCode.Escape);
		Assert.Equal("intro_level", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialHintsShowForFiveSeconds()
	{
		Run(0, 2);
		WorldUpdater.createTutorialText("Tap the bridge");
		Frames(1);
		Assert.True(Shows("Tap the bridge") && Drawn("DrawTexture", "tutorial_bg"));
		Wait(5.2f);
		Assert.False(Shows("Tap the bridge"));
	}

	[Fact]
	public void AWinAtTheLeastClicksGivesThreeStarsCoinsAndACloudSave()
	{
		Run(0, 1);
		Arrive(World.minClicks);
		Assert.True(Shows("Level complete!"));
		Assert.Equal(3, Stars);
		// LevelComplete stores stars plus one: 4 for three stars, 3 for two, 1 for a skip and 0
		// while unbeaten.
		Assert.Equal(4, Pref("LevelComplete_0_1"));
		// 25 coins plus 30 for three stars; two stars pay 20.
		Assert.Equal(25 + 30, Coins);
		Assert.True(Logged("java: GameActivity.saveCloudDataGames("));
		Click("next");
		Assert.Equal("world1_02", Application.loadedLevelName);
	}

	[Fact]
	public void StarsDropOneAClickAndOnlyABetterResultIsSavedAndPaid()
	{
		Run(0, 1);
		Arrive(World.minClicks + 1);
		Assert.Equal(2, Stars);
		Assert.Equal(3, Pref("LevelComplete_0_1"));
		Assert.Equal(25 + 20, Coins);

		Replay();
		Arrive(World.minClicks + 2);
		Assert.Equal(1, Stars);
		// A worse result keeps the saved 3 and pays nothing.
		Assert.Equal(3, Pref("LevelComplete_0_1"));
		Assert.Equal(25 + 20, Coins);

		Replay();
		Arrive(World.minClicks - 1);
		Assert.Equal(3, Stars);
		Assert.Equal(4, Pref("LevelComplete_0_1"));
		// A better result saves 4 and pays 30 more, 75 in all.
		Assert.Equal(25 + 20 + 30, Coins);
	}

	[Fact]
	public void TheRemoveAdsOfferStandsBesideTheBannerUntilAdsAreRemoved()
	{
		Play(0, 2);
		Assert.True(Drawn("DrawTexture", "bannerclose"));
		mobileIntegration.removeAds();
		Frames(1);
		Assert.False(Drawn("DrawTexture", "bannerclose"));
		Assert.True(Logged("java: GameActivity.disableAds()"));
	}

	[Fact]
	public void AWinSignedInSendsAchievementsAndScores()
	{
		ToMainMenu();
		Click("games_controller_green");
		Run(0, 12);
		WorldUpdater.gold_earned = World.targetMoney + 100;
		Arrive(World.minClicks, false);
		// Here the gold, target plus 100, pays GOLD_LEVEL_AWARD a unit, truncated, on top of 25
		// and 30.
		Assert.Equal(25 + 30 + (int)((World.targetMoney + 100) * LevelSelection.GOLD_LEVEL_AWARD), Coins);
		Assert.True(Logged("games: achievement ACH_TOO_MUCH_GOLD unlocked"));
		Assert.True(Logged("games: achievement ACH_UNLOCK_FARWEST_1 unlocked"));
		Assert.True(Logged("games: achievement ACH_THREE_STARS_6"));
		Assert.True(Logged("games: best score on " + GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS_LEVELS + " is 12"));
	}

	[Fact]
	public void ALossSaysTryAgainWithItsCause()
	{
		ToMainMenu();
		Click("games_controller_green");
		Run(0, 2);
		Wait(1);
		Assert.False(Logged(Logros.no_passengers));
		Arrive(World.minClicks, false);
		Assert.True(Shows("Try again") && Shows("Some passengers did not get to their station."));
		Assert.Single(Log, line => line == "games: achievement " + Logros.no_passengers + " unlocked");
		Assert.Equal(0, Pref("LevelComplete_0_2"));

		Replay();
		Arrive(World.minClicks);
		Assert.True(Shows("Level complete!"));

		Run(0, 3);
		Arrive(World.minClicks, false);
		Assert.True(Shows("Not enough gold was collected."));

		Run(0, 5);
		GameObject.Find("Train1").GetComponent<TrainMovement>().finalizado = true;
		Wait(1);
		Assert.True(Shows("Try again"));
		Assert.False(Shows("Some passengers did not get to their station."));
		// fallos counts the losses in this test, on levels 2, 3 and 5; the won replay adds none.
		Assert.Equal(3, Pref("fallos"));
	}

	[Fact]
	public void SkipUsesTheFreeSkipsThenCoins()
	{
		Run(0, 2);
		Arrive(World.minClicks, false);
		// A loss offers a skip, free three times.
		Assert.True(Shows("Skip level (3 free skips left)"));
		Click("skip");
		Assert.True(Pref("NumberSkipsLeft") == 2 && Pref("LevelComplete_0_2") == 1);
		Assert.Equal("world1_03", Application.loadedLevelName);

		PlayerPrefs.SetInt("NumberSkipsLeft", 0);
		Run(0, 3);
		Arrive(World.minClicks, false);
		// Without free skips a skip costs 150. With too few coins it opens the shop, and 200 coins
		// leave 50.
		Assert.True(Shows("Skip level for 150$"));
		Click("skip");
		Assert.True(InAppPayments.is_enabled);
		Key(KeyCode.Escape);
		LevelSelection.coins_manager.SetPoints(200);
		Click("skip");
		Assert.True(Coins == 50 && Pref("LevelComplete_0_3") == 1);
		Assert.Equal("world1_04", Application.loadedLevelName);
	}

	[Fact]
	public void NextAfterAnErasLastLevelGoesToItsFinalTheNextEraOrTheCredits()
	{
		Run(0, 12);
		Arrive(World.minClicks);
		Click("next");
		Assert.Equal("world1_final", Application.loadedLevelName);

		Run(4, 12);
		Arrive(World.minClicks);
		Click("next");
		Frames(2);
		// From era 4's last level, next moves the menu to era 5, so currentWorld becomes 5.
		Assert.Equal(5, MainMenu.currentWorld);
		Assert.True(Drawn("Button", "world6") && !Drawn("Button", "levelblockbg"));

		Run(6, 12);
		Arrive(World.minClicks);
		Click("next");
		Frames(2);
		// After era 6, the last one, next goes to the credits, which show MORE_GAMES instead of
		// the play button.
		Assert.True(Shows(LocaleManager.getLiteral("MORE_GAMES")) && !Drawn("Button", "playbg"));
	}

	[Fact]
	public void CutSceneShowsItsTextsAndATapLoadsTheLevel()
	{
		Grid();
		Click("levelbg");
		Frames(60);
		Assert.Equal("world1_intro", Application.loadedLevelName);
		Wait(3);
		Assert.True(Drawn("DrawTexture", "bocadillo") && Shows(LocaleManager.getLiteral("INTRO_1_A")));
		Tap();
		Assert.Equal("world1_01", Application.loadedLevelName);
	}

	[Fact]
	public void CutSceneSwingsInSlidesInAndEndsOnItsOwn()
	{
		Grid();
		MainMenu.currentWorld = 1;
		MainMenu.currentLevel = 12;
		Start("world2_final");
		Frames(1);
		// The card starts wider than the screen and transparent, and the character starts off the
		// left edge.
		Assert.True(RectOf("DrawTexture", "postal_2").width > Screen.width && Gui.Any(l => l.Contains("tex=postal_2 a=0.00")));
		Assert.True(RectOf("DrawTexture", "personaje1").xMax <= 0);
		Wait(4);
		Assert.True(RectOf("DrawTexture", "postal_2").width < Screen.width && RectOf("DrawTexture", "personaje1").xMax > 0);
		Wait(8);
		Assert.True(Drawn("DrawTexture", "bocadillo2") && Shows(LocaleManager.getLiteral("FINAL_2_B")));
		Wait(6);
		Frames(2);
		// The final ends on its own and moves the menu to the next era, 2, with world3 drawn.
		Assert.Equal(2, MainMenu.currentWorld);
		Assert.True(Drawn("Button", "world3") && !Drawn("Button", "levelblockbg"));
	}
}

/*
 * Drives the title menu, the game services buttons, the era carousel, the level grid and the
 * credits through clicks and drags, with progress set beforehand in PlayerPrefs. Buttons are found
 * in the draw list by texture. Swipe drags from the screen centre and waits for the carousel to
 * settle. EraInTheMiddle reads which era card spans x 400, and OpenEra swipes left once per era
 * before opening one. Grid, Level and StarsOn pick the grid's level buttons by their 120 width,
 * and Pick clicks a level's centre and waits out the fade.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The title and main menu, the game services buttons, the era carousel, the level grid and the
// credits (MainMenu states 2 to 10).
public class MenuTests : GameTest
{
	const string LeaveGame = "Do you want to leave the game?";
	const string JoinGames = "Sign in to game services to keep your progress and compare it with your friends?";

	[Fact]
	public void MuteIsKeptAcrossAReloadAndTheSocialButtonsOpenTheirLinks()
	{
		ToMainMenu();
		Click("unmute");
		// Clicking unmute stores 0 in GameAudio and sets the volume to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("GameAudio", 1));
		Assert.Equal(0, AudioListener.volume);

		Start("intro_level");
		Frames(2);
		// The reloaded menu keeps the stored mute, here as a paused listener.
		Assert.True(AudioListener.pause);
		Click("mute");
		Frames(1);
		Assert.Equal(1, PlayerPrefs.GetInt("GameAudio", 0));
		Assert.True(Drawn("Button", "unmute"));

		Click("facebook");
		Click("twitter");
		Click("plus");
		Assert.True(Logged("url: http://www.facebook.com/"));
		Assert.True(Logged("url: http://twitter.com/"));
		Assert.True(Logged("url: https://plus.google.com/"));
	}

	[Fact]
	public void BackKeyAsksBeforeLeavingAndNoStays()
	{
		ToMainMenu();
		Wait(1);
		// The key stays down for a few frames: the dialog is asked, not passed.
		Key(KeyCode.Escape);
		Key(KeyCode.Escape);
		Key(KeyCode.Escape);
		Frames(1);
		Assert.True(Shows(LeaveGame));
		Assert.False(EngineHost.QuitRequested);
		Click("no");
		Frames(1);
		Assert.False(Shows(LeaveGame));
		Assert.False(EngineHost.QuitRequested);

		Key(KeyCode.Escape);
		Frames(1);
		// play is the dialog's yes button here, and it asks the host to quit.
		Click("play");
		Frames(1);
		Assert.True(EngineHost.QuitRequested);
		Assert.True(Logged("quit"));
	}

	[Fact]
	public void GameServicesButtonsSignInShowAndLogOut()
	{
		ToMainMenu();
		Assert.False(Drawn("Button", "logout"));
		Click("games_controller_green");
		Frames(1);
		Assert.True(Logged("java: GameActivity.signInGames()"));
		// Once signed in, the green controller gives way to the logout button.
		Assert.False(Drawn("Button", "games_controller_green"));

		Click("games_achievements_green");
		Click("games_leaderboards_green");
		Assert.True(Logged("java: GameActivity.showAchievementsGames()"));
		Assert.True(Logged("java: GameActivity.showLeaderboardsGames(YOUR_LEADERBOARD_ID)"));

		Click("logout");
		Frames(1);
		Assert.True(Logged("java: GameActivity.signOutGames()"));
		Assert.True(Drawn("Button", "games_controller_green"));
	}

	[Fact]
	public void AchievementsAndLeaderboardsSignInFirstWhileSignedOut()
	{
		ToMainMenu();
		Click("games_achievements_green");
		Click("logout");
		Click("games_leaderboards_green");
		// While signed out, each of the two buttons signs in rather than showing its list.
		Assert.Equal(2, Log.Count(line => line == "java: GameActivity.signInGames()"));
		Assert.False(Logged("showAchievementsGames"));
		Assert.False(Logged("showLeaderboardsGames"));
	}

	[Fact]
	public void CarouselSwipesToALockedEraAndOpensAnOpenOne()
	{
		ToMainMenu();
		Click("playbg");
		Wait(1);
		Assert.Equal(0, EraInTheMiddle());
		// A drag of -300 moves the carousel one era forward.
		Swipe(-300);
		Assert.Equal(1, EraInTheMiddle());
		Click("world2");
		Frames(1);
		Assert.True(Shows("You must complete the previous era first."));

		Click("next");
		Swipe(300);
		Click("world1");
		Wait(1);
		// You have N on the grid counts the era's stars, 0 on a fresh start.
		Assert.True(Shows("You have 0"));
		Click("back");
		Wait(1);
		Assert.Equal(0, EraInTheMiddle());
		Click("back");
		Wait(1);
		Assert.True(Drawn("Button", "playbg"));
		Assert.False(Drawn("Button", "world1"));

		// Back from a grid, one tap on the centred era opens it again.
		for (int era = 0; era < 5; era++)
			PlayerPrefs.SetInt("LevelComplete_" + era + "_12", 4);
		// Reloading the menu picks up eras 0 to 4 finished at three stars, which opens era 5.
		Start("intro_level");
		Wait(1);
		OpenEra(5);
		Click("back");
		Wait(1);
		Assert.Equal(5, EraInTheMiddle());
		Click("world6");
		Wait(1);
		Assert.Equal(5, MainMenu.currentWorld);
		Assert.True(Shows("You have 0"));
	}

	[Fact]
	public void ASwipeMovesOneEraAtMostAndStaysWithinTheEras()
	{
		ToMainMenu();
		Click("playbg");
		Wait(1);
		Swipe(300);
		Assert.Equal(0, EraInTheMiddle());
		// However far the drag, a swipe moves one era, and 20 pixels move none. Six swipes from
		// era 1 stop at 6, the last of seven.
		Swipe(-700);
		Assert.Equal(1, EraInTheMiddle());
		Swipe(-20);
		Assert.Equal(1, EraInTheMiddle());
		for (int i = 0; i < 6; i++)
			Swipe(-300);
		Assert.Equal(6, EraInTheMiddle());

		// The carousel reopens where it was when the menu scene loads again, and swipes go on from there.
		Start("intro_level");
		Wait(1);
		Swipe(300);
		Assert.Equal(5, EraInTheMiddle());
	}

	[Fact]
	public void AnEraOpensOnlyOnceThePreviousEraIsFinished()
	{
		PlayerPrefs.SetInt("LevelComplete_0_12", 1);
		ToMainMenu();
		Click("playbg");
		Wait(1);
		// With era 0 finished, era 1 opens, so five of the seven eras, 2 to 6, draw candau.
		Assert.Equal(5, Gui.Count(line => line.Contains(" tex=candau ")));
		Swipe(-300);
		Click("world2");
		Wait(1);
		Assert.True(Shows("You have 0"));

		Click("back");
		Wait(1);
		Swipe(-300);
		Click("world3");
		Frames(1);
		Assert.True(Shows("You must complete the previous era first."));
	}

	[Fact]
	public void LevelGridShowsStarsAndPickingFadesOutToTheLevel()
	{
		PlayerPrefs.SetInt("LevelComplete_0_1", 4);
		PlayerPrefs.SetInt("LevelComplete_0_2", 2);
		ToMainMenu();
		OpenEra(0);
		// Stored 4 shows three stars and stored 2 shows one, so the era has 4 stars in all.
		Assert.Equal(3, StarsOn(1));
		Assert.Equal(1, StarsOn(2));
		Assert.True(Shows("You have 4"));

		EngineHost.Click(Level(3).x + 60, Level(3).y + 60);
		Wait(0.5f);
		// Half a second in, the fade still shows the menu; the level loads within the next second.
		Assert.Equal("intro_level", Application.loadedLevelName);
		Wait(1);
		Assert.Equal("world1_03", Application.loadedLevelName);
	}

	[Fact]
	public void OnlyTheFirstUnfinishedLevelPlaysAndOnlyWithEnoughStars()
	{
		PlayerPrefs.SetInt("LevelComplete_0_1", 2);
		ToMainMenu();
		OpenEra(0);
		// With level 1 beaten at one star, levels 1 and 2 are open, 3 to 6 are blocked and 7 to 12
		// are grey. Field 3 is tex=name, and Substring(4) drops tex=.
		Assert.Equal(new[] { "levelbg", "levelbg", "levelblockbg", "levelblockbg", "levelblockbg", "levelblockbg",
			"levelblockbg_grey", "levelblockbg_grey", "levelblockbg_grey", "levelblockbg_grey", "levelblockbg_grey", "levelblockbg_grey" },
			Grid().Select(line => line.Split(' ')[3].Substring(4)));
		Pick(3);
		Assert.Equal("intro_level", Application.loadedLevelName);

		for (int n = 2; n <= 6; n++)
			PlayerPrefs.SetInt("LevelComplete_0_" + n, 1);
		Start("intro_level");
		Frames(30);
		Assert.Equal("levelblockbg_grey", Grid()[6].Split(' ')[3].Substring(4));
		Pick(7);
		// Level 1 holds the era's only star, since stored 1 means skipped, so one star falls short
		// of the 3 that level 7 needs.
		Assert.True(Shows("You need 3 stars from this era to play this level."));
		Assert.Equal("intro_level", Application.loadedLevelName);

		// Past the unlocked levels a player short of coins goes to the coin screen, whose unlock
		// button returns to this era's grid.
		LevelSelection.LevelsUnlocked = new[] { 8, 12, 12, 12, 12, 12, 12 };
		Click("next");
		Pick(9);
		Click("unlock_era");
		Wait(1);
		Assert.Equal(0, MainMenu.currentWorld);
		// unlock_era comes back to era 0's grid with all 12 levels drawn.
		Assert.Equal(12, Grid().Count);
	}

	[Fact]
	public void LevelOneOfALaterEraLoadsAtOnceAndEveryFourthLoadAsksToSignIn()
	{
		PlayerPrefs.SetInt("LevelComplete_3_12", 1);
		ToMainMenu();
		OpenEra(4);
		Pick(1);
		// With era 3 finished, era 4 opens, and its level 1 loads with no cut scene.
		Assert.Equal("world5_01", Application.loadedLevelName);

		Start("intro_level");
		Pick(1);
		Assert.True(Shows(JoinGames));
		Click("no");
		Frames(2);
		Assert.Equal("world5_01", Application.loadedLevelName);
		// no loads the level anyway and leaves numAskGoogle at 2.
		Assert.Equal(2, PlayerPrefs.GetInt("numAskGoogle", 0));

		PlayerPrefs.SetInt("numAskGoogle", 5);
		Start("intro_level");
		Pick(1);
		// With numAskGoogle at 5 the next pick asks again, and play signs in and stays on the
		// menu.
		Click("play");
		Frames(2);
		Assert.True(Logged("games: signed in"));
		Assert.Equal("intro_level", Application.loadedLevelName);
	}

	[Fact]
	public void SignedInTheFriendsPicturesStandOnTheGrid()
	{
		ToMainMenu();
		Click("games_controller_green");
		GameServicesBase.sendScore(2, GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS_LEVELS);
		OpenEra(0);
		Rect frame = RectOf("DrawTexture", "photo_frame");
		// The friend's score of 2 puts a photo frame on level 3's button.
		Assert.True(Level(3).Contains(new Vector2(frame.x + frame.width / 2, frame.y + frame.height / 2)));
	}

	[Fact]
	public void CreditsShowTheirPairsInTurnAndBackReturns()
	{
		ToMainMenu();
		Click("info");
		Wait(1);
		Assert.True(Shows("A studio production"));
		Wait(5);
		Assert.True(Shows("Game design"));
		Assert.True(Shows("Tom Ashdown & Leo Brandt"));
		Click("back");
		Frames(1);
		Assert.True(Drawn("Button", "playbg"));
		Assert.False(Shows("Game design"));
	}

	void Swipe(float dx)
	{
		// The drag starts at the centre of the default 800x480 screen, and a negative dx pulls the
		// carousel toward later eras.
		EngineHost.Drag(400, 240, 400 + dx, 240);
		// Two seconds let the carousel settle before the cards are measured.
		Wait(2);
	}

	// The era whose card covers the middle of the screen.
	int EraInTheMiddle()
	{
		for (int i = 0; i < LevelSelection.LevelCount.Length; i++)
		{
			Rect r = RectOf("Button", "world" + (i + 1));
			// RectOf fails the test on any card that isn't drawn before the middle one is found.
			if (r.x < 400 && r.x + r.width > 400)
				return i;
		}
		return -1;
	}

	void OpenEra(int era)
	{
		Click("playbg");
		Wait(1);
		for (int i = 0; i < era; i++)
			Swipe(-300);
		Click("world" + (era + 1));
		Wait(1);
	}

	// The draw-list lines of the grid's level buttons (120 wide on an 800 wide screen), level 1 first.
	System.Collections.Generic.List<string> Grid() =>
		Gui.Where(line => line.StartsWith("Button ") && line.Contains(" tex=level") && line.Split(' ')[1].Split(',')[2] == "120").ToList();

	Rect Level(int n)
	{
		float[] v = Grid()[n - 1].Split(' ')[1].Split(',').Select(float.Parse).ToArray();
		return new Rect(v[0], v[1], v[2], v[3]);
	}

	// The stars drawn down the right edge of level n's button.
	int StarsOn(int n)
	{
		Rect level = Level(n);
		// A star belongs to level n when it is printed at x level.x + 72 with its y inside the
		// button.
		return Gui.Count(line => line.Contains(" tex=star ") && line.StartsWith("Button " + (level.x + 72) + ",")
			&& level.Contains(new Vector2(level.x + 72, float.Parse(line.Split(' ')[1].Split(',')[1]))));
	}

	// Picks level n and waits out the fade.
	void Pick(int n)
	{
		// Thirty frames let the grid appear first, and the 1.5 second wait covers the fade.
		Frames(30);
		Rect r = Level(n);
		EngineHost.Click(r.x + r.width / 2, r.y + r.height / 2);
		Wait(1.5f);
	}
}

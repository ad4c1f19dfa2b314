using UnityEngine;

/// <summary>
/// The eras and their levels, what the helpers cost, what a level awards, the store links and
/// the player's coins.
/// </summary>
public static class LevelSelection
{
	// Seven eras of twelve levels each.
	public static int[] LevelCount = new int[] { 12, 12, 12, 12, 12, 12, 12 };
	// Every level of an era is open (see MainMenu.isWorldUnlocked).
	public static int[] LevelsUnlocked = LevelCount;
	// Scene number of each level, two digits after LevelPath: level 7 of the first era is world1_07.
	public static int[][] LevelNumbers = new int[][]
	{
		new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
		new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
		new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
		new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
		new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
		new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
		new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }
	};
	// Stars needed from the earlier levels of the same era before a level can be played.
	public static int[][] LevelStarsNeeded = new int[][]
	{
		new int[] { 0, 0, 0, 0, 0, 0, 3, 6, 9, 12, 15, 18 },
		new int[] { 0, 0, 0, 0, 0, 0, 3, 6, 9, 12, 15, 18 },
		new int[] { 0, 0, 0, 0, 0, 0, 3, 6, 9, 12, 15, 18 },
		new int[] { 0, 0, 0, 0, 0, 0, 3, 6, 9, 12, 15, 18 },
		new int[] { 0, 0, 0, 0, 0, 0, 3, 6, 9, 12, 15, 18 },
		new int[] { 0, 0, 0, 0, 0, 0, 3, 6, 9, 12, 15, 18 },
		new int[] { 0, 0, 0, 0, 0, 0, 3, 6, 9, 12, 15, 18 }
	};
	// Scene name prefix of each era: world1_01 … world1_12, world1_intro, world1_final.
	public static string[] LevelPath = new string[] { "world1_", "world2_", "world3_", "world4_", "world5_", "world6_", "world7_" };
	// Era card textures under Resources/Worlds/.
	public static string[] LevelButton = new string[] { "world1", "world2", "world3", "world4", "world5", "world6", "world7" };
	// Above 0 marks an era with new levels.
	public static int[] LevelsNew = new int[] { 0, 0, 0, 0, 0, 0, 0 };

	// Prices in coins.
	public static int REFILL_COST = 100;
	public static int SKIP_LEVEL_COST = 150;
	public static int SPEED_CONTROL_COST = 30;
	public static int REMOVE_GHOSTS_COST = 40;
	public static int REMOVE_CARS_COST = 40;
	public static int AUTO_CONTROL_COST = 80;
	public static int REMOVE_ADS_COST = 500;
	public static int era_unlock_price = 1000;

	// Coins for a better result: per star, and per unit of gold collected.
	public static int STAR_LEVEL_AWARD = 10;
	public static float GOLD_LEVEL_AWARD = 0.1f;

	public static string money_symbol = "$";
	public static bool usesCoins = true;

	public static string market_url_lite = "market://details?id=com.example.trains";
	public static string market_url_full = "market://details?id=com.example.trains.full";
	public static string amazon_url = "amzn://apps/android?p=com.example.trains";
	public static string amazon_url_full = "amzn://apps/android?p=com.example.trains.full";

	// Version of the era bundles; a bundle saved by another build is fetched again.
	public static int buildNumber = 1;

	// Created by MainMenu.Start.
	public static PointsManager coins_manager;

	public static string getEraFilename(int era)
	{
		return "world" + (era + 1) + ".unity3d";
	}

	/// <summary>
	/// Opens the full edition's page in the store this edition comes from.
	/// </summary>
	public static void goToAppStore()
	{
		if (GlobalData.isAmazon)
			Application.OpenURL(amazon_url_full);
		else
			Application.OpenURL(market_url_full);
	}
}

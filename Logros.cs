// Achievement codes, sent through the game services.
public static class Logros
{
	public const string play_10 = "ACH_PLAY_10";
	public const string play_100 = "ACH_PLAY_100";
	public const string play_500 = "ACH_PLAY_500";
	public const string three_stars_6 = "ACH_THREE_STARS_6";
	public const string three_stars_24 = "ACH_THREE_STARS_24";
	public const string three_stars_100 = "ACH_THREE_STARS_100";
	public const string unlock_farwest1 = "ACH_UNLOCK_FARWEST_1";
	public const string unlock_modern1 = "ACH_UNLOCK_MODERN_1";
	public const string unlock_industrial2 = "ACH_UNLOCK_INDUSTRIAL_2";
	public const string unlock_farwest2 = "ACH_UNLOCK_FARWEST_2";
	public const string unlock_modern2 = "ACH_UNLOCK_MODERN_2";
	public const string win_all = "ACH_WIN_ALL";
	public const string no_passengers = "ACH_NO_PASSENGERS";
	public const string no_tries = "ACH_NO_TRIES";
	public const string too_much_gold = "ACH_TOO_MUCH_GOLD";

	public static void setLogro(string code)
	{
		GameServicesBase.setAchievement(code);
	}

	/// <summary>
	/// Advances an incremental achievement by step. The service keeps the count, so current and
	/// total (the caller's own count and the goal) are not sent.
	/// </summary>
	public static void addLogro(string code, int step, int current, int total)
	{
		GameServicesBase.addAchievement(code, step);
	}
}

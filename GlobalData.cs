// The edition this build is: the free (lite) edition for Google Play.
public static class GlobalData
{
	public static bool isLite = true;
	public static bool isAmazon = false;
	public static bool isChinos = false;
	// Set by MainMenu.Start from its genuine-version check.
	public static bool notGeniune;
}

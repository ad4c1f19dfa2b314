// Stands in for the banner ad plug-in: a banner's visibility and fixed size; nothing is drawn.
using UnityEngine;

public class Banners
{
	private const int WIDTH = 320;
	private const int HEIGHT = 50;

	internal static bool visible;

	public static void showAd(Vector2 position)
	{
		visible = true;
		EngineHost.Log("ads: banner shown at " + position.x + "," + position.y);
	}

	public static void hideAd()
	{
		if (visible)
			EngineHost.Log("ads: banner hidden");
		visible = false;
	}

	// The room the banner takes on screen: none while it is hidden.
	public static int getAdHeight()
	{
		return visible ? HEIGHT : 0;
	}

	public static int getAdWidth()
	{
		return WIDTH;
	}
}

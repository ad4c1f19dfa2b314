// Stands in for the AdMob plug-in: whether its banner (shown through Banners) is on screen.
public class AdMob
{
	public static bool isBannerVisible()
	{
		return Banners.visible;
	}
}

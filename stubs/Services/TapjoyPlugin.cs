// Stands in for the Tapjoy offer-wall plug-in: logs the calls.
using UnityEngine;

public class TapjoyPlugin
{
	public static void GetTapPoints()
	{
		EngineHost.Log("tapjoy: points asked");
	}

	public static void ShowOffers()
	{
		EngineHost.Log("tapjoy: offer wall shown");
	}
}

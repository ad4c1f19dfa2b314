// Stands in for the interstitial ad manager: no interstitial is ever loaded here.
using UnityEngine;

public class InterstialManager
{
	public enum KeyPoint
	{
		worldSelection,
		level,
		PAUSE,
		BACK_FROM_PAUSE,
		BACK_TO_MENU,
		RESTART,
		NEXT_LEVEL
	}

	// Returns whether an interstitial was shown.
	public static bool showInterstitial(KeyPoint point)
	{
		EngineHost.Log("ads: interstitial at " + point + ": none loaded");
		return false;
	}
}

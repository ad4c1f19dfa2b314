/*
 * Static analytics calls with empty bodies: every call does nothing, and GetVersion returns an
 * empty string.
 */
using UnityEngine;

public class GAConnect {
	public static void init (string prefs_name, string analitics_key) {
	}
	
	public static void trackPage (string page) {
	}
	
	public static void trackEvent (string category, string action, string label, int value) {
	}
	
	public static void trackE_Commerce (string product, string category, float price, string platform, string currency) {
	}

	public static string GetVersion() {
		return string.Empty ;
	}
}

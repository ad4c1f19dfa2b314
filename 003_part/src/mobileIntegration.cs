using UnityEngine;

[System.Serializable]
public class mobileIntegration : MonoBehaviour 
{
	public static AndroidJavaObject androidTracker;
	public static AndroidJavaObject currentActivity;
	public static bool initialized;
	public static bool banners_initialized;
	public const string PREFS_NAME = "TrainCrisisPrefs";
	public const string ANALYTICS_KEY = "YOUR_ANALYTICS_KEY";
	public const string BANNERS_KEY = "YOUR_BANNERS_KEY";
	public static string MARKET_URL = "market://details?id=com.melrotia.traincrisis";
	
	void Start ()
	{
		// Lite is checked before Amazon, so a build flagged as both gets the lite link.
		if( LevelSelection.isLite )
			MARKET_URL = LevelSelection.market_url_lite;
		else if( LevelSelection.isAmazon )
			MARKET_URL = LevelSelection.amazon_url;
		else
			MARKET_URL = LevelSelection.market_url_full;
	}

	public static void inicializar()
	{
		// Runs once; later calls keep the first tracker and activity.
		if( !initialized )
		{
			// Attaches the calling thread to the JVM so the Java calls below work when this runs
			// off Unity's main thread.
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			
			androidTracker = new AndroidJavaObject( 
                "com.melrotia.androidtracker.Alerts",
                new object[3]{ currentActivity, PREFS_NAME, ANALYTICS_KEY }
            );
			
			if( LevelSelection.isLite )
				currentActivity.Call("setupAds", new object[2]{ BANNERS_KEY, "BR" } );
			
			// initGame passes MARKET_URL to the tracker, so Start must have picked the edition's
			// store link before this runs; otherwise the rating prompt gets the default link.
			initGame();
			
			initialized = true;
		}
	}
	
	public static void initGame()
	{
		androidTracker.Call(
			"initialize",
			new object[7] 
			{ 
				"Do you like this game?", 
                "If you like this game, please help to support it by rating it in the Android Market. 5 stars will do it :)", 
                "Rate it now",
                "Maybe later",
				MARKET_URL,
                "Changelog v.",
				""
            }
        );
	}
	
	public static void trackPageView( string page )
	{
		// Null until inicializar has run, so calls made earlier are dropped rather than throwing.
		if( androidTracker != null )
			androidTracker.Call( 
                "trackPageView",
                new object[1]{ page }
            );
	}
	
	public static void	trackStop()
	{
		if( androidTracker != null )
			androidTracker.Call("trackStop"); 
	}
	
	void Update () 
	{
	}
	
	public static void showAd()
	{
		// Ads exist only in the lite edition, and only after inicializar has fetched the activity.
		if( currentActivity != null )
		if( LevelSelection.isLite )
		{
			if( !banners_initialized )
			{
				banners_initialized = true;
			}
			currentActivity.Call("showAd"); 
		}
	}
	
	public static void hideAd()
	{
		if( currentActivity != null )
		if( LevelSelection.isLite )
			currentActivity.Call("hideAd"); 
	}
	
	public static void disableAds()
	{
		if( currentActivity != null )
		if( LevelSelection.isLite )
			currentActivity.Call("disableAds"); 
	}
	

}

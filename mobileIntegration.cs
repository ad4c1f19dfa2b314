/*
 * Bridges the Unity game to Android Java code. It builds a tracker object on the current activity
 * and forwards page-view and stop calls to it. It shows and hides banner ads through the activity,
 * and keeps downloaded asset bundles in local storage, one file per build number. inicializar must
 * run first: the tracking and ad methods do nothing while the tracker or activity is still null.
 */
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
	public const string PRODUCT_ID = "0";
	const string ADS_REMOVED_KEY = "ads_removed";
	const string ASSETS_URL = "http://www.melrotia.example/bundles/";
	
	// The promotion banner: an empty id_banner means there is none to show.
	public static string id_banner = string.Empty;
	public static string titulo = string.Empty;
	public static string descripcion = string.Empty;
	
	void Start ()
	{
		if( GlobalData.isLite )
			MARKET_URL = LevelSelection.market_url_lite;
		else if( GlobalData.isAmazon )
			MARKET_URL = LevelSelection.amazon_url;
		else
			MARKET_URL = LevelSelection.market_url_full;
	}

	public static void inicializar()
	{
		// initialized is set only after all the Java calls return, so an exception here leaves it
		// false and a later call tries again.
		if( !initialized )
		{
			// Attaches the calling thread to the Java VM so that JNI calls made from it are
			// allowed.
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			
			androidTracker = new AndroidJavaObject( 
                "com.melrotia.androidtracker.Alerts",
                new object[3]{ currentActivity, PREFS_NAME, ANALYTICS_KEY }
            );
			
			// Only the lite build sets up ads, and the showAd, hideAd and disableAds methods also
			// check isLite.
			if( GlobalData.isLite )
				currentActivity.Call("setupAds", new object[2]{ BANNERS_KEY, "BR" } );
			
			initGame();
			
			initialized = true;
		}
	}
	
	public static void initGame()
	{
		// MARKET_URL is read at call time, so the rating prompt gets the store link Start chose
		// only if Start has already run.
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
		// Calls made before inicializar are dropped without any error.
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
		// Both checks must pass: the activity must be set and the build must be lite.
		if( currentActivity != null )
		if( GlobalData.isLite )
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
		if( GlobalData.isLite )
			currentActivity.Call("hideAd"); 
	}
	
	public static void disableAds()
	{
		if( currentActivity != null )
		if( GlobalData.isLite )
			currentActivity.Call("disableAds"); 
	}
	
	public static string GetCrossPromotionPlatform()
	{
		return "android";
	}
	
	public static bool adsRemoved
	{
		// A missing key reads as 0, so ads count as not removed until removeAds writes 1.
		get { return PlayerPrefs.GetInt( ADS_REMOVED_KEY, 0 ) == 1; }
	}
	
	public static void removeAds()
	{
		PlayerPrefs.SetInt( ADS_REMOVED_KEY, 1 );
		// Writes the flag to disk at once instead of waiting for Unity's own save.
		PlayerPrefs.Save();
		
		Banners.hideAd();
		disableAds();
	}
	
	// An era bundle is cached per build number, so a new build downloads its bundles again.
	static string persistentAssetPath( string file, int version )
	{
		// For example, file "era1.unity3d" with version 12 gives
		// persistentDataPath/12_era1.unity3d.
		return System.IO.Path.Combine( Application.persistentDataPath, version + "_" + file );
	}
	
	public static bool persistentDownloadExists( string file, int version )
	{
		return System.IO.File.Exists( persistentAssetPath( file, version ) );
	}
	
	public static string getAssetDownloadURL( string file, bool cached, int version )
	{
		// A cached file is loaded by a file URL to its local path. Otherwise the remote path is
		// the version folder and then the file, such as 12/era1.unity3d under ASSETS_URL.
		if( cached )
			return "file://" + persistentAssetPath( file, version );
		
		return ASSETS_URL + version + "/" + file;
	}
	
	public static void savePersistentAsset( string file, byte[] bytes, int version )
	{
		// Overwrites any existing file at this path, so a later persistentDownloadExists check for
		// the same build finds it.
		System.IO.File.WriteAllBytes( persistentAssetPath( file, version ), bytes );
	}
	

}

/*
 * Implements the GameServicesBase native hooks for Android by calling Java methods on the Unity
 * player activity. initializeNative looks the activity up once and stores it in the static
 * currentActivity, which GameServicesTrain also uses. While it is null, every other hook does
 * nothing or returns false or an empty string.
 */
using UnityEngine;

public class GoogleGameServices : GameServicesBase 
{
	public static AndroidJavaObject currentActivity = null;
	
	protected override void initializeNative() 
	{
		if(currentActivity == null)
		{
			// Attaches the calling thread to the Java VM before the JNI lookups.
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	protected override void setAchievementNative(string code) 
	{
		if(currentActivity != null)
			currentActivity.Call("sendAchievementGame",code);
	}
	
	protected override void addAchievementNative(string code, int val) 
	{
		if(currentActivity != null)
			currentActivity.Call("sendIncrementalAchievementGame",code,val);
	}
	
	protected override void showAchievementsNative() 
	{
		if(currentActivity != null)
			currentActivity.Call("showAchievementsGames");
	}
	
	protected override void sendScoreNative(int val,string board) 
	{
		// The arguments go as board, then value, the reverse of this method's parameters.
		if(currentActivity != null)
			currentActivity.Call("sendScoreGame",board,val);
	}



	protected override void showLeaderBoardNative(string board) 
	{
		if(currentActivity != null)
			currentActivity.Call("showLeaderboardsGames",board);
	}
	
	protected override bool isLoggedNative() 
	{
		bool ret = false;
		if(currentActivity != null)
			ret = currentActivity.Call<bool>("isSignedIn");
		return ret;
	}
	
	protected override void signInNative() 
	{
		if(currentActivity != null)
			currentActivity.Call("signInGames");
	}
	
	protected override void signOutNative() 
	{
		if(currentActivity != null)
			currentActivity.Call("signOutGames");
	}
	
	protected override string getShowNameNative() 
	{
		string ret = string.Empty;
		if(currentActivity != null)
			ret = currentActivity.Call<string>("getShowNameGame");
		return ret;
	}
	
	protected override string getPlayerIDNative() 
	{
		string ret = string.Empty;
		if(currentActivity != null)
			ret = currentActivity.Call<string>("getPlayerId");
		return ret;
	}
}

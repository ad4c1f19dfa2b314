// Stands in for the rewarded video ad manager: a video is always ready and counts as watched once shown.
using UnityEngine;

public class AdVideoManager
{
	public delegate void OnVideoViewed(string name, int num);

	public static bool isAwardedVideoAvailable(string name)
	{
		return true;
	}

	public static void ShowAwardedVideo(string name, OnVideoViewed callback)
	{
		EngineHost.Log("ads: video " + name + " shown");
		callback(name, 1);
	}
}

using UnityEngine;

/// <summary>
/// Android purchases through the game's activity. The activity answers by message to this
/// object's GameObject, whose name initBilling passes to it.
/// </summary>
public abstract class InAppAndroid : InAppBase
{
	protected static AndroidJavaObject currentActivity = null;

	protected override void InitNative()
	{
		if(currentActivity == null)
		{
			// The thread must be attached to the JVM before any JNI call from it.
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		}

		if(currentActivity != null)
			currentActivity.Call("initBilling", gameObject.name);
	}

	protected override void RequestPurchaseNative(string name)
	{
		if(currentActivity != null)
			currentActivity.Call("requestPurchase", name);
	}

	protected override void RequestRestoreNative(bool auto = false)
	{
		if(currentActivity != null)
			currentActivity.Call("requestRestore");
	}

	protected override void retrieveInAppPricesNative()
	{
		if(currentActivity != null)
			currentActivity.Call("retrieveInAppPrices");
	}
}

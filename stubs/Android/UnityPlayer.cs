// Stands in for the Unity Android player class: the current activity and messages from Java to a named GameObject.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		private static GameActivity activity;

		public static GameActivity currentActivity
		{
			get
			{
				if (activity == null)
					activity = new GameActivity();
				return activity;
			}
		}

		// Like Java's call, the message reaches the object in the next frame, on the main thread.
		public static void UnitySendMessage(string obj, string method, string arg)
		{
			EngineHost.RunOnMainThread(delegate
			{
				GameObject target = GameObject.Find(obj);
				if (target == null)
					EngineHost.Log("UnitySendMessage: object " + obj + " not found");
				else
					target.SendMessage(method, arg);
			});
		}
	}
}

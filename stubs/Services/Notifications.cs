// Stands in for the local notifications plug-in: logs the notification it would schedule.
using UnityEngine;

public class Notifications
{
	public static void createNotification(string title, string text, long delayMilliseconds, string id)
	{
		EngineHost.Log("notification: " + id + " in " + delayMilliseconds + " ms: " + title + ": " + text);
	}
}

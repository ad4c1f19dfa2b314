// Stands in for the Google Play expansion-file (OBB) downloader plug-in: the storage folder stands for external storage.
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return true;
	}

	// Null when there is no external storage.
	public static string GetExpansionFilePath()
	{
		if (!Directory.Exists(EngineHost.StoragePath))
			return null;
		return Path.Combine(EngineHost.StoragePath, "obb");
	}

	// The main expansion file (main.<version>.<package>.obb), or null when it is not there.
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null || !Directory.Exists(expansionFilePath))
			return null;
		string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
		if (files.Length == 0)
			return null;
		System.Array.Sort(files);
		return files[0];
	}

	public static void FetchOBB()
	{
		EngineHost.Log("obb: download of the expansion file requested (no download here)");
	}
}

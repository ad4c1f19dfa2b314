// Stands in for the game's Android activity: game services (sign-in, achievements, scores, leaderboards, avatars, cloud save), banner calls, billing.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace com.unity3d.player
{
	public class GameActivity
	{
		// The stand-in account that signing in connects.
		private const string PLAYER_NAME = "Player";
		private const string PLAYER_ID = "player1";

		private const string SERVICES_OBJECT = "GameServicesTrain";

		private HashSet<string> loadedImages = new HashSet<string>();
		private string billingCallbackObject;

		// This device's state (signed in, default key) lives in the data folder; the account's
		// scores, achievements and saved slots live in the cloud folder, which devices may share.
		private static string DevicePath { get { return Path.Combine(EngineHost.DataPath, "games.txt"); } }
		private static string AccountPath { get { return Path.Combine(EngineHost.CloudPath, "account.txt"); } }
		private static string SlotPath(int key) { return Path.Combine(EngineHost.CloudPath, "slot" + key + ".txt"); }
		private static string SeenPath(int key) { return Path.Combine(EngineHost.DataPath, "cloud_seen" + key + ".txt"); }

		// ---- sign-in and player ----

		public void signInGames()
		{
			// Signing in here always succeeds at once, with no account chooser and no failure
			// path, so the game never sees a refused or cancelled sign-in.
			SetValue(DevicePath, "signed_in", "1");
			EngineHost.Log("games: signed in as " + PLAYER_NAME);
			// As on the device, the signed-in player's save is loaded and handed to the game.
			loadCloudDataGames(getDefaultKeyGames());
		}

		public void signOutGames()
		{
			SetValue(DevicePath, "signed_in", null);
			EngineHost.Log("games: signed out");
		}

		public bool isSignedIn()
		{
			return GetValue(DevicePath, "signed_in") == "1";
		}

		public string getShowNameGame()
		{
			return isSignedIn() ? PLAYER_NAME : string.Empty;
		}

		public string getPlayerId()
		{
			return isSignedIn() ? PLAYER_ID : string.Empty;
		}

		public string getAvatarUrlGame(bool highres)
		{
			if (!isSignedIn())
				return string.Empty;
			return "avatar:" + PLAYER_ID + (highres ? ":hi" : string.Empty);
		}

		// ---- achievements ----

		public void sendAchievementGame(string code)
		{
			if (!CheckSignedIn())
				return;
			SetValue(AccountPath, "achievement." + code, "unlocked");
			EngineHost.Log("games: achievement " + code + " unlocked");
		}

		public void sendIncrementalAchievementGame(string code, int val)
		{
			if (!CheckSignedIn())
				return;
			string old = GetValue(AccountPath, "achievement." + code);
			if (old == "unlocked")
				return;
			// Steps grow without limit here and never turn into "unlocked", whereas Google Play
			// Games unlocks an incremental achievement once its steps reach the total it is
			// defined with.
			int steps = (old == null ? 0 : int.Parse(old)) + val;
			SetValue(AccountPath, "achievement." + code, steps.ToString());
			EngineHost.Log("games: achievement " + code + " at " + steps + " steps");
		}

		public void showAchievementsGames()
		{
			if (!CheckSignedIn())
				return;
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, string> kv in ReadValues(AccountPath))
				if (kv.Key.StartsWith("achievement."))
					list.Add(kv.Key.Substring("achievement.".Length) + " " + kv.Value);
			EngineHost.Log("games: achievements: " + string.Join(", ", list));
		}

		// ---- scores and leaderboards ----

		public void sendScoreGame(string board, int val)
		{
			if (!CheckSignedIn())
				return;
			// A leaderboard keeps the player's best score.
			string old = GetValue(AccountPath, "score." + board);
			if (old != null && int.Parse(old) >= val)
				return;
			SetValue(AccountPath, "score." + board, val.ToString());
			EngineHost.Log("games: best score on " + board + " is " + val);
		}

		public void showLeaderboardsGames(string board)
		{
			if (!CheckSignedIn())
				return;
			EngineHost.Log("games: leaderboard " + board + ": " + getLeaderboardsDataTopGame());
		}

		// Nothing to fetch: the data below is always read from the kept scores.
		public void loadLeaderboardDataGame(bool forceReload, bool friends)
		{
		}

		// The signed-in player is the only one on the boards, so the top, centred and friends'
		// tables are the same list: [{"id": board, "scores": [{"score", "rank", "name", "icon"}]}].
		public string getLeaderboardsDataTopGame()
		{
			return LeaderboardJson();
		}

		public string getLeaderboardsDataCenteredGame()
		{
			return LeaderboardJson();
		}

		public string getLeaderboardMetaDataFriendsGame()
		{
			return LeaderboardJson();
		}

		private string LeaderboardJson()
		{
			List<object> boards = new List<object>();
			if (isSignedIn())
			{
				foreach (KeyValuePair<string, string> kv in ReadValues(AccountPath))
				{
					if (!kv.Key.StartsWith("score."))
						continue;
					object entry = new { score = int.Parse(kv.Value), rank = 1, name = PLAYER_NAME, icon = getAvatarUrlGame(false) };
					boards.Add(new { id = kv.Key.Substring("score.".Length), scores = new object[] { entry } });
				}
			}
			return JsonSerializer.Serialize(boards);
		}

		// ---- avatar images ----

		public void fetchNewImageGame(string location)
		{
			// The image counts as loaded at once and nothing is downloaded, so isLoadedImageGame
			// is true right after this call.
			loadedImages.Add(location);
		}

		public bool isLoadedImageGame(string location)
		{
			return loadedImages.Contains(location);
		}

		public byte[] getLoadedImageGame(string location)
		{
			// The location is ignored, so every location gets the same one-colour 16 x 16 image,
			// even one never passed to fetchNewImageGame.
			return AvatarPng(16);
		}

		// A size x size PNG, RGB, filled with one colour.
		private static byte[] AvatarPng(int size)
		{
			byte[] raw = new byte[size * (1 + size * 3)];
			for (int y = 0; y < size; y++)
			{
				int row = y * (1 + size * 3);
				for (int x = 0; x < size; x++)
				{
					raw[row + 1 + x * 3] = 70;
					raw[row + 2 + x * 3] = 130;
					raw[row + 3 + x * 3] = 180;
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				z.Write(raw, 0, raw.Length);

			byte[] header = new byte[13];
			WriteInt(header, 0, size);
			WriteInt(header, 4, size);
			header[8] = 8;
			header[9] = 2;

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteChunk(MemoryStream png, string type, byte[] data)
		{
			byte[] typeAndData = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(typeAndData, 0);
			data.CopyTo(typeAndData, 4);
			byte[] number = new byte[4];
			WriteInt(number, 0, data.Length);
			png.Write(number, 0, 4);
			png.Write(typeAndData, 0, typeAndData.Length);
			WriteInt(number, 0, (int)Crc32(typeAndData));
			png.Write(number, 0, 4);
		}

		private static void WriteInt(byte[] bytes, int at, int value)
		{
			bytes[at] = (byte)(value >> 24);
			bytes[at + 1] = (byte)(value >> 16);
			bytes[at + 2] = (byte)(value >> 8);
			bytes[at + 3] = (byte)value;
		}

		private static uint Crc32(byte[] bytes)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}

		// ---- cloud save ----

		public int getDefaultKeyGames()
		{
			string key = GetValue(DevicePath, "default_key");
			return key == null ? 0 : int.Parse(key);
		}

		public void setDefaultKeyGames(int key)
		{
			SetValue(DevicePath, "default_key", key.ToString());
		}

		public void loadCloudDataGames(int key)
		{
			if (!CheckSignedIn())
				return;
			string data = File.Exists(SlotPath(key)) ? File.ReadAllText(SlotPath(key)) : string.Empty;
			WriteFile(SeenPath(key), data);
			UnityPlayer.UnitySendMessage(SERVICES_OBJECT, "loadCallbackCloudSaveGames", data);
		}

		// Data in the cloud that this device has not seen (another device saved it) is a
		// conflict: the game gets "mine#theirs" and answers with resolveConflictCloudDataGames.
		public void saveCloudDataGames(int key, string data)
		{
			if (!CheckSignedIn())
				return;
			string theirs = File.Exists(SlotPath(key)) ? File.ReadAllText(SlotPath(key)) : null;
			string seen = File.Exists(SeenPath(key)) ? File.ReadAllText(SeenPath(key)) : null;
			if (theirs != null && theirs != seen && theirs != data)
			{
				EngineHost.Log("cloud: conflict on slot " + key);
				UnityPlayer.UnitySendMessage(SERVICES_OBJECT, "resolveConflictCloudSaveGames", data + "#" + theirs);
				return;
			}
			StoreSlot(key, data);
		}

		public void resolveConflictCloudDataGames(int key, string merged)
		{
			if (!CheckSignedIn())
				return;
			StoreSlot(key, merged);
		}

		private void StoreSlot(int key, string data)
		{
			WriteFile(SlotPath(key), data);
			WriteFile(SeenPath(key), data);
			EngineHost.Log("cloud: slot " + key + " saved");
		}

		// ---- banner: the Java bridge logs these calls; no banner is drawn here ----

		public void setupAds(string key, string position)
		{
		}

		public void showAd()
		{
		}

		public void hideAd()
		{
		}

		public void disableAds()
		{
		}

		// ---- billing: the store never takes a payment here ----

		public void initBilling(string callbackObject)
		{
			billingCallbackObject = callbackObject;
		}

		public void requestPurchase(string productId)
		{
			EngineHost.Log("billing: purchase of " + productId + " cancelled");
			if (billingCallbackObject != null)
				UnityPlayer.UnitySendMessage(billingCallbackObject, "purchaseCancelledCallback", productId);
		}

		public void requestRestore()
		{
			// No purchaseRestoreCallback is ever sent from here, so a restore request never hands
			// any product back to the game.
			EngineHost.Log("billing: nothing to restore");
		}

		// No prices come from the store.
		public void retrieveInAppPrices()
		{
		}

		// ---- files ----

		private bool CheckSignedIn()
		{
			if (isSignedIn())
				return true;
			EngineHost.Log("games: not signed in");
			return false;
		}

		// A file of name=value lines.
		private static Dictionary<string, string> ReadValues(string path)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int i = line.IndexOf('=');
					if (i > 0)
						values[line.Substring(0, i)] = line.Substring(i + 1);
				}
			}
			return values;
		}

		private static string GetValue(string path, string name)
		{
			string value;
			return ReadValues(path).TryGetValue(name, out value) ? value : null;
		}

		private static void SetValue(string path, string name, string value)
		{
			Dictionary<string, string> values = ReadValues(path);
			if (value == null)
				values.Remove(name);
			else
				values[name] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values)
				lines.Add(kv.Key + "=" + kv.Value);
			WriteFile(path, string.Join("\n", lines));
		}

		private static void WriteFile(string path, string text)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}
	}
}

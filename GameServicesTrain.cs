/*
 * Bridges the train game's Android game-services calls and merges cloud-saved progress with local
 * PlayerPrefs. Simple wrappers forward to Java methods on GoogleGameServices.currentActivity,
 * which must be set before any call, and the leaderboard getters keep the last useful answer in
 * PlayerPrefs. Progress travels as a string built by encodeAppState: a coins entry holding a
 * per-device balance register, then one entry per completed level. States arriving through the
 * load and conflict handlers are merged so that level values only rise and each device ID keeps
 * its own balance. A conflict is answered by sending back the merged encoding.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameServicesTrain : GameServices 
{
	public static string LEADERBOARD_ID_TRAIN_CRISIS = "YOUR_LEADERBOARD_ID";
	public static string LEADERBOARD_ID_TRAIN_CRISIS_LEVELS = "YOUR_LEVELS_LEADERBOARD_ID";

	/// <summary>
	/// Separates the entries of the app state string, while appStateVarSeparator splits each entry
	/// into name and value, as in "0_1:3|".
	/// </summary>
	public static string appStateSeparator = "|";
	public static string appStateVarSeparator = ":";

	public static string getShowNameGame()
	{
		return GoogleGameServices.currentActivity.Call<string>("getShowNameGame");
	}

	public static string getAvatarUrlGame(bool highres)
	{
		return GoogleGameServices.currentActivity.Call<string>("getAvatarUrlGame", highres);
	}
	
	/// <summary>
	/// A reply replaces the cached copy only when it is neither empty nor "[]". A failed or empty
	/// fetch therefore returns the last good list, or "[]" if none was ever stored.
	/// </summary>
	public static string getLeaderboardsDataTopGame()
	{
		string value = PlayerPrefs.GetString("getLeaderboardsDataTopGame", "[]");
		string val = GoogleGameServices.currentActivity.Call<string>("getLeaderboardsDataTopGame");
		if (val != "[]" && val != string.Empty)
		{
			value = val;
			PlayerPrefs.SetString("getLeaderboardsDataTopGame",value);
			PlayerPrefs.Save();
		}
		return value;
	}

	public static string getLeaderboardsDataCenteredGame()
	{
		string value = PlayerPrefs.GetString("getLeaderboardsDataCenteredGame", "[]");
		string val = GoogleGameServices.currentActivity.Call<string>("getLeaderboardsDataCenteredGame");
		if (val != "[]" && val != string.Empty)
		{
			value = val;
			PlayerPrefs.SetString("getLeaderboardsDataCenteredGame",value);
			PlayerPrefs.Save();
		}
		return value;
	}

	public static string getLeaderboardMetaDataFriendsGame()
	{
		string value = PlayerPrefs.GetString("getLeaderboardMetaDataFriendsGame", "[]");
		string val = GoogleGameServices.currentActivity.Call<string>("getLeaderboardMetaDataFriendsGame");
		if (val != "[]" && val != string.Empty)
		{
			value = val;
			PlayerPrefs.SetString("getLeaderboardMetaDataFriendsGame",value);
			PlayerPrefs.Save();
		}
		return value;
	}

	public static void reloadLeaderBoardFriendsGame()
	{
		GoogleGameServices.currentActivity.Call("loadLeaderboardDataGame", false, true);
	}

	public static void fetchNewImageGame(string location)
	{
		GoogleGameServices.currentActivity.Call("fetchNewImageGame",location);
	}
	
	public static bool isLoadedImageGame(string location)
	{
		return GoogleGameServices.currentActivity.Call<bool>("isLoadedImageGame",location);
	}

	public static Texture2D getLoadedImageGame(string location)
	{
		// LoadImage resizes the texture to the decoded image, so 128x128 is only a starting size.
		Texture2D texture = new Texture2D(128,128);
		byte[] bytes = GoogleGameServices.currentActivity.Call<byte[]>("getLoadedImageGame",location);
		texture.LoadImage(bytes);
		return texture;
	}

	/// <summary>
	/// Supplies the cloud slot key for the overloads below that take no key. currentActivity must
	/// already be set, or the call throws.
	/// </summary>
	public static int getDefaultKeyGames()
	{
		int ret = 0;
		Debug.Log("currentActivity null ? " + (GoogleGameServices.currentActivity == null));
		ret = GoogleGameServices.currentActivity.Call<int>("getDefaultKeyGames");
		Debug.Log("getDefaultKeyGames " + ret);
		return ret;
	}

	public static void setDefaultKeyGames(int key)
	{
		GoogleGameServices.currentActivity.Call("setDefaultKeyGames",key);
	}

	public static void saveCloudDataGames() 
	{
		saveCloudDataGames(getDefaultKeyGames());
	}

	public static void saveCloudDataGames(int key)
	{
		GoogleGameServices.currentActivity.Call("saveCloudDataGames",key,encodeAppState(key));
	}

	public static void loadCloudDataGames() 
	{
		loadCloudDataGames(getDefaultKeyGames());
	}
	
	public static void loadCloudDataGames(int key)
	{
		GoogleGameServices.currentActivity.Call("loadCloudDataGames",key);
	}

	public static void resolveConflictCloudDataGames(string my_app_state) 
	{
		resolveConflictCloudDataGames(getDefaultKeyGames(),my_app_state);
	}
	
	public static void resolveConflictCloudDataGames(int key,string my_app_state)
	{
		GoogleGameServices.currentActivity.Call("resolveConflictCloudDataGames",key,my_app_state);
	}
	
	public void loadCallbackCloudSaveGames(string dataString)
	{
		decodeAppState(dataString);
	}

	public void loadCallbackCloudSaveGamesSelector(string dataString)
	{
		// Expects "key)payload"; the key is parsed and the payload split off and loaded, and
		// int.Parse throws if the prefix is not a number.
		string[] parts = dataString.Split(")"[0]);
		int key = int.Parse(parts[0]);
		dataString = parts[1];
		decodeAppState(dataString);
	}

	/// <summary>
	/// Handles a conflict given as "stateA#stateB". Both coin registers are folded into the local
	/// one and the coin manager gets their total. Each level keeps the largest of its local and two
	/// cloud values; for example, local 1, A 3 and B 2 store 3. The merged state is then sent back
	/// under the default key.
	/// </summary>
	public void resolveConflictCloudSaveGames(string dataString)
	{
		string[] parts = dataString.Split("#"[0]);

		string[] fraction1 = new string[0];
		string[] fraction2 = new string[0];

		if(parts[0] != null)
			fraction1 = parts[0].Split(appStateSeparator[0]);
		if(parts[1] != null)
			fraction2 = parts[1].Split(appStateSeparator[0]);

		Dictionary<string,string> dic1 = new Dictionary<string, string>();
		Dictionary<string,string> dic2 = new Dictionary<string, string>();

		for(int k=0; k<fraction2.Length; k++)
		{
			string[] parts2 = fraction2[k].Split(appStateVarSeparator[0]);
			if(parts2.Length == 2 && parts2[0] != null && parts2[1] != null)
				dic2[parts2[0]] = parts2[1];
		}
		
		for(int k=0; k<fraction1.Length; k++)
		{
			string[] parts1 = fraction1[k].Split(appStateVarSeparator[0]);
			if(parts1.Length == 2 && parts1[0] != null && parts1[1] != null)
				dic1[parts1[0]] = parts1[1];
		}

		// Each call folds that side's device balances into the stored register, and the device's
		// own entry is reset to its current device points each time.
		if(dic1.ContainsKey("coins"))
			solveCurrencyString(dic1["coins"]);
		if(dic2.ContainsKey("coins"))
			solveCurrencyString(dic2["coins"]);
		LevelSelection.coins_manager.SetPoints(getCurrencyTotal());
		for(int i=0; i<LevelSelection.LevelCount.Length; i++)
		{
			for(int j=0; j<LevelSelection.LevelCount[i]; j++)
			{
				int local = PlayerPrefs.GetInt("LevelComplete_" + i + "_" + (j + 1),0);
				int cloud1 = 0;
				int cloud2 = 0;
				if(dic1.ContainsKey(i + "_" + (j+1)))
					cloud1 = int.Parse(dic1[i + "_" + (j+1)]);
				if(dic2.ContainsKey(i + "_" + (j+1)))
					cloud2 = int.Parse(dic2[i + "_" + (j+1)]);
				PlayerPrefs.SetInt("LevelComplete_" + i + "_" + (j + 1), Mathf.Max(new int[] {local,cloud1,cloud2}));
			}
		}
		PlayerPrefs.Save();
		// The encoding re-reads the prefs just written, so the answer carries the merged values.
		resolveConflictCloudDataGames(encodeAppState(getDefaultKeyGames()));

	}


	public void resolveConflictCloudSaveGamesSelector(string dataString)
	{
		string[] parts = dataString.Split(")"[0]);
		int key = int.Parse(parts[0]);
		dataString = parts[1];
		parts = dataString.Split("#"[0]);
		// Both states merge in as loads do, and the merged state answers this key's conflict.
		decodeAppState(parts[0]);
		decodeAppState(parts[1]);
		resolveConflictCloudDataGames(key, encodeAppState(key));
	}

	// METHODS FOR CLOUD SAVE
	private static string encodeAppState(int key) 
	{
		// Coge valores del SharedPrefs y prepara el string.
		// El string que contendra la informacion del AppState 
		// se realizara de la siguiente manera
		// 0000:000|0000:000|0000:000|0000:000 
		string ret = string.Empty;

		// Calling it with an empty string also rewrites the stored register with the current
		// device balance before the register is embedded.
		ret += "coins" + appStateVarSeparator + solveCurrencyString(string.Empty) + appStateSeparator;

		for(int i=0; i<LevelSelection.LevelCount.Length; i++)
		{
			for(int j=0; j<LevelSelection.LevelCount[i]; j++)
			{
				int value = PlayerPrefs.GetInt("LevelComplete_" + i + "_" + (j + 1),0);
				if(value > 0)
					ret += i + "_" + (j+1) + appStateVarSeparator + value + appStateSeparator;
			}
		}
		return ret;
	} 

	/// <summary>
	/// Splits the state into name/value pairs and skips pieces without exactly one ':', such as the
	/// empty piece after the trailing '|'. The coins register is merged and its total pushed to the
	/// coin manager. A level value is stored only when it exceeds the local one, and int.Parse
	/// throws on a non-numeric value.
	/// </summary>
	private static void decodeAppState(string appstate) 
	{
		// Recoge los datos del cliente de la nube y los escribe 
		// a SharedPrefs.
		// Este metodo toma el string que ha generado el metodo 
		// encodeAppState() y separa las variables 
		// y las escribe a SharedPrefs
		
		Dictionary<string,string> dic = new Dictionary<string, string>();

		string[] parts = appstate.Split(appStateSeparator[0]);

		for(int i=0; i<parts.Length; i++)
		{
			string[] parts2 = parts[i].Split(appStateVarSeparator[0]);
			if(parts2.Length == 2 && parts2[0] != null && parts2[1] != null)
				dic[parts2[0]] = parts2[1];
		}

		if(dic.ContainsKey("coins"))
		{
			solveCurrencyString(dic["coins"]);
			LevelSelection.coins_manager.SetPoints(getCurrencyTotal());
		}


		for(int i=0; i<LevelSelection.LevelCount.Length; i++)
		{
			for(int j=0; j<LevelSelection.LevelCount[i]; j++)
			{
				int value = PlayerPrefs.GetInt("LevelComplete_" + i + "_" + (j + 1),0);
				if(dic.ContainsKey(i + "_" + (j+1)))
				{
					int value2 = int.Parse(dic[i + "_" + (j+1)]);
					if(value < value2)
						PlayerPrefs.SetInt("LevelComplete_" + i + "_" + (j + 1), value2);
				}
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Merges balance registers of the form "ID&gt;balance," and stores the result. The device's
	/// own ID always maps to its current device points. Other IDs come from the stored register,
	/// then from the conflict string, which wins on repeats. For example, stored
	/// "U1&gt;5,U2&gt;30," and conflict "U2&gt;40,U3&gt;10," on device U1 with 50 points give
	/// U1&gt;50, U2&gt;40 and U3&gt;10.
	/// </summary>
	private static string solveCurrencyString(string conflict)
	{
		string my_UID = getRandomUID();
		// UID>balance
		string local = PlayerPrefs.GetString("coins_app_save_register",my_UID + ">" + LevelSelection.coins_manager.GetDevicePoints());
		string[] localParts = local.Split(","[0]);
		string[] conflictParts = conflict.Split(","[0]);
		string[] parts;
		Dictionary<string,int> dic = new Dictionary<string, int>();
		dic[my_UID] = LevelSelection.coins_manager.GetDevicePoints();
		
		for(int i=0; i<localParts.Length; i++)
		{
			parts = localParts[i].Split(">"[0]);
			if(parts.Length == 2 && parts[0] != null && parts[1] != null)
			{
				int stored = int.Parse(parts[1]);
				if(parts[0] != my_UID)
					dic[parts[0]] = stored;
			}
		}
		
		for(int i=0; i<conflictParts.Length; i++)
		{
			parts = conflictParts[i].Split(">"[0]);
			if(parts.Length == 2 && parts[0] != null && parts[1] != null)
			{
				int stored = int.Parse(parts[1]);
				if(parts[0] != my_UID)
					dic[parts[0]] = stored;
			}
		}
		
		local = string.Empty;
		
		foreach(KeyValuePair<string, int> t in dic)
		{
			local+= t.Key + ">" + t.Value + ",";
		}
		
		PlayerPrefs.SetString("coins_app_save_register",local);
		
		return local;
	}
	
	/// <summary>
	/// Sums every balance in the stored register and skips pieces without exactly one '&gt;'. For
	/// example, "U1&gt;50,U2&gt;30," gives 80, and its empty last piece is ignored.
	/// </summary>
	public static int getCurrencyTotal()
	{
		string my_UID = getRandomUID();
		string local = PlayerPrefs.GetString("coins_app_save_register",my_UID + ">" + LevelSelection.coins_manager.GetDevicePoints());
		int suma = 0;
		
		string[] localParts = local.Split(","[0]);
		for(int i=0; i<localParts.Length; i++)
		{
			string[] parts = localParts[i].Split(">"[0]);
			if(parts.Length == 2 && parts[0] != null && parts[1] != null)
			{
				suma += int.Parse(parts[1]);
			}
		}
		
		return suma;
	}

	/// <summary>
	/// The ID is created on first use from the first ten characters of
	/// iPhoneSettings.uniqueIdentifier plus a random number from 100 to 999998. It is saved, so
	/// later calls reuse it.
	/// </summary>
	public static string getRandomUID()
	{
		string value = PlayerPrefs.GetString("coins_app_save_UID",string.Empty);
		if(value == string.Empty)
		{
			value = iPhoneSettings.uniqueIdentifier.Substring(0,10) + Random.Range(100,999999);
			PlayerPrefs.SetString("coins_app_save_UID",value);
			PlayerPrefs.Save();
		}
		return value;
	}



	
}

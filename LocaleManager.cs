using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the game in the device's language, read from Resources/Locale/&lt;Language&gt;.txt
/// (one KEY=text a line; English when the language has no file).
/// </summary>
public static class LocaleManager
{
	public static float sizeFactor = 1f;
	// True for the languages written in symbols, not letters.
	public static bool isSimbolic = false;

	private static Dictionary<string, string> literals;

	public static void loadCurrentLocale()
	{
		string language = string.Empty + Application.systemLanguage;
		TextAsset asset = (TextAsset)Resources.Load("Locale/" + language, typeof(TextAsset));
		if (asset == null)
		{
			language = "English";
			asset = (TextAsset)Resources.Load("Locale/" + language, typeof(TextAsset));
		}

		literals = new Dictionary<string, string>();
		if (asset != null)
		{
			// Only the first "=" splits, so a text may hold "=" itself. Text is kept as written,
			// trailing spaces included.
			string[] lines = asset.text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r');
				int eq = line.IndexOf('=');
				if (eq > 0)
					literals[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		isSimbolic = language.StartsWith("Chinese") || (language == "Japanese") || (language == "Korean");
	}

	/// <summary>
	/// The text of key; an unknown key comes back as itself. Loads the locale on first use.
	/// </summary>
	public static string getLiteral(string key)
	{
		if (literals == null)
			loadCurrentLocale();

		string text;
		if ((key != null) && literals.TryGetValue(key, out text))
			return text;
		return key;
	}

	// "{name}" in the text is replaced by value.
	public static string getLiteral(string key, string name, string value)
	{
		return getLiteral(key).Replace("{" + name + "}", value);
	}

	public static string getLiteral(string key, string name, string value, string name2, string value2)
	{
		return getLiteral(key, name, value).Replace("{" + name2 + "}", value2);
	}
}

using UnityEngine;

/// <summary>
/// Once a day, entering the main menu awards DAILY_COINS coins and shows a panel saying so until
/// its button closes it. The date of the last reward is kept in PlayerPrefs. While visible is
/// true the main menu keeps its own controls disabled.
/// </summary>
public class DailyRewards : MonoBehaviour
{
	static public bool visible;
	const int DAILY_COINS = 25;
	const string LAST_REWARD_KEY = "daily_reward_last_date";

	private Texture tex_background;
	private Texture tex_coins;
	private Texture tex_close;
	private AudioClip click_clip;
	private GUIStyle butstyle;

	void Start ()
	{
		butstyle = new GUIStyle ();
		tex_background = (Texture)Resources.Load ("Textures/pause_bg");
		tex_coins = (Texture)Resources.Load ("Buttons/gold");
		tex_close = (Texture)Resources.Load ("Buttons/next");
		click_clip = (AudioClip)Resources.Load ("Audio/click", typeof(AudioClip));
	}

	public void init ()
	{
		string today = System.DateTime.Now.ToString ("yyyy-MM-dd");

		if (PlayerPrefs.GetString (LAST_REWARD_KEY, string.Empty) == today)
			return;

		PlayerPrefs.SetString (LAST_REWARD_KEY, today);
		PlayerPrefs.Save ();

		LevelSelection.coins_manager.AwardPoints (DAILY_COINS);

		visible = true;
	}

	void OnGUI ()
	{
		// A lower depth draws over the main menu, which has the default depth 0.
		GUI.depth = -1;

		if (visible) {
			GUI.color = new Color (0, 0, 0, 0.75F);
			GUI.DrawTexture (new Rect (Screen.width * 0.1F, Screen.height * 0.1F, Screen.width * 0.8F, Screen.height * 0.8F), tex_background, ScaleMode.StretchToFill);
			GUI.color = Color.white;

			MainMenu.showLabel (Screen.width * 0.2F, Screen.height * 0.15F, Screen.width * 0.6F, Screen.height * 0.2F, 40 * LocaleManager.sizeFactor,
			                    LocaleManager.getLiteral ("DAILY_REWARD", "coins", string.Empty + DAILY_COINS));

			float size = Screen.width * 0.09F;

			GUI.DrawTexture (new Rect (Screen.width * 0.5F - size, Screen.height * 0.38F, size, size), tex_coins, ScaleMode.StretchToFill);

			MainMenu.default_anchor = TextAnchor.MiddleLeft;
			MainMenu.showLabel (Screen.width * 0.5F + size * 0.1F, Screen.height * 0.38F, Screen.width * 0.2F, size, 40 * LocaleManager.sizeFactor,
			                    "+" + DAILY_COINS);

			butstyle.normal.background = (Texture2D)tex_close;

			if (GUI.Button (new Rect ((Screen.width - size) / 2, Screen.height * 0.6F, size, size), string.Empty, butstyle)) {
				AudioSource.PlayClipAtPoint (click_clip, transform.position);
				visible = false;
			}
		}
	}
}

/*
 * Checks at launch for the Google Play expansion data file on Android builds that are not flagged
 * as Amazon. Awake asks for a download when the file is missing. Start then checks again and
 * either loads "intro_level" or stays on a splash image with an error label drawn by OnGUI.
 */
using UnityEngine;

[System.Serializable]
public class GPlayDownloader : MonoBehaviour
{
	public bool error_storage_exists;
	public string error_storage_message = string.Empty;
	
	public Texture pantalla_texture;
	public Font text_font;

	private Rect screen_rect;

	private bool downloader = true;
	public bool correct = true;

	public TextAnchor default_anchor = TextAnchor.MiddleCenter;
	public Color default_color = Color.white;
	static public GUIStyle textstyle;

	void Awake ()
	{
		// Only the lite build keeps coins enabled in level selection.
		if (!GlobalData.isLite)
			LevelSelection.usesCoins = false;

		if (GooglePlayDownloader.RunningOnAndroid () && !GlobalData.isAmazon && downloader) {
			
			string expPath = GooglePlayDownloader.GetExpansionFilePath ();
			if (expPath == null) {
				error_storage_exists = true;
				error_storage_message = "External storage not available";
			} else {
				string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
				if (mainPath == null) {
					// Runs in Awake, so the fetch is started before Start makes its own check.
					GooglePlayDownloader.FetchOBB ();
				}
			}
		}
	}
	
	void Start ()
	{
		correct = true;
		float rawWidth = Screen.width;
		float rawHeight = (rawWidth * pantalla_texture.height) / pantalla_texture.width;
		float rawY = (Screen.height - rawHeight) / 2;
		screen_rect = new Rect (0, rawY, rawWidth, rawHeight);

		if (GooglePlayDownloader.RunningOnAndroid () && !GlobalData.isAmazon && downloader) {
			
			string expPath = GooglePlayDownloader.GetExpansionFilePath ();
			if (expPath == null) {
				correct = false;
				error_storage_message = "External storage not available";
			} else {
				string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
				if (mainPath == null) {
					correct = false;
					error_storage_message = "Missing data file. Try again later.";
				}
			}
		}
		// Any failed check leaves the scene open showing error_storage_message instead of going
		// on.
		if (correct)
			Application.LoadLevel ("intro_level");
	}
	
	void OnGUI ()
	{
		GUI.DrawTexture (screen_rect, pantalla_texture);
		
		if (!correct)
			showLabel (screen_rect.x, screen_rect.y, screen_rect.width, screen_rect.height, 42, error_storage_message);

		// Android back key quits while the splash is shown.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKey (KeyCode.Escape)) {
				Application.Quit ();
			}
		}
	}
	
	public void showLabel (float x, float y, float w, float h, float fs, string text)
	{
		// The style is static and built once, so the font comes from the first instance that draws
		// a label.
		if (textstyle == null) {
			textstyle = new GUIStyle ();
			textstyle.font = text_font;
			
			textstyle.normal.textColor = Color.white;
			textstyle.wordWrap = true;
		}
		
		textstyle.alignment = default_anchor;

		float scale = fs / 80F;
	
		scale = scale * ((Screen.width + 0F) / 800);


		Rect rect = new Rect (x / scale, y / scale, w / scale, h / scale);
		Matrix4x4 matrixBackup = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, Vector3.one * scale);
		
		// Outline thickness is 0.001 of screen width in scaled space, about 0.8 px at 800 wide.
		float t = 0.001F / scale * Screen.width;

		textstyle.normal.textColor = new Color (0, 0, 0, 1F);
		// Net black offsets traced from the rect origin: (2t,2t) as a drop shadow, then (-t,0),
		// (t,0), (0,-t) and (0,t) as a four-way outline.
		rect.x = rect.x + 2 * t;
		rect.y = rect.y + 2 * t;
		GUI.Label (rect, text, textstyle);

		rect.x = rect.x - 3 * t;
		rect.y = rect.y - 2 * t;
		GUI.Label (rect, text, textstyle);

		rect.x = rect.x + t*2;
		GUI.Label (rect, text, textstyle);

		rect.x = rect.x - t;
		rect.y = rect.y - t;
		GUI.Label (rect, text, textstyle);

		rect.y = rect.y + t*2;
		GUI.Label (rect, text, textstyle);

		textstyle.normal.textColor = default_color;
		rect.y = rect.y - t;
		// The coloured pass ends at (-0.2t,-0.2t), just up-left of centre, over the black copies.
		rect.y = rect.y - t * 0.2F;
		rect.x = rect.x - t * 0.2F;
		
		GUI.Label (rect, text, textstyle);
		
		GUI.matrix = matrixBackup;
		// Resets anchor and colour so overrides last for a single call.
		default_anchor = TextAnchor.MiddleCenter;
		default_color = Color.white;
	}
	
}

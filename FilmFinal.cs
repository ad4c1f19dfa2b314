/*
 * Plays a timed closing scene: a background image spins, shrinks and fades in, characters slide in
 * from both sides, one or two captions fade in and out, and then the scene fades away and a level
 * is loaded. Start builds every rectangle and starts an iTween chain: updatePostal drives the
 * background, and its completion starts a second tween that drives updatePersonatjes. OnGUI reads
 * the real time elapsed since Start and overrides the tweened values as the timeline goes on. Both
 * the timeline end and a mouse release call finalizar, which loads a level only once.
 */
using UnityEngine;

[System.Serializable]
public class FilmFinal : MonoBehaviour
{
	public Texture background;
	public Texture personaje1;
	public Texture personaje2;
	public Texture personaje3;
	public Texture personaje4;
	public Texture personaje5;
	public Texture personaje6;

	public string texto1 = string.Empty;
	public string texto2 = string.Empty;
	/// <summary>
	/// Left edge of each caption texture as a fraction of screen width, e.g. 0.20 on an 800-pixel
	/// screen puts it at x 160.
	/// </summary>
	public float bocadillo_pos = 0.20F;
	public float bocadillo2_pos = 0.20F;

	public bool alternar_personajes;
	public bool es_final;

	/// <summary>
	/// Seconds a caption stays fully opaque; every later phase in OnGUI shifts by this amount.
	/// </summary>
	public int text_time = 4;

	/// <summary>
	/// Set by the first finalizar call so later clicks or frames past the end do not load a level
	/// again.
	/// </summary>
	private bool enviado;
	
	Texture bocadillo_tex;
	Rect bocadillo_rect;
	
	Texture bocadillo2_tex;
	Rect bocadillo2_rect;
	
	Rect rect_full;
	Rect rect_image;
	Rect rect_shadow;
	
	Rect pers1_rect;
	Rect pers2_rect;
	Rect pers3_rect;
	Rect pers4_rect;
	Rect pers5_rect;
	Rect pers6_rect;

	private float min_angle;
	private float max_angle;
	private float angle;

	private float time_start;
	
	private float alpha;
	private float scale;
	/// <summary>
	/// Runs from 0 (characters off-screen and transparent) to 1 (in place and opaque); it is both a
	/// slide factor and an alpha.
	/// </summary>
	private float personatjes_pos;
	
	static public TextAnchor default_anchor = TextAnchor.MiddleCenter;

	private int current_pers = 1;

	void Start ()
	{
		LocaleManager.loadCurrentLocale ();
		current_pers = 1;
		
		// A stored value of 0 mutes and pauses all audio; a missing key counts as 1, so sound is
		// on.
		int audio_value = PlayerPrefs.GetInt ("GameAudio", 1);
		if (audio_value == 0) {
			AudioListener.volume = 0;
			AudioListener.pause = true;
		} else {
			AudioListener.volume = 1;
			AudioListener.pause = false;
		}
		
		// Random start tilt between -45 degrees and 0, and end tilt between 0 and 3.75 degrees, so
		// each run settles at a slightly different angle.
		min_angle = -(Mathf.PI / 4) * UnityEngine.Random.value;
		max_angle = (Mathf.PI / 48) * UnityEngine.Random.value;

		enviado = false;
		
		// The background is centred on the origin because OnGUI translates the origin to the
		// screen centre before rotating and scaling.
		float rawWidth = Screen.width*0.8F;
		float rawHeight = (rawWidth * background.height) / background.width;

		float rawX = -rawWidth / 2;
		float rawY = -rawHeight / 2;

		rect_image = new Rect (rawX, rawY, rawWidth, rawHeight);
		rect_full = new Rect (0, 0, Screen.width, Screen.height);

		time_start = Time.realtimeSinceStartup;

		rect_shadow = new Rect (0, Screen.height * 0.65F, Screen.width, Screen.height * 0.3F);
		
		if (personaje1 != null) {

			// Each character is bottom-aligned at 90% of screen height, with its width kept to
			// aspect; its centre sits at the screen centre plus -4, -2.5, -1.1, 0.3, 1.8 or 3.1
			// eighths of the background width.
			rawHeight = Screen.height * 0.9F;
			rawWidth = (personaje1.width * rawHeight) / personaje1.height;
			pers1_rect = new Rect (Screen.width / 2 - 4F * rect_image.width / 8 - rawWidth / 2, Screen.height - rawHeight, rawWidth, rawHeight);
		}

		if (personaje2 != null) {
			
			rawHeight = Screen.height * 0.9F;
			rawWidth = (personaje2.width * rawHeight) / personaje2.height;
			pers2_rect = new Rect (Screen.width / 2 - 2.5F * rect_image.width / 8 - rawWidth / 2, Screen.height - rawHeight, rawWidth, rawHeight);
		}

		if (personaje3 != null) {
			
			rawHeight = Screen.height * 0.9F;
			rawWidth = (personaje3.width * rawHeight) / personaje3.height;
			pers3_rect = new Rect (Screen.width / 2 - 1.1F * rect_image.width / 8 - rawWidth / 2, Screen.height - rawHeight, rawWidth, rawHeight);
		}

		if (personaje4 != null) {
			
			rawHeight = Screen.height * 0.9F;
			rawWidth = (personaje4.width * rawHeight) / personaje4.height;
			pers4_rect = new Rect (Screen.width / 2 + 0.3F * rect_image.width / 8 - rawWidth / 2, Screen.height - rawHeight, rawWidth, rawHeight);
		}

		if (personaje5 != null) {
			
			rawHeight = Screen.height * 0.9F;
			rawWidth = (personaje5.width * rawHeight) / personaje5.height;
			pers5_rect = new Rect (Screen.width / 2 + 1.8F * rect_image.width / 8 - rawWidth / 2, Screen.height - rawHeight, rawWidth, rawHeight);
		}

		if (personaje6 != null) {
			
			rawHeight = Screen.height * 0.9F;
			rawWidth = (personaje6.width * rawHeight) / personaje6.height;
			pers6_rect = new Rect (Screen.width / 2 + 3.1F * rect_image.width / 8 - rawWidth / 2, Screen.height - rawHeight, rawWidth, rawHeight);
		}

		bocadillo_tex = (Texture) Resources.Load ("postals/bocadillo");
		rawWidth = Screen.width * 0.5F;
		rawHeight = (bocadillo_tex.height * rawWidth )/ bocadillo_tex.width;
		bocadillo_rect = new Rect (Screen.width*bocadillo_pos, 0, rawWidth, rawHeight);

		bocadillo2_tex = (Texture) Resources.Load ("postals/bocadillo2");
		rawWidth = Screen.width * 0.5F;
		rawHeight = (bocadillo2_tex.height * rawWidth )/ bocadillo2_tex.width;
		bocadillo2_rect = new Rect (Screen.width*bocadillo2_pos, 0, rawWidth, rawHeight);

		// Applies the start state (tilted, triple size, transparent) before the first OnGUI, since
		// the tween only updates on later frames.
		updatePostal (0);

		iTween.ValueTo (gameObject, iTween.Hash(
			"from", 0F, 
			"to",1F, 
			"onupdate","updatePostal",
			"time", 1,
			"oncomplete", "postalAnimComplete",
			"easetype", iTween.EaseType.easeOutCubic
			));
		
		updatePersonatjes (0);

	}

	public void postalAnimComplete ()
	{
		updatePostal (1);

		iTween.ValueTo (gameObject, iTween.Hash(
			"from", 0F, 
			"to",1F, 
			"onupdate","updatePersonatjes",
			"time", 2F,
			"easetype", iTween.EaseType.easeOutCubic
			));

	}

	public void updatePersonatjes (float val)
	{
		personatjes_pos = val;
	}

	public void updatePostal (float val)
	{
		// val 0 gives angle min_angle, alpha 0 and scale 3; val 1 gives max_angle, alpha 1 and
		// scale 1.
		angle = (max_angle - min_angle) * val + min_angle;

		alpha = val;
		scale = (1 - val) * 2 + 1;
	}

	void Update ()
	{
		if (Input.GetMouseButtonUp (0))
			finalizar ();
	}
	void OnGUI ()
	{
		// With text_time 4 and no alternation: caption 1 fades in over 3–4 s, holds until 8 s,
		// fades by 9 s, everything fades over 9–10 s, and the level loads after 10 s.
		float time_now = Time.realtimeSinceStartup - time_start;
		float text_alpha = 0;
		bool muestra_texto1 = false;
		bool muestra_texto2 = false;

		// With text_time 4: characters slide out over 9–10 s and back over 10–11 s, caption 2
		// fades in over 11–12 s and out over 15–16 s, everything fades over 16–17 s, and the scene
		// ends at 17 s.
		if (alternar_personajes) {
			if (time_now >= 2 * text_time + 9) {
				finalizar ();
				return;
			} else if (time_now > 2 * text_time + 8) {
				alpha = (2 * text_time + 9) - time_now;
				GUI.color = new Color (alpha, alpha, alpha, alpha);
				audio.volume = alpha;
				personatjes_pos = alpha;
			} else if (time_now > 2 * text_time + 7) {
				muestra_texto2 = true;
				text_alpha = (2 * text_time + 8) - time_now;
			} else if (time_now > 7 + text_time) {
				muestra_texto2 = true;
				text_alpha = time_now - 7 - text_time;
				if (text_alpha > 1)
					text_alpha = 1;
			} else if (time_now > 6 + text_time) {
				muestra_texto2 = true;
				personatjes_pos = time_now - 6 - text_time;
				current_pers = 2;
			} else if (time_now > 5 + text_time) {
				muestra_texto2 = false;
				personatjes_pos = (text_time + 6) - time_now;
			} else if (time_now > 4 + text_time) {
				muestra_texto1 = true;
				text_alpha = (5 + text_time) - time_now;
			} else if (time_now > 3) {
				muestra_texto1 = true;
				text_alpha = time_now - 3; 
				if (text_alpha > 1)
					text_alpha = 1;
			} else
				GUI.color = (Color.white);
		} else {
			if (time_now > 6 + text_time) {
				finalizar ();
				return;
			} else if (time_now > 5 + text_time) {
				alpha = (text_time + 6) - time_now;
				GUI.color = new Color (alpha, alpha, alpha, alpha);
				audio.volume = alpha;
				personatjes_pos = alpha;
			} else if (time_now > 4 + text_time) {
				muestra_texto1 = true;
				text_alpha = (5 + text_time) - time_now;
			} else if (time_now > 3) {
				muestra_texto1 = true;
				text_alpha = time_now - 3; 
				if (text_alpha > 1)
					text_alpha = 1;
			} else
				GUI.color = (Color.white);
		}


		Color gui_color = GUI.color;
		// Before 3 s, alpha still comes from the tween, so the background fades in; later it stays
		// at 1 until the final fade.
		gui_color.a = alpha;
		GUI.color = gui_color;
		
		// Moves the origin to the screen centre, then rotates (radians turned to degrees) and
		// scales, so the background turns around its own centre.
		GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2, Screen.height / 2, 0), Quaternion.identity, Vector3.one) * 
			Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (angle * 180 / Mathf.PI, new Vector3 (0, 0, 1)), Vector3.one * scale);
		
		GUI.DrawTexture (rect_image, background);

		// At position 0 this offset puts personaje6's left edge on the right screen border, so
		// that group slides in from the right.
		GUI.matrix = Matrix4x4.TRS (new Vector3 ((1 - personatjes_pos) * (Screen.width - pers6_rect.xMin), 0, 0), Quaternion.identity, Vector3.one);
		
		gui_color = GUI.color;
		gui_color.a = personatjes_pos;
		GUI.color = gui_color;
		GUI.DrawTexture (pers4_rect, personaje4);
		GUI.DrawTexture (pers6_rect, personaje6);
		GUI.DrawTexture (pers5_rect, personaje5);

		// At position 0 this offset puts personaje1's right edge at x 0, so that group slides in
		// from the left.
		GUI.matrix = Matrix4x4.TRS (new Vector3 ((1 - personatjes_pos) * (-pers1_rect.xMin - pers1_rect.width), 0, 0), Quaternion.identity, Vector3.one);

		gui_color = GUI.color;
		gui_color.a = personatjes_pos;
		GUI.color = gui_color;
		GUI.DrawTexture (pers1_rect, personaje1);
		GUI.DrawTexture (pers3_rect, personaje3);
		GUI.DrawTexture (pers2_rect, personaje2);

		GUI.matrix = Matrix4x4.identity;
		
		

		if (muestra_texto1) {
			gui_color = GUI.color;
			gui_color.a = text_alpha;
			GUI.color = gui_color;
			GUI.DrawTexture (bocadillo_rect, bocadillo_tex);	
			
			// Only the top 68% of the caption texture is used as the text area.
			showLabel (bocadillo_rect.x, bocadillo_rect.y, bocadillo_rect.width, bocadillo_rect.height * 0.68F, 28,
				LocaleManager.getLiteral (texto1));
		} else if (muestra_texto2) {
			gui_color = GUI.color;
			gui_color.a = text_alpha;
			GUI.color = gui_color;
			GUI.DrawTexture (bocadillo2_rect, bocadillo2_tex);	
			
			showLabel (bocadillo2_rect.x, bocadillo2_rect.y, bocadillo2_rect.width, bocadillo2_rect.height * 0.68F, 28,
				LocaleManager.getLiteral (texto2));
		}

	}
	
	public void finalizar ()
	{
		if (enviado)
			return;
		
		enviado = true;
		
		if (es_final)
			MainMenu.loadNextLevel ();
		else
			MainMenu.loadLevel ();
	}

	public static void showLabel (float x, float y, float w, float h, float fs, string text)
	{
		GUIStyle style = new GUIStyle ();
		if (GlobalData.isChinos)
			style.font = (Font)Resources.Load ("Fonts/ARIALUNI");
		else
			style.font = (Font)Resources.Load ("Fonts/GLAWB");
		
		style.normal.textColor = Color.white;
		style.alignment = FilmFinal.default_anchor;
		style.wordWrap = true;
	
		// Text is laid out at a reference size of 80 on an 800-wide screen; fs 28 on an 800-wide
		// screen gives scale 0.35, and dividing the rect by it keeps its on-screen position after
		// the matrix scales it back.
		float scale = fs / 80F;

		scale = scale * ((Screen.width + 0F) / 800);

		Rect rect = new Rect (x / scale, y / scale, w / scale, h / scale);
		Matrix4x4 matrixBackup = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, Vector3.one * scale);
		float t = 0.003F / scale;

		// Offset of 0.003 of screen width after scaling (2.4 px at 800 wide): a translucent grey
		// copy is drawn down-right, then black text on top.
		style.normal.textColor = new Color (0.5F, 0.5F, 0.5F, 0.4F);
		rect.x = rect.x + Screen.width * t;
		rect.y = rect.y + Screen.width * t;
		GUI.Label (rect, text, style);

		style.normal.textColor = Color.black;
		rect.x = rect.x - Screen.width * t;
		rect.y = rect.y - Screen.width * t;
		GUI.Label (rect, text, style);

		GUI.matrix = matrixBackup;
		// Resets the shared anchor so a caller's change applies to one label only.
		FilmFinal.default_anchor = TextAnchor.MiddleCenter;
	}
	
}

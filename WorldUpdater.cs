/*
 * Runs a single level's session on the object that holds the level camera. Start lays out GUI
 * rectangles from the screen size, loads textures and clips from Resources, zeroes the static
 * counters that checkFinal and showHUD read, and restores this level's tries count and refill
 * window from PlayerPrefs. OnGUI then switches on the static state: 0 is the ready screen, where
 * paid helpers are offered and a press calls startLevel. 1 is play, where checkFinal is polled
 * until it returns a result, and 2 is the pause menu. Game time stays frozen at Time.timeScale 0
 * until startLevel applies the chosen speed. Results are written to PlayerPrefs once, guarded by
 * finish_done, and the static tutorial members let a timed hint panel be raised without an
 * instance.
 */
using UnityEngine;
using System;

public class WorldUpdater : MonoBehaviour
{
	/// <summary>
	/// Start turns an empty value into null. Otherwise it replaces the value with its localized
	/// text, which the ready screen then shows in the bottom panel.
	/// </summary>
	public string tutorial;
	/// <summary>
	/// Drawn at the left of the bottom tutorial panel by drawRectTutorial, with the text shifted
	/// right to make room.
	/// </summary>
	public Texture tutorial_image;

	/// <summary>
	/// Stars are 3 - (num_clicks - minClicks), clamped to 0..3. For example, with minClicks 4, five
	/// clicks give 2 stars, and three clicks still give 3.
	/// </summary>
	public int minClicks;       // Minimum number of clicks to finish
	/// <summary>
	/// Copied into num_tnt_restantes by Start; any positive value also turns on the TNT counter in
	/// the HUD.
	/// </summary>
	public int numTNT;          // Number ot TNT availables
	/// <summary>
	/// checkFinal fails with NOT_ENOUGH_MONEY below this value and grants too_much_gold above it.
	/// At 0 the HUD gold counter is hidden.
	/// </summary>
	public int targetMoney;     // Minimum goldo to earn in tracks

	/// <summary>
	/// Indexed by wagon color 0..3 and read at indices 0..3 by checkFinal and showHUD, so it needs
	/// at least four entries. A target of 0 means that color is neither checked nor shown.
	/// </summary>
	public int[] targetPassengers = new int[4];      	// Minimum number of passengers in each wagon to finish level
	
	/// <summary>
	/// Static, so the counts outlive a scene reload; Start zeroes all four before each attempt.
	/// </summary>
	[System.NonSerialized][HideInInspector]
	public static int[] passengers_earned = new int[4];

	[System.NonSerialized]
	public static bool is_tutorial = false;

	/// <summary>
	/// Positioned once in Start, then overwritten by drawRectTutorial on every draw.
	/// </summary>
	Rect tutorial_img_rect;
	bool has_tnt;
	/// <summary>
	/// Set when resuming from pause shows an interstitial, so that OnApplicationPause does not
	/// re-pause the level when the app loses focus to it. Cleared when focus returns.
	/// </summary>
	bool is_interstitial_pause;

	/// <summary>
	/// Static click count for this attempt, reset in Start and compared against minClicks for
	/// stars.
	/// </summary>
	[System.NonSerialized][HideInInspector] public static int num_clicks;
	[System.NonSerialized][HideInInspector] public static int num_tnt_restantes;
	[System.NonSerialized] public static float time_last_bomb;
	/// <summary>
	/// Compared with targetMoney in checkFinal and multiplied by GOLD_LEVEL_AWARD when coins are
	/// awarded on a win.
	/// </summary>
	[System.NonSerialized][HideInInspector] public static float gold_earned;

	/// <summary>
	/// Holds the localization key shown under TRY_AGAIN. setErrorCause keeps only the first cause,
	/// but checkFinal assigns directly, and Start empties it because it is static.
	/// </summary>
	[System.NonSerialized] private static string error_cause = string.Empty;
		
	float moveSpeed = 3f;
	
	[HideInInspector] public bool finish = false;		// Is the level finished?
	[HideInInspector] public int finish_result=0;		// 1 is failed, 2 is done
	/// <summary>
	/// Every object tagged Player; each one must carry a TrainMovement, since its fields are read
	/// without a null check.
	/// </summary>
	GameObject[] trains;
	
	/// <summary>
	/// Objects tagged car. The cars helper deactivates them all, and a non-empty array is what
	/// shows that helper.
	/// </summary>
	GameObject[] cars;
	
	GameObject txt;
	
	GUIStyle textstyle;
	GUIStyle butstyle;
	public GUIStyle tutstyle;
	
	/// <summary>
	/// Set once checkFinal reports a result or solution playback is stopped. It ends polling and
	/// switches OnGUI to the results screen.
	/// </summary>
	[System.NonSerialized] public static bool finished = false;

	/// <summary>
	/// Latest checkFinal result: 0 still running, 1 failed, 2 won. The results screen branches on
	/// it.
	/// </summary>
	private int end;

	public void OnDestroy()
	{
	}

	Rect rect_title; // title	
	Rect rect_tut; // tutorial bg
	
	Rect rect_tutplay; // play button tutorial
	Rect rect_button_levels; // level button
	Rect rect_button_restart; // restart button
	Rect rect_button_next; // next_level button
	Rect rect_button_pause; // pause button for paused screen
	Rect rect_button_lupa; // pause button for finished level screen
	Rect rect_tutorial_bottom; // rectangle green for bottom tutorials
	/// <summary>
	/// Copy kept so the panel can snap back when no banner is visible, after being lifted above
	/// one.
	/// </summary>
	Rect rect_tutorial_bottom_original; // rectangle green for bottom tutorials
	Rect rect_remove_ads; // rect Remove Ads Button
	Rect rect_remove_ads_button; // rect Remove Ads Button
	Rect rect_button_back; // Back button
	
	Texture tex_levels;
	Texture tex_restart;
	Texture tex_next;
	Texture tex_skip;
	Texture tex_play;
	Texture tex_pause;
	Texture tex_star;
	Texture tex_bomb;
	Texture tex_gold;
	Texture tex_bg;
	Texture tex_ready;
	Texture tex_ready3;
	Texture tex_level_complete;
	Texture[] tex_passengers;
	Texture tex_close;
	
	Texture tex_close_ads;
	Texture tex_button_close_ads;
	
	Texture tex_back;

	Texture tex_get_free;

	Rect rect_speed_control;
	Rect rect_speed_control2;
	Rect rect_speed_control3;
	Rect rect_auto_control;
	Rect rect_buy_intents;
	Rect rect_video_intents;

	Rect rect_next;

	float time_to_start = 5f;
	
	[System.NonSerialized]
	public static float start_time=0f;
	
	[System.NonSerialized] public static int state=0; // 0 : start 1 : in process 2 : paused

	AudioClip click_clip;
	AudioClip ding_clip;
	AudioClip yahoo_clip;
	AudioClip try_again_clip;
	/// <summary>
	/// Makes the win or lose clip and the win camera fire only once, even though checkFinal keeps
	/// returning the same result for the rest of that pass.
	/// </summary>
	bool is_yahoo = false;

	GUIStyle buttonstyle;
	
	/// <summary>
	/// Real time of the win, used to stagger the star pop-in animation.
	/// </summary>
	float time_finish;

	Rect rect_bg;
	Rect rect_bg2;
	Rect rect_bg3;
	
	Rect rect_play2;
	
	/// <summary>
	/// OnGUI runs several times per frame, so this flag makes progress saving, coin awarding and
	/// score submission happen only once per result.
	/// </summary>
	bool finish_done = false;
	bool bannerHidden;

	/// <summary>
	/// Free skips, shared by all levels under NumberSkipsLeft, default 3.
	/// </summary>
	int skips_left;
	/// <summary>
	/// Speed applied when the level starts or resumes. The speed helper sets it to 0.7 and is
	/// disabled once it is no longer 1.
	/// </summary>
	float timeScale = 1;
	bool hay_fantasmas;
	bool hay_coches;
	bool fantasmas_eliminados;
	bool coches_eliminados;
	/// <summary>
	/// True while a bought solution is being replayed. It stops startLevel from spending a try and
	/// swaps the pause button for a stop button.
	/// </summary>
	bool solucion_activa;
	bool solucion_comprada;
	SolutionRecorder solutionRecorder;
	/// <summary>
	/// Starts at 4 when playback is stopped and grows by Time.deltaTime on each OnGUI pass; the
	/// scene reloads once it reaches 5.
	/// </summary>
	float solution_end_timer;
	/// <summary>
	/// Tries left on this level, at most 8 and saved per scene name. It is raised to 99999 when
	/// unlimited.
	/// </summary>
	int intents_left;
	Rect intents_rect;
	string intents_left_last_time = string.Empty;
	/// <summary>
	/// Start of the 1800-second refill window. When the window runs out, intents_left goes back to
	/// 8.
	/// </summary>
	System.DateTime last_time;
	/// <summary>
	/// Eight life icons across the top, one per try.
	/// </summary>
	Rect[] intents_rects;
	Texture tex_solution;
	Texture tex_fantasmas;
	Texture tex_caracol;
	Texture tex_coches;
	Texture tex_refill;
	Texture tex_videolife;

	[System.NonSerialized] public static int num_trenes_equibocados;
	[System.NonSerialized] public static int num_trenes_descarrilados;

	/// <summary>
	/// Real time the pause began. The pause screen uses it to delay and then repeat its
	/// interstitial.
	/// </summary>
	float time_pause;
	public int bannerheight;
	public int bannerWidth;
	/// <summary>
	/// Action to run once an interstitial closes, either "next" or "restart". Empty means nothing
	/// is pending.
	/// </summary>
	string onCloseInterstitial;
	bool showInterstitial = true;
	/// <summary>
	/// Set in Start when exactly one try is left. The ready screen then shows the ONLY_ONE_TRY_LEFT
	/// panel instead of READY until its next button is pressed.
	/// </summary>
	public bool showing_hint;

	/// <summary>
	/// Coin amount of the rising "+N" label that showCoins animates for 3 seconds after
	/// awardLevelCoins.
	/// </summary>
	int awarded_coins;
	float awarded_coins_time;
	Rect rect_free;
	Rect rect_buy;

	/// <summary>
	/// While true, Update moves the camera from finished_level_start to finished_level_end over 2
	/// seconds, turning toward finished_level_train.
	/// </summary>
	bool finished_level;
	GameObject finished_level_train;
	Vector3 finished_level_start;
	Vector3 finished_level_end;
	float finished_level_fov;
	float finished_level_time;

	public void Start()
	{
		TapjoyPlugin.GetTapPoints();
		onCloseInterstitial = string.Empty;
		// All of these are static and keep their values across scene reloads, so each attempt must
		// reset them here.
		is_tutorial = false;
		tutorial_on = false;
		finished = false;
		state = 0;
		error_cause = string.Empty;
		
		num_trenes_equibocados = 0;
		num_trenes_descarrilados = 0;
		
		Application.targetFrameRate = 30;	// We limit at 30 frame per second to spare battery
		
		bannerHidden = true;
		
		// Aspect is width over height, so 16:9 gives 1.7777 and 4:3 gives 1.333.
		float screen_factor = (float)Screen.width/Screen.height;
		
		// With 16:9, -2.25 * (1.7777 - 1.7777) = 0 gives FOV 14. With 4:3, -2.25 * (1.333 -
		// 1.7777) ≈ 1 gives FOV 18. Mathf.Lerp clamps t, so screens wider than 16:9 stay at 14.
		screen_factor = -2.25f * (screen_factor - 1.7777f); // close to 0, widescreens. Close to 1, square screens
		
		GetComponent<Camera>().fieldOfView = Mathf.Lerp(14,18,screen_factor);
		
		// Must be loaded before rect_bg is sized below, because its width and height set that
		// rectangle's aspect.
		tex_bg = (Texture)Resources.Load("Textures/pause_bg");
		
		rect_tutorial_bottom = new Rect(0,Screen.height*0.8f,Screen.width,Screen.height*0.2f);
		
		rect_tutorial_bottom_original = new Rect(0,Screen.height*0.8f,Screen.width,Screen.height*0.2f);
		
		float minmargin = 0.05f;
		// The panel takes 90% of the width and keeps the texture's aspect. For example, a
		// 1000-pixel-wide screen and an 800x400 texture give aw 900 and ah 450.
		float aw = Screen.width*(1-2*minmargin);
		float ah = aw*tex_bg.height/tex_bg.width;
		
		// Centered vertically and then raised by 5% of the screen height.
		rect_bg = new Rect(Screen.width*minmargin, (Screen.height-ah)/2 - Screen.height*0.05f, aw, ah);
		
		if(tutorial_image!=null)
		{
			float tut_w = Screen.width*0.25f;
			float tut_h = tut_w*tutorial_image.height/tutorial_image.width;
			
			// Initial placement only; drawRectTutorial recomputes this rectangle each time it
			// draws.
			tutorial_img_rect = new Rect(rect_tutorial_bottom.x + rect_tutorial_bottom.width*0.05f,rect_tutorial_bottom.y + rect_bg.height/2 - tut_h/2,tut_w,tut_h);
		}
		
		num_clicks = 0;
		num_tnt_restantes = numTNT;
		gold_earned=0;
		
		passengers_earned[0] = 0;
		passengers_earned[1] = 0;
		passengers_earned[2] = 0;
		passengers_earned[3] = 0;
		
		click_clip = (AudioClip)Resources.Load("Audio/click", typeof(AudioClip));
		ding_clip = (AudioClip)Resources.Load("Audio/Rails/Start", typeof(AudioClip));
		yahoo_clip = (AudioClip)Resources.Load("Audio/WinLoose/Level complete con yahoo", typeof(AudioClip));
		// The try-again clip alternates with scene index parity: even indices load "Try again1",
		// odd ones "Try again2".
		try_again_clip = (AudioClip)Resources.Load("Audio/WinLoose/Try again" + ((Application.loadedLevel % 2) + 1), typeof(AudioClip));

		// GameAudio defaults to 1 (sound on); a stored 0 mutes and pauses the audio listener for
		// this scene.
		int audioinmenu = PlayerPrefs.GetInt("GameAudio",1);
		if(audioinmenu == 0)
		{
			AudioListener.volume = 0f;
			AudioListener.pause = true;
		}else{
			AudioListener.volume = 1;
			AudioListener.pause = false;
		}
		
		start_time = Time.realtimeSinceStartup;
		// Freezes physics and train movement until startLevel applies timeScale. The GUI keeps
		// running because it measures with realtimeSinceStartup.
		Time.timeScale = 0f;
		
		rect_title = new Rect(Screen.width*0.1f,Screen.height*0.2f,Screen.width*0.8f,Screen.height*0.4f);
		
 	 	// Buttons are sized from screen width so they stay square, while their positions use
 	 	// fractions of width and height.
 	 	rect_button_levels = new Rect(Screen.width*0.25f,Screen.height*0.6f,Screen.width*0.1f,Screen.width*0.1f);
 	 	rect_button_next = new Rect(Screen.width*0.435f,Screen.height*0.57f,Screen.width*0.13f,Screen.width*0.13f);
		rect_button_restart = new Rect(Screen.width*0.65f,Screen.height*0.6f,Screen.width*0.1f,Screen.width*0.1f);
		
		rect_button_pause = new Rect(Screen.height*0.03f,Screen.height*0.03f,Screen.width*0.07f,Screen.width*0.07f);
		
		rect_button_lupa = new Rect(Screen.width*0.65f,Screen.height*0.6f,Screen.width*0.1f,Screen.width*0.1f);
		
		rect_tutplay = new Rect(Screen.width*0.45f,Screen.height*0.7f,Screen.width*0.1f,Screen.width*0.1f);
		
		rect_tut = new Rect(Screen.width*0.1f,Screen.height*0.1f,Screen.width*0.8f,Screen.height*0.8f);
		
		tex_levels = (Texture)Resources.Load("Buttons/backlevels");
		tex_restart = (Texture)Resources.Load("Buttons/reload");
		tex_next = (Texture)Resources.Load("Buttons/next");
		tex_skip = (Texture)Resources.Load("Buttons/skip");
		tex_play = (Texture)Resources.Load("Buttons/play");
		tex_pause = (Texture)Resources.Load("Buttons/pause");
		tex_star = (Texture)Resources.Load("Buttons/star");
		tex_bomb = (Texture)Resources.Load("Buttons/bomb");
		tex_gold = (Texture)Resources.Load("Buttons/gold");
		
		tex_ready = (Texture)Resources.Load("Textures/ready_bg");
		tex_ready3 = (Texture)Resources.Load("Textures/ready_bg3");
		tex_level_complete = (Texture)Resources.Load("Buttons/levelbg");
		tex_get_free = (Texture)Resources.Load("Buttons/get_free");
		
		tex_close = (Texture)Resources.Load("Buttons/no");
		
		tex_close_ads = (Texture)Resources.Load("Buttons/bannerclose");
		tex_button_close_ads = (Texture)Resources.Load("Buttons/button_close_ads");
		
		tex_passengers = new Texture[4];
		tex_passengers[0] = (Texture)Resources.Load("Textures/passenger0");
		tex_passengers[1] = (Texture)Resources.Load("Textures/passenger1");
		tex_passengers[2] = (Texture)Resources.Load("Textures/passenger2");
		tex_passengers[3] = (Texture)Resources.Load("Textures/passenger3");

		tex_solution = (Texture)Resources.Load("Buttons/solution");
		tex_fantasmas = (Texture)Resources.Load("Buttons/fantasmas");
		tex_caracol = (Texture)Resources.Load("Buttons/caracol");
		tex_coches = (Texture)Resources.Load("Buttons/coches");
		tex_refill = (Texture)Resources.Load("Buttons/vida_more");
		tex_videolife = (Texture)Resources.Load("Buttons/vida_more_video");
		
		tex_back = (Texture)Resources.Load("Buttons/back");
		
		tutorial_tex = (Texture)Resources.Load("Textures/tutorial_bg");
		
		// Height keeps tutorial_tex's aspect at 80% of screen width. The bottom edge sits at 96%
		// of the screen height.
		float h_tut = tutorial_tex.height * Screen.width *0.8f / tutorial_tex.width;
		
		tutorial_rect = new Rect(Screen.width*0.1f, Screen.height * 0.96f - h_tut, Screen.width*0.8f, h_tut);
		tutorial_rect_original = new Rect(Screen.width*0.1f, Screen.height * 0.96f - h_tut, Screen.width*0.8f, h_tut);
		
		// Helper buttons share one size, taken from tex_get_free's aspect, and hang partly off the
		// right edge.
		rect_auto_control = new Rect(Screen.width*0.8f,Screen.height*0.1f,Screen.width*0.3f,Screen.width*0.3f*tex_get_free.height/tex_get_free.width);
		
		// The buy-tries and video-tries buttons start 8% of the width off the left edge, with the
		// video button one slot lower.
		rect_buy_intents = new Rect(-Screen.width*0.08f,Screen.height*0.1f,Screen.width*0.3f,Screen.width*0.3f*tex_get_free.height/tex_get_free.width);
		
		rect_video_intents = new Rect(-Screen.width*0.08f,Screen.height*0.1f+rect_buy_intents.height*1.2f,Screen.width*0.3f,Screen.width*0.3f*tex_get_free.height/tex_get_free.width);
		
		rect_speed_control = new Rect(Screen.width*0.8f,Screen.height*0.1f,Screen.width*0.3f,Screen.width*0.3f*tex_get_free.height/tex_get_free.width);
		
		// Each helper slot moves down by another 1.2 button heights: +1.2h, +2.4h and +3.6h from
		// the top offset.
		rect_speed_control.y += rect_auto_control.height*1.2f;
		
		rect_speed_control2 = new Rect(Screen.width*0.8f,Screen.height*0.1f,Screen.width*0.3f,Screen.width*0.3f*tex_get_free.height/tex_get_free.width);
		
		rect_speed_control2.y += rect_speed_control.height*2.4f;
		
		rect_speed_control3 = new Rect(Screen.width*0.8f,Screen.height*0.1f,Screen.width*0.3f,Screen.width*0.3f*tex_get_free.height/tex_get_free.width);
		
		rect_speed_control3.y += rect_speed_control2.height*3.6f;
		
		// h comes from tex_ready3's aspect at half the screen width. It sizes rect_bg3, which sits
		// partly above the top edge, and the centered rect_next button.
		float h = Screen.width*0.5f*tex_ready3.height/tex_ready3.width;
		
		rect_bg2 = new Rect(0, -h*0.4f,Screen.width*0.5f,Screen.width*0.5f*tex_ready.height/tex_ready.width);

		rect_play2 = new Rect(rect_bg2.width-Screen.width*0.13f,Screen.height*0.017f,Screen.width*0.1f,Screen.width*0.1f);		

		rect_bg3 = new Rect(Screen.width-Screen.width*0.5f, -h*0.45f,Screen.width*0.5f,h);

		rect_button_back = new Rect(Screen.width*0.05f, Screen.height*0.82f, Screen.height*0.13f, Screen.height*0.13f);
		
		rect_next = new Rect(Screen.width/2-h*0.75f/2, Screen.height*0.58f,h*0.75f,h*0.75f);
		
		// Search carts in the scene dinamically
		trains = GameObject.FindGameObjectsWithTag("Player");
		
		// The label that will be shown telling the player that he has won
		txt = GameObject.Find("wintext");
		if(txt!=null) txt.active = false;

		// We check if we need the ghost trains	button				
		hay_fantasmas = false;
		// Only color 0 trains are turned off by the fantasmas helper, so its button appears only
		// when at least one exists.
		foreach(GameObject train in trains) {
			TrainMovement t = train.GetComponent<TrainMovement>();
			if(t.color == 0) hay_fantasmas = true;
		}
		
		// We check if we need the cars button
		cars = GameObject.FindGameObjectsWithTag("car");
		
		if(cars.Length > 0) hay_coches = true;

		float px = 0.62f;

		// Worked for a 1000-pixel-wide screen: x = 565 + 290 = 855. Height = 50 * 2.3 = 115, and
		// the rectangle is lifted by 45% of that. Width follows tex_level_complete's aspect.
		rect_buy = new Rect(Screen.width*(px-0.055f),Screen.height*0.005f,Screen.width*0.05f,Screen.width*0.05f);
		rect_buy.x = rect_buy.x + Screen.width * 0.29f;
		rect_buy.height *= 2.3f;
		rect_buy.y -= rect_buy.height * 0.45f;
		rect_buy.width = rect_buy.height*tex_level_complete.width/tex_level_complete.height;

		// Same box as rect_buy, moved 12% of the screen width further left (x 735 on a
		// 1000-pixel-wide screen). It is only used to keep ready-screen presses from starting the
		// level.
		rect_free = new Rect(Screen.width*(px-0.055f),Screen.height*0.005f,Screen.width*0.05f,Screen.width*0.05f);
		rect_free.x = rect_free.x + Screen.width * 0.29f;
		rect_free.height *= 2.3f;
		rect_free.y -= rect_buy.height * 0.45f;
		rect_free.width = rect_buy.height*tex_level_complete.width/tex_level_complete.height;
		rect_free.x -= Screen.width * 0.12f;
		
		
		textstyle = new GUIStyle(); 
		if(GlobalData.isChinos) textstyle.font = (Font)Resources.Load("Fonts/ARIALUNI");
		else textstyle.font = (Font)Resources.Load("Fonts/GLAWB");
		textstyle.normal.textColor = Color.white;
		textstyle.alignment = TextAnchor.MiddleCenter;
		
		butstyle = new GUIStyle();
		
		buttonstyle = new GUIStyle(); 
		buttonstyle.normal.textColor = Color.white;
		buttonstyle.alignment = TextAnchor.MiddleCenter;
		
		// From here on null, not the empty string, marks a level without tutorial text; OnGUI
		// tests for null.
		if(tutorial == string.Empty) tutorial = null;
		else{
			tutorial = LocaleManager.getLiteral(tutorial);
			is_tutorial = true;
		}
		
		if(numTNT > 0) has_tnt = true;
		else has_tnt = false;

        mobileIntegration.trackPageView(Application.loadedLevelName + "_30");
		
		rect_remove_ads = new Rect(0,0,0,0);
		rect_remove_ads_button = new Rect(0,0,0,0);

		// The banner is shown only for isLite or notGeniune builds, and only on levels without
		// tutorial text, since that text would share the bottom area.
		if(GlobalData.isLite || GlobalData.notGeniune) if(tutorial == null || tutorial == string.Empty) {
			Banners.showAd(new Vector2(rect_remove_ads.x + rect_remove_ads.width/2 - Banners.getAdWidth()/2,rect_remove_ads.y + rect_remove_ads.height/2 - Banners.getAdHeight()/2 + 10));
			bannerHidden = false;
		}

		skips_left = PlayerPrefs.GetInt("NumberSkipsLeft",3);
		
		solutionRecorder = (SolutionRecorder)gameObject.GetComponent(typeof(SolutionRecorder));
		
		// A bought solution is stored per scene name, and its button then uses the free texture.
		solucion_comprada = PlayerPrefs.GetInt("auto_control_" + Application.loadedLevelName,0) == 1;
		
		if(solucion_comprada) tex_solution = (Texture)Resources.Load("Buttons/solution_free");
	
		// Tries are stored per scene name and default to 8. The saved timestamp is the last time
		// startLevel ran on this level.
		intents_left = PlayerPrefs.GetInt("intents_left_" + Application.loadedLevelName,8);
		intents_left_last_time = PlayerPrefs.GetString("intentsLeftLastTime_" + Application.loadedLevelName,string.Empty);
		
		last_time = System.DateTime.Now;
		
		double seconds = 0;
				
		// A missing timestamp means a fresh window. The count is forced back to 8 and the key is
		// removed, so the next Start takes this branch again until a try is used.
		if(intents_left_last_time != string.Empty)  {
			last_time = System.DateTime.Parse(intents_left_last_time);
		}else{
			seconds = 1800;
			
			last_time = System.DateTime.Now;
			
			intents_left = 8;
			
			intents_left_last_time = last_time.ToString("yyyy-MM-dd H:mm:ss");
			
			PlayerPrefs.SetInt("intents_left_" + Application.loadedLevelName,8);
			PlayerPrefs.DeleteKey("intentsLeftLastTime_" + Application.loadedLevelName);
			PlayerPrefs.Save();
		}
		
		// Remaining window = 1800 - elapsed. For example, a last start at 10:00 seen at 10:20
		// leaves 600 s and keeps the count, while 10:40 gives -600 and refills.
		seconds = (System.DateTime.Now - last_time).TotalSeconds;
					
		seconds = 1800 - seconds;
				
		if(seconds <= 0) {
			seconds = 1800;
			last_time = System.DateTime.Now;
			intents_left = 8;
			intents_left_last_time = last_time.ToString("yyyy-MM-dd H:mm:ss");
			
			PlayerPrefs.SetInt("intents_left_" + Application.loadedLevelName,8);
			PlayerPrefs.DeleteKey("intentsLeftLastTime_" + Application.loadedLevelName);
			PlayerPrefs.Save();
		}

		intents_rects = new Rect[8];
		// Slot i starts at (0.14 + 0.04 * i) of the width, so the eighth slot ends at 46%.
		for(int i=0;i<intents_rects.Length;i++) intents_rects[i] = new Rect(Screen.width*(0.14f+ i*0.04f),Screen.width*0.005f,Screen.width*0.04f,Screen.width*0.04f);
		
		tex_intent_no = (Texture)Resources.Load("Buttons/vida_lost");
		tex_intent_yes = (Texture)Resources.Load("Buttons/vida_on");
		
		// Builds that are not lite, and isChinos builds, get unlimited tries, so refills and the
		// one-try hint are never needed there.
		if(GlobalData.isChinos || !GlobalData.isLite) intents_left = 99999;
		
		// Checked after the unlimited override, so the hint appears only when exactly one counted
		// try remains.
		if(intents_left == 1) showing_hint = true;
	}

	public void ShowInterstitalPause()
	{
		InterstialManager.showInterstitial(InterstialManager.KeyPoint.PAUSE);
	}
	
	int frames;
	int fps;
	float updateInterval = 1.0f;
	double lastInterval;
				
	Texture tex_intent_no;
	Texture tex_intent_yes;

	/// <summary>
	/// Each frame, this counts frames per real second, runs the win camera tween, and handles the
	/// Android back, home and menu keys.
	/// </summary>
	public void Update()
	{
		frames++;
        float timeNow = Time.realtimeSinceStartup;
        // fps takes the number of frames counted since the last real-time second boundary.
        if( timeNow >= lastInterval + updateInterval )
        {
            fps = frames;
            frames = 0;
            lastInterval = timeNow;
        } 

				if(finished_level) {
					// Time.time is scaled, so the tween stops while the game is paused. At 1 s, t
					// = 0.5, and the tween ends once t passes 1.
					float t = (Time.time - finished_level_time)/2f;
					
					if(t>1) {
						finished_level = false;
					}
					else{
					
					
						Vector3 newpos = new Vector3(iTween.easeOutCubic(finished_level_start.x,finished_level_end.x,t),iTween.easeOutCubic(finished_level_start.y,finished_level_end.y,t),iTween.easeOutCubic(finished_level_start.z,finished_level_end.z,t));
						transform.position = newpos;
						Quaternion targetRotation = Quaternion.LookRotation(finished_level_train.transform.position - transform.position);
						// The slerp weight is eased from t * t, so the camera turns slowly at
						// first and then catches up with its position.
						transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, iTween.easeOutCubic(0,1,t*t));
						// The field of view narrows by 12 degrees over the tween, for example from
						// 16 to 4 at t = 1.
						Camera.main.fieldOfView = finished_level_fov - 12*t;
					}
					
				}
		
		if(Application.platform==RuntimePlatform.Android) if(Input.GetKey (KeyCode.Home) ||   Input.GetKey (KeyCode.Escape)  ||  Input.GetKey (KeyCode.Menu)) 
		{

			// An open coin shop is closed first; only when none is open does the key act on the
			// level.
			if(InAppPayments.is_enabled) InAppPayments.is_enabled = false;
			else
			if(state==0)
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Application.LoadLevel("intro_level");
			} else // Main screen
			if(state==2)
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Application.LoadLevel("intro_level");
			} else // Pause screen
			if(!finished) // not finished yet
			{
				// During play the key pauses the level, just like the pause button. In the other
				// states it returns to intro_level.
				Time.timeScale = 0f;
				state = 2;

				time_pause = Time.realtimeSinceStartup;
			} else // finished
			{
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Application.LoadLevel("intro_level");
			}
		}
	}
	
	public static void setErrorCause(string e)
	{
		// Keeps the first cause only. Later calls are ignored until Start empties the field again.
		if(error_cause == string.Empty) error_cause = e;
	}
	
	// Check if this level is finished
	public int checkFinal()
	{
		bool allFinalized = true; // finish only if all the trains finalize
		bool carFailed = false; // finish inmediately if a car failed
		
		// True when every passenger target is met. It becomes false as soon as any wagon color with
		// a positive target is short.
		bool passengers_met = true;
				
		int i;
		foreach(GameObject train in trains)
		{
			TrainMovement t = train.GetComponent<TrainMovement>(); // Search for the train or wagon component
			
			// Only locomotives with color > 0 must arrive. Wagons and color 0 trains never hold
			// the level open.
			if(t.color > 0 && !t.is_wagon && !t.finalizado) allFinalized = false;
			
			// A locomotive that arrived but is not finalizado_ok fails the level at once.
			if(!t.is_wagon && t.finalizado && !t.finalizado_ok) {
				goToTrain(train);
				carFailed = true;
			}
			
			// A train with descarrilado 1 fails the level once its tiempo_descarrilado reaches 3.
			if(t.descarrilado == 1) if(t.tiempo_descarrilado >= 3) {
			goToTrain(train);
				carFailed = true;
			}
		}
		
		// total_passengers counts all colors, including those without a target, so the
		// no_passengers logro needs no one carried at all.
		int total_passengers = 0;
		for(i=0;i<4;i++) {
			total_passengers += passengers_earned[i];
			
			if(targetPassengers[i] > 0) if(passengers_earned[i] < targetPassengers[i]) {
				passengers_met = false;
			}
		}
		
		// Checks run in order: a failure first, then trains still running, then money, then
		// passengers. For example, with all trains in, gold 30 and target 40, the result is 1
		// (NOT_ENOUGH_MONEY) even if every passenger target is met.
		if(carFailed)
		{
			return 1;
		}else{
			
			if(!allFinalized) return 0;
			else
			if(gold_earned < targetMoney)
			{
				error_cause = "NOT_ENOUGH_MONEY";
				return 1;
			}else
			{
				// Gold above the target grants the logro but still lets the level be won if the
				// passengers are met.
				if(gold_earned > targetMoney) Logros.setLogro(Logros.too_much_gold);
			
				if(passengers_met){
					return 2;
				}else
				{
					error_cause = "MISSING_PASSENGERS";
					if(total_passengers == 0) Logros.setLogro(Logros.no_passengers);
					return 1;
				}
			}
		}
	}
	
	/// <summary>
	/// The image is 1.2 times the panel height and keeps its aspect. It sits 5% in from the left
	/// and pokes 10% of the panel height above its top, so with a 200-pixel panel it is 240 tall
	/// and starts 20 pixels higher.
	/// </summary>
	public  void drawRectTutorial(Texture tut_img)
	{
		float height = rect_tutorial_bottom.height*1.2f;
		float width = height * tut_img.width / tut_img.height;
		
		tutorial_img_rect.x = rect_tutorial_bottom.xMin + rect_tutorial_bottom.width*0.05f;
		tutorial_img_rect.y = rect_tutorial_bottom.yMin - rect_tutorial_bottom.height*0.1f;
		
		tutorial_img_rect.width = width;
		tutorial_img_rect.height = height;
		
		GUI.DrawTexture(tutorial_img_rect, tut_img, ScaleMode.StretchToFill);
	}
				
	/// <summary>
	/// Returns 0 when not clicked, 1 when the cost was paid from coins, and 2 when coins were
	/// short, in which case the coin shop is opened. Passing true for disabled greys the button
	/// out; it marks a helper that is already active or already bought.
	/// </summary>
	public int showButtonIAP(Rect rect, string label, int cost, bool disabled)
	{
		// isChinos builds draw nothing and report no click.
		if(GlobalData.isChinos) return 0;
		int res = 0;
		// buttonstyle is shared by every caller, so its background has to be set on each call.
		buttonstyle.normal.background = (Texture2D)tex_get_free;
		
		if(disabled) GUI.enabled = false;
		if(GUI.Button(rect,string.Empty, buttonstyle)) {
			// Coins are spent on the click itself. For example, with cost 100 and 80 coins,
			// nothing is spent, the shop opens and the method returns 2.
			if(LevelSelection.coins_manager.GetPoints() >= cost) {
				res = 1;
				LevelSelection.coins_manager.SpendPoints(cost);
			}else{
				InAppPayments.is_enabled = true;
				res = 2;
			}
		}
		
		MainMenu.showLabel(rect.xMin,rect.yMin,rect.width,rect.height,26*LocaleManager.sizeFactor,LocaleManager.getLiteral(label) + ": "+MainMenu.formatNumber(string.Empty+cost));
		
		// Turned back on after the label, so the greyed-out state does not spill onto controls
		// drawn later in this pass.
		GUI.enabled = true;
		
		return res;
	}
	
	/// <summary>
	/// Same purchase logic as the label overload, but this one draws the given texture and only the
	/// bare cost at a fixed size 26. It also leaves MainMenu.default_anchor at MiddleCenter for
	/// later labels.
	/// </summary>
	public int showButtonIAP(Rect rect, Texture texture, int cost, bool disabled)
	{
		if(GlobalData.isChinos) return 0;
		int res = 0;
		buttonstyle.normal.background = (Texture2D)texture;
		
		if(disabled) GUI.enabled = false;
		if(GUI.Button(rect,string.Empty, buttonstyle)) {
			if(LevelSelection.coins_manager.GetPoints() >= cost) {
				res = 1;
				LevelSelection.coins_manager.SpendPoints(cost);
			}else{
				InAppPayments.is_enabled = true;
				res = 2;
			}
		}
		
		MainMenu.default_anchor = TextAnchor.MiddleCenter;
		MainMenu.showLabel(rect.xMin,rect.yMin,rect.width,rect.height,26,MainMenu.formatNumber(string.Empty+cost));
		
		GUI.enabled = true;
		
		return res;
	}

	public int showButtonVideo(Rect rect, Texture texture, bool enabled)
	{
		if(GlobalData.isChinos) return 0;
		int res = 0;
		buttonstyle.normal.background = (Texture2D)texture;
		
		// Unlike showButtonIAP, false here disables the button. This method always
		// returns 0, even when clicked. The reward arrives later through the callback, which
		// grants 1 try.
		if(enabled == false) GUI.enabled = false;
		if(GUI.Button(rect,string.Empty, buttonstyle)) {
			// Availability is checked again at click time; if no video is ready, the click does
			// nothing.
			if(AdVideoManager.isAwardedVideoAvailable("video_new_intent") == true) {
				
				AdVideoManager.ShowAwardedVideo("video_new_intent", delegate(string name, int num ) {
					
					// Sets tries to exactly 1 instead of adding one, and saves it so a scene
					// reload keeps it.
					intents_left = 1;
					
					PlayerPrefs.SetInt("intents_left_" + Application.loadedLevelName,intents_left);
					PlayerPrefs.Save();
			
				});
				
			}
		}
		
		MainMenu.default_anchor = TextAnchor.MiddleCenter;
		MainMenu.showLabel(rect.xMin,rect.yMin,rect.width,rect.height,26*LocaleManager.sizeFactor,LocaleManager.getLiteral("VIDEO"));
		
		GUI.enabled = true;
		
		return res;
	}
	
	public void OnGUI() {

		// Real seconds since Start, or since startLevel once play begins. It drives the banner
		// timeout and the 0.5 s fade of the ready overlay.
		float elapsed_time = Time.realtimeSinceStartup-start_time;
		
		int i;
		
		
		// While the coin shop is open, only the coin bar is drawn and every other screen is
		// skipped.
		if(InAppPayments.is_enabled) {
			showCoins();
		}else{
		if(state==0) {// waiting to start

			// On the ready screen, the banner is hidden after 10 real seconds.
			if(GlobalData.isLite || GlobalData.notGeniune) if(elapsed_time > 10) if(!bannerHidden){
				bannerHidden = true;
				Banners.hideAd();
			}
						
			// Whether a mouse press may start the level on this pass. Any helper button, or a
			// press inside a helper's area, clears it so buying does not also start play.
			bool click = true;
		
			is_tutorial = false;
			
			if(LevelSelection.usesCoins && !GlobalData.isChinos)
			{
				if(showCoins()) click = false;
			
				// Disabled once the speed is already changed. Result 1 applies 0.7 at the next
				// start or resume; result 2 only means the shop opened.
				int res = showButtonIAP(rect_speed_control,tex_caracol,LevelSelection.SPEED_CONTROL_COST,timeScale != 1);
				if(res>0) {
					if(res==1) timeScale = 0.7f;
					click = false;
				}
				
				// The cars button takes the third slot when the ghosts button is shown, and the
				// second slot otherwise.
				Rect last = rect_speed_control3;
				
				if(hay_fantasmas) {
					res = showButtonIAP(rect_speed_control2,tex_fantasmas,LevelSelection.REMOVE_GHOSTS_COST,fantasmas_eliminados);
					if(res>0) {
						if(res==1) {
							fantasmas_eliminados = true;
							
							foreach(GameObject train in trains)
							{
								TrainMovement t = train.GetComponent<TrainMovement>(); // Search for the train or wagon component
								if(t.color == 0) t.gameObject.SetActive(false);
							}
						}
						click = false;
					}
				}else last = rect_speed_control2;
			
				if(hay_coches) {
					res = showButtonIAP(last,tex_coches,LevelSelection.REMOVE_CARS_COST,coches_eliminados);
					if(res>0) {
						if(res==1) {
							coches_eliminados = true;
							
							foreach(GameObject car in cars)
							{
								car.SetActive(false);
							}
						}
						click = false;
					}
				}
			
				// A solution already bought is free to replay: a plain click counts as result 1
				// without charging.
				if(solucion_comprada) {
					buttonstyle.normal.background = (Texture2D)tex_solution;
				
					if(GUI.Button(rect_auto_control,string.Empty, buttonstyle)) res = 1;
					else res = 0;
				
				}else res = showButtonIAP(rect_auto_control,tex_solution,LevelSelection.AUTO_CONTROL_COST,solucion_activa);
			
				if(res>0) {
					click = false;
					if(res==1) {
						solucion_comprada = true;
					
						tex_solution = (Texture)Resources.Load("Buttons/solution_free");
					
						PlayerPrefs.SetInt("auto_control_" + Application.loadedLevelName,1);
						PlayerPrefs.Save();
					
						// Set before startLevel, so the forced start does not spend a try during
						// playback.
						solucion_activa = true;
					
						solutionRecorder.PlaySolution();
					
						startLevel(true);
					}
				}
			
				// Refill options appear only when no tries are left. A paid refill restores 8 and
				// starts a fresh window.
				if(intents_left <= 0) { // Need to refill attempts
					
					res = showButtonIAP(rect_buy_intents,tex_refill,LevelSelection.REFILL_COST,false);
					if(res>0) {
						if(res==1) {
							last_time = System.DateTime.Now;
							intents_left = 8;
							intents_left_last_time = last_time.ToString("yyyy-MM-dd H:mm:ss");
			
							PlayerPrefs.SetInt("intents_left_" + Application.loadedLevelName,8);
							PlayerPrefs.DeleteKey("intentsLeftLastTime_" + Application.loadedLevelName);
							PlayerPrefs.Save();
						}
						click = false;
					}
				
					res = showButtonVideo(rect_video_intents,tex_videolife,AdVideoManager.isAwardedVideoAvailable("video_new_intent"));
					// showButtonVideo returns 0, so this does not clear click. startLevel ignores
					// the press anyway while intents_left is 0.
					if(res>0) click = false;
				}
			
				// GUI.Button fires on release, but Input.GetMouseButton is true while the button
				// is held, so presses over helper areas are excluded by hand. Input's origin is
				// bottom-left, hence the flipped y.
				if(Input.GetMouseButton(0)) {
				
					Vector2 mousePos = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);
				
					if(rect_speed_control.Contains(mousePos)) click = false;
				
					if(hay_fantasmas) if(rect_speed_control2.Contains(mousePos)) click = false;
				
					if(hay_coches) if(last.Contains(mousePos)) click = false;
				
					if(rect_free.Contains(mousePos)) click = false;
				
					if(rect_buy.Contains(mousePos)) click = false;
				
					// The solution area blocks starting only while playback is not active.
					if(rect_auto_control.Contains(mousePos)) if(!solucion_activa) click = false;
				
					if(rect_buy_intents.Contains(mousePos)) if(intents_left <= 0) click = false;
				
					if(rect_remove_ads_button.Contains(mousePos)) if(!bannerHidden) click = false;
				}
			}
			
			// Draws the READY overlay or the one-try hint, and calls startLevel on a press if
			// click is still true.
			showReadyButton(click,1);
			
			showIntents();
			
			if(intents_left > 0) {
				
				if(tutorial != null) {
				
					float desp = 0;
				
					// While a banner is shown, the panel is lifted 10 pixels above it: y = screen
					// height - banner height - panel height - 10.
					if(AdMob.isBannerVisible()) {
						desp = Banners.getAdHeight();
						rect_tutorial_bottom.y = Screen.height-desp-rect_tutorial_bottom.height-10;
					}else{
						rect_tutorial_bottom = rect_tutorial_bottom_original;
					}
				
					showBGTutorialBottom();
				
					if(tutorial_image != null) {
						
						drawRectTutorial(tutorial_image);
					
						MainMenu.default_anchor = TextAnchor.MiddleLeft;
						MainMenu.showLabel(rect_tutorial_bottom.left + rect_tutorial_bottom.width*0.2f,rect_tutorial_bottom.yMin,rect_tutorial_bottom.width*0.8f,rect_tutorial_bottom.height,30*LocaleManager.sizeFactor,tutorial);
					}else MainMenu.showLabel(rect_tutorial_bottom.xMin,rect_tutorial_bottom.yMin,rect_tutorial_bottom.width,rect_tutorial_bottom.height,30*LocaleManager.sizeFactor,tutorial);
				}
			}
			else
			if(GUI.Button(rect_button_back,tex_back, butstyle)) {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Application.LoadLevel("intro_level");
			}
			
		}else
		if(state==2) { // paused
			
			// While paused, an interstitial is requested 2 s after pausing. Pushing time_pause 20
			// s ahead means the next request comes 22 s later, and so on every 22 s.
			if(Time.realtimeSinceStartup - time_pause > 2) {
				time_pause = Time.realtimeSinceStartup+20;
				ShowInterstitalPause();
			}
			
			showBG();
			
			MainMenu.showLabel(0,0,Screen.width,Screen.height*0.7f,100*LocaleManager.sizeFactor,LocaleManager.getLiteral("PAUSED"));
			
			if(GUI.Button(rect_button_next,tex_play, butstyle)) {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				
				// Resumes at the chosen speed, so a bought 0.7 still applies after a pause.
				Time.timeScale = timeScale;
				state = 1;
				if(InterstialManager.showInterstitial(InterstialManager.KeyPoint.BACK_FROM_PAUSE)) is_interstitial_pause = true;
			} 
			
			if(GUI.Button(rect_button_levels,tex_levels, butstyle)) {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				Application.LoadLevel("intro_level");
				InterstialManager.showInterstitial(InterstialManager.KeyPoint.BACK_TO_MENU);
	
			} 
			if(GUI.Button(rect_button_restart,tex_restart, butstyle)) {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				InterstialManager.showInterstitial(InterstialManager.KeyPoint.RESTART);
				Application.LoadLevel(Application.loadedLevelName);
			} 
			
		}else{ // playing
		
			if(elapsed_time < 0.5f) {
				// Over the first 0.5 s of play the ready overlay fades out with alpha 1 - 2t, for
				// example 0.5 at 0.25 s. Passing click false keeps it from starting the level
				// again.
				GUI.color = new Color(1,1,1,1-elapsed_time*2);
				showReadyButton(false,1-elapsed_time*2);
				GUI.color = new Color(1,1,1,1);
			}
			
			if(!finished) {
				
				// Polled on every pass until a result appears. Afterwards finished stops the
				// polling, so the fallos count rises only once.
				end = checkFinal();
				
				if(end>0){
					finished = true;
					
					if(end==1){
						int fallos = PlayerPrefs.GetInt("fallos",0);
						fallos++;
						PlayerPrefs.SetInt("fallos",fallos);
					}
				}
				
				if(end==2) { // Ganar
					
					if(!is_yahoo) {
						cameraWin();
					
						AudioSource.PlayClipAtPoint(yahoo_clip,transform.position);
						is_yahoo = true;
					
						time_finish = Time.realtimeSinceStartup;
					}
				}else 
				if(end>0) { // Perder
						
					if(!is_yahoo) {
						AudioSource.PlayClipAtPoint(try_again_clip,transform.position);
						is_yahoo = true;
					}
				}
				
				// The pause button appears only after the fade and is hidden during solution
				// playback. During playback the same rectangle shows play, which stops it.
				if(elapsed_time > 0.5f)
				if(!solucion_activa) if(GUI.Button(rect_button_pause, tex_pause, butstyle)) { // Pause
					AudioSource.PlayClipAtPoint(click_clip,transform.position);
					Time.timeScale = 0f;
					state = 2;
					
					time_pause = Time.realtimeSinceStartup;
				}
				
				if(solucion_activa) if(GUI.Button(rect_button_pause, tex_play, butstyle))  {
					AudioSource.PlayClipAtPoint(click_clip,transform.position);
					finished = true;
					
					// Starts the timer at 4 so that it reaches the reload threshold of 5 after
					// about one more second of accumulated deltaTime.
					solution_end_timer = 4;
				}
			}
			
			showHUD();
			
			// Stopping playback reloads the level and skips the results screen entirely.
			if(finished) {
				if(solucion_activa) {
					solution_end_timer += Time.deltaTime;
				
					if(solution_end_timer >= 5) {
						Application.LoadLevel(Application.loadedLevelName); // Reload immediately
					}
				
					return; // hide everything after
				}
				
				tutorial_on = false; // always hide tutorial
				
				showCoins();
				
				showBG();
				
				if(end==2) {
					MainMenu.showLabel(0,0,Screen.width,Screen.height*0.55f,90*LocaleManager.sizeFactor,LocaleManager.getLiteral("LEVEL_COMPLETE"));
					
					if(GUI.Button(rect_button_next,tex_next, butstyle)) {
						AudioSource.PlayClipAtPoint(click_clip,transform.position);
						
						if(InterstialManager.showInterstitial(InterstialManager.KeyPoint.NEXT_LEVEL)) onCloseInterstitial = "next";
						else GoToNextLevel();
					} 
					
					// For example, minClicks 3 and 5 clicks give 3 - 2 = 1 star, and fewer clicks
					// than minClicks still cap at 3.
					int stars_earned = 3-(num_clicks-minClicks);
					if(stars_earned < 0) stars_earned = 0;
					if(stars_earned > 3) stars_earned = 3;
			
					i=0;
					float size = Screen.width*0.1f;
					buttonstyle.normal.background = (Texture2D)tex_star;
					float delay = 0.5f;
					float size_per = 0;
					
					for(i=0;i<stars_earned;i++) {
						// Star i starts 0.5 s after star i - 1 and grows from its center to full
						// size over 0.5 s. With a 1000-pixel-wide screen, size is 100 and the
						// stars sit at x 300, 450 and 600.
						if(Time.realtimeSinceStartup - time_finish >= delay*i) {
							size_per = (Time.realtimeSinceStartup - time_finish - delay*i)/delay;
							if(size_per > 1) size_per=1;
							
							Rect rect = new Rect((Screen.width-4*size)/2+i*(size*1.5f)+size*(1-size_per)/2,Screen.height*0.4f+size*(1-size_per)/2,size*size_per,size*size_per);
							
							GUI.Button(rect,string.Empty,buttonstyle);
						}
					}
					
					if(!finish_done) {
					
						int level_complete_before = PlayerPrefs.GetInt("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel,0);
						
						// The stored value is 1 + stars, so 1 means completed with 0 stars (a skip
						// also writes 1). For example, a stored 3 (2 stars) and a new 3-star win
						// write 4 and award the full coin amount; an equal or worse result writes
						// and awards nothing.
						if(level_complete_before < 1 + stars_earned) {
							PlayerPrefs.SetInt("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel,1 + stars_earned);
							
							awardLevelCoins((int)(stars_earned*LevelSelection.STAR_LEVEL_AWARD + gold_earned*LevelSelection.GOLD_LEVEL_AWARD));

							if(stars_earned >= 3 && GameServicesBase.isLoggedGames()) {
								int total_tries = PlayerPrefs.GetInt("total_stars_tries",0);
								total_tries++;
								
								// The counter keeps rising, but each addLogro call is made only
								// below its own threshold of 10, 30 or 110.
								if(total_tries < 10) Logros.addLogro(Logros.three_stars_6,1,total_tries,6);
								if(total_tries < 30) Logros.addLogro(Logros.three_stars_24,1,total_tries,24);
								if(total_tries < 110) Logros.addLogro(Logros.three_stars_100,1,total_tries,100);
								
								PlayerPrefs.SetInt("total_stars_tries",total_tries);
							}
							PlayerPrefs.Save();
							
							// Check awards
							if(MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld]) {
								
								// Reached only after the last level of a world (currentLevel at or
								// past LevelCount). Worlds 2 and 3 grant the same logro.
								if(MainMenu.currentWorld == 0) Logros.setLogro(Logros.unlock_farwest1);
								if(MainMenu.currentWorld == 1) Logros.setLogro(Logros.unlock_modern1);
								if(MainMenu.currentWorld == 2) Logros.setLogro(Logros.unlock_industrial2);
								if(MainMenu.currentWorld == 3) Logros.setLogro(Logros.unlock_industrial2);
								if(MainMenu.currentWorld == 4) Logros.setLogro(Logros.unlock_farwest2);
								if(MainMenu.currentWorld == 5) Logros.setLogro(Logros.unlock_modern2);
								if(MainMenu.currentWorld == 6) Logros.setLogro(Logros.win_all);
							}
							
							GameServicesBase.sendScore(MainMenu.countTotalEarnedStars(),GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS);
						}
						
						// Lets save the level
						GameServicesBase.sendScore(MainMenu.currentWorld*100 + MainMenu.currentLevel,GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS_LEVELS);
						
						GameServicesTrain.saveCloudDataGames();
						GameServicesTrain.reloadLeaderBoardFriendsGame();
						
						finish_done = true;
					}
					
				}else
				if(end==1) { // Level Incomplete
					
					MainMenu.showLabel(0,0,Screen.width,Screen.height*0.5f,90*LocaleManager.sizeFactor,LocaleManager.getLiteral("TRY_AGAIN"));
					
					if(error_cause!=string.Empty) {
						MainMenu.default_anchor = TextAnchor.UpperCenter;
						MainMenu.showLabel(Screen.width*0.15f,rect_bg.yMin + rect_bg.height*0.35f,Screen.width*0.7f,rect_bg.height*0.5f,40*LocaleManager.sizeFactor,LocaleManager.getLiteral(error_cause));
					}
					
					if(!GlobalData.isChinos)
					{
						// The label offers the free skips left, or, once they run out and coins
						// are used, the skip price in coins.
						if(skips_left > 0) MainMenu.showLabel(rect_button_next.x - Screen.width*0.1f,rect_button_next.yMax + Screen.height*0.01f,rect_button_next.width + Screen.width*0.2f,Screen.height*0.05f,22*LocaleManager.sizeFactor,LocaleManager.getLiteral("SKIP_LEVEL","skips_left","" + skips_left));
						else if(LevelSelection.usesCoins) MainMenu.showLabel(rect_button_next.x - Screen.width*0.1f,rect_button_next.yMax + Screen.height*0.01f,rect_button_next.width + Screen.width*0.2f,Screen.height*0.05f,22*LocaleManager.sizeFactor,LocaleManager.getLiteral("SKIP_LEVEL_COINS") + " " + MainMenu.formatNumber(string.Empty + LevelSelection.SKIP_LEVEL_COST) + LevelSelection.money_symbol);
					
						if(LevelSelection.usesCoins || skips_left > 0) if(GUI.Button(rect_button_next,tex_skip, butstyle)) {
							// Free skips are used before coins. With neither, and coins enabled,
							// the press opens the shop instead.
							if(skips_left > 0 || LevelSelection.coins_manager.GetPoints() >= LevelSelection.SKIP_LEVEL_COST) {
							
								AudioSource.PlayClipAtPoint(click_clip,transform.position);
							
								if(!finish_done) {
									int level_complete_before = PlayerPrefs.GetInt("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel,0);
						
									// Only a level never completed is marked done and charged a
									// skip or coins. Skipping a level that was already completed
									// moves on without spending anything.
									if(level_complete_before == 0) {
										PlayerPrefs.SetInt("LevelComplete_" + MainMenu.currentWorld + "_" + MainMenu.currentLevel,1);
									
										if(skips_left > 0) {
											PlayerPrefs.SetInt("NumberSkipsLeft",skips_left-1);
											
											GameServicesTrain.saveCloudDataGames();
										} else LevelSelection.coins_manager.SpendPoints(LevelSelection.SKIP_LEVEL_COST);
										
										PlayerPrefs.Save();
									
										// Check awards
										if(MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld]) {
										
											if(MainMenu.currentWorld == 0) Logros.setLogro(Logros.unlock_farwest1);
											if(MainMenu.currentWorld == 1) Logros.setLogro(Logros.unlock_modern1);
											if(MainMenu.currentWorld == 2) Logros.setLogro(Logros.unlock_industrial2);
											if(MainMenu.currentWorld == 3) Logros.setLogro(Logros.unlock_industrial2);
											if(MainMenu.currentWorld == 4) Logros.setLogro(Logros.unlock_farwest2);
											if(MainMenu.currentWorld == 5) Logros.setLogro(Logros.unlock_modern2);
											if(MainMenu.currentWorld == 6) Logros.setLogro(Logros.win_all);
										}
									
										GameServicesBase.sendScore(MainMenu.countTotalEarnedStars(),GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS);
									
										GameServicesBase.sendScore(MainMenu.currentWorld*100 + MainMenu.currentLevel,GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS_LEVELS);
									}
								
									finish_done = true;
								}
							
								// If an interstitial is shown, moving on waits for focus to come
								// back; otherwise the next level loads at once.
								if(InterstialManager.showInterstitial(InterstialManager.KeyPoint.NEXT_LEVEL) && showInterstitial) onCloseInterstitial = "next";
								else GoToNextLevel();
							}else if(LevelSelection.usesCoins) InAppPayments.is_enabled = true; // show IAP window
						}
					}
				}
				
				if(GUI.Button(rect_button_levels,tex_levels, butstyle)) {
					AudioSource.PlayClipAtPoint(click_clip,transform.position);
					Application.LoadLevel("intro_level");
				}
				// The restart waits for the interstitial to close in the same way, using "restart"
				// as the pending action.
				if(GUI.Button(rect_button_restart,tex_restart, butstyle)) {
					AudioSource.PlayClipAtPoint(click_clip,transform.position);
					if(InterstialManager.showInterstitial(InterstialManager.KeyPoint.NEXT_LEVEL)) onCloseInterstitial = "restart";
					else Application.LoadLevel(Application.loadedLevelName);
				} 
				
			}else{
				// Tutorial
				if(intents_left > 0)
					showTutorialText();
            }
		}

		// The remove-ads button is offered only in lite, non-isChinos builds while the banner is
		// showing and ads are not removed.
		if(!mobileIntegration.adsRemoved && !bannerHidden)
		if(!GlobalData.isChinos) if(GlobalData.isLite) {
			
			buttonstyle.normal.background = (Texture2D)tex_button_close_ads;
			
			GUI.DrawTexture(rect_remove_ads,tex_close_ads);
			if(GUI.Button(rect_remove_ads_button,string.Empty,buttonstyle)) {
				if(LevelSelection.coins_manager.GetPoints() >= LevelSelection.REMOVE_ADS_COST) {
					
					mobileIntegration.removeAds();
				
					LevelSelection.coins_manager.SpendPoints(LevelSelection.REMOVE_ADS_COST);

					
				}else{
					InAppPayments.is_enabled = true; // show IAP window
				}
			}
		}
		}
	}

	public void GoToNextLevel()
	{
		Banners.hideAd();

		// After the last level of a world, worlds 0 to 3 load that world's "final" scene; every
		// other case goes through MainMenu.loadNextLevel.
		if (MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld])
		{
			if (MainMenu.currentWorld <= 3)
			{
				Application.LoadLevel(LevelSelection.LevelPath[MainMenu.currentWorld] + "final");
			}
			else
			{
				MainMenu.loadNextLevel();
			}
		}
		else
		{
			MainMenu.loadNextLevel();
		}
	}
	
	/// <summary>
	/// Lays the counters out right to left from pos = 1. Each group moves pos left by its own width
	/// before drawing: gold by 0.15, TNT by 0.09, each passenger color by 0.11 and stars by 0.11.
	/// So gold, TNT and one color put the star counter at 0.54.
	/// </summary>
	public void showHUD()
	{
		Rect rect = new Rect();

		bool first = true;

		float pos = 1;

		int i;

		showBG3(1);
		
		if(targetMoney > 0) {
			if(first) {
				pos -= 0.15f;
				first = false;
			}
			
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width*pos,0,Screen.width*0.19f,Screen.height*0.2f,30,gold_earned + "/" + targetMoney);
			
			rect = new Rect(Screen.width*(pos-0.055f),0,Screen.width*0.05f,Screen.width*0.05f);
			buttonstyle.normal.background = (Texture2D)tex_gold;
			// The button only draws the icon; its click result is ignored.
			GUI.Button(rect,string.Empty,buttonstyle);
			
			first = true;
		}
		
		if(has_tnt) {
			if(first) {
				pos -= 0.09f;
				first = false;
			}
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width*pos,0,Screen.width*0.1f,Screen.height*0.2f,30,"" + num_tnt_restantes);
			
			rect = new Rect(Screen.width*(pos-0.065f),-Screen.width*0.01f,Screen.width*0.06f,Screen.width*0.06f);
			buttonstyle.normal.background = (Texture2D)tex_bomb;
			GUI.Button(rect,string.Empty,buttonstyle);
			
			first = true;
		}
		
		for(i=0;i<4;i++) if(targetPassengers[i] > 0) {
			if(first) {
				pos -= 0.11f;
				first = false;
			}
			
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width*pos,0,Screen.width*0.1f,Screen.height*0.2f,30,passengers_earned[i] + "/" + targetPassengers[i]);
			
			// The passenger icon's width is 150/230 of its height, keeping the icon's aspect.
			rect = new Rect(Screen.width*(pos-0.04f),Screen.width*0.002f,Screen.width*0.045f*150/230,Screen.width*0.045f);
			buttonstyle.normal.background = (Texture2D)tex_passengers[i];
			GUI.Button(rect,string.Empty,buttonstyle);
			
			first = true;
		}
		
		if(first) {
			pos -= 0.11f;
			first = false;
		}
		
		// The same formula as the results screen, shown live so the player sees stars drop with
		// each extra click.
		int stars = 3 + (minClicks - num_clicks);
		if(stars < 0) stars = 0;
		
		if(stars > 3) stars = 3;
		
		MainMenu.default_anchor = TextAnchor.UpperLeft;
		MainMenu.showLabel(Screen.width*pos,0,Screen.width*0.1f,Screen.height*0.2f,30,"" + stars);
		 
		rect = new Rect(Screen.width*(pos-0.045f),Screen.width*0.004f,Screen.width*0.04f,Screen.width*0.04f);
		buttonstyle.normal.background = (Texture2D)tex_star;
		GUI.Button(rect,string.Empty,buttonstyle);
	}

	public void showBGTutorialBottom() {
		buttonstyle.normal.background = (Texture2D)tutorial_tex;
		GUI.Box (rect_tutorial_bottom, string.Empty, buttonstyle);
	}
	
	public void showBG()
	{
		buttonstyle.normal.background = (Texture2D)tex_bg;
		GUI.Box (rect_bg, string.Empty, buttonstyle);
	}
	
	/// <summary>
	/// Tints the backdrop black at 55% of alpha, then leaves GUI.color white at that alpha, so
	/// labels drawn next share the fade.
	/// </summary>
	public void showBG2(float alpha)
	{
		GUI.color = new Color(0,0,0,0.55f*alpha);
		buttonstyle.normal.background = (Texture2D)tex_ready;
		GUI.Box (rect_bg2, string.Empty, buttonstyle);
		
		GUI.color = new Color(1,1,1,alpha);
	}
	
	public void showBG3(float alpha)
	{
		GUI.color = new Color(0,0,0,0.55f*alpha);
		buttonstyle.normal.background = (Texture2D)tex_ready3;
		GUI.Box (rect_bg3, string.Empty, buttonstyle);
		
		GUI.color = new Color(1,1,1,alpha);
	}
	
	/// <summary>
	/// forced skips the tries check and is used for solution playback. A normal start needs at
	/// least one try left.
	/// </summary>
	public void startLevel(bool forced) {
		if(intents_left > 0 || forced) {
			if(GlobalData.isLite || GlobalData.notGeniune) if(!bannerHidden) {
				bannerHidden = true;
				Banners.hideAd();
			}
			
			AudioSource.PlayClipAtPoint(ding_clip,transform.position);

			Time.timeScale = timeScale;
			state = 1;
			
			start_time = Time.realtimeSinceStartup; // save the time to start
			
			// A try is spent on every start except playback, floored at 0: for example 8 becomes
			// 7, and at 0 the no_tries logro is set.
			if(!solucion_activa) intents_left = Mathf.Max(intents_left - 1,0);
			
			PlayerPrefs.SetInt("intents_left_" + Application.loadedLevelName,intents_left);
			
			if(intents_left == 0) Logros.setLogro(Logros.no_tries);
			
			// The start time is saved on every start, so the 1800-second refill window counts from
			// the last attempt.
			PlayerPrefs.SetString("intentsLeftLastTime_" + Application.loadedLevelName,System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
			
			if(GameServicesBase.isLoggedGames()) {
				int tries_total = PlayerPrefs.GetInt("total_tries",0);
				tries_total ++;
				
				PlayerPrefs.SetInt("total_tries",tries_total);
				// total_tries keeps rising; each addLogro call is made only up to its own limit of
				// 15, 120 or 600.
				if(tries_total <= 15) Logros.addLogro(Logros.play_10,1,tries_total,10);
				if(tries_total <= 120) Logros.addLogro(Logros.play_100,1,tries_total,100);
				if(tries_total <= 600) Logros.addLogro(Logros.play_500,1,tries_total,500);
				
			}
			
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// The hint panel takes over while showing_hint is set: it draws no READY overlay and never
	/// starts the level until its next button clears the flag.
	/// </summary>
	public void showReadyButton(bool click,float alpha) {
		
		if(showing_hint){
			GUI.enabled = true;
			
			GUI.color = new Color(0,0,0,0.75f);
			
			buttonstyle.normal.background = (Texture2D)tex_bg;			
			GUI.Box (rect_bg, string.Empty, buttonstyle);
			
			GUI.color = new Color(1,1,1,1);
			
			float desp = 0.2f;
			MainMenu.showLabel(Screen.width*desp,Screen.height*desp,Screen.width*(1-2*desp),Screen.height*(1-3*desp),36*LocaleManager.sizeFactor,LocaleManager.getLiteral("ONLY_ONE_TRY_LEFT"));
			
			buttonstyle.normal.background = (Texture2D)tex_next;
			
            if(GUI.Button(rect_next,string.Empty,buttonstyle)) {
				AudioSource.PlayClipAtPoint(click_clip,transform.position);
				showing_hint = false;
			}
			
		}else{
		
		showBG2(alpha);
		
		if(Input.GetMouseButton(0)) {
			// Any held mouse press counts, anywhere on screen, as long as the caller left click
			// true.
			if(click) startLevel(false);
		} // Level says "READY"
		
		// The label's alpha pulses between 0 and 1 with a period of 2π/6, about 1.05 s.
		float f = (1+Mathf.Cos(Time.realtimeSinceStartup*6))/2;
						
		GUI.color = new Color(1,1,1,f);
		
		
		string label = string.Empty;
		// With no tries left the prompt changes to NEED_TRAINS, and startLevel refuses the press.
		if(intents_left > 0) label = LocaleManager.getLiteral("READY");
		else label = LocaleManager.getLiteral("NEED_TRAINS");
		MainMenu.default_anchor = TextAnchor.LowerCenter;
		
		MainMenu.showLabel(0,0,Screen.width,Screen.height*0.8f,45*LocaleManager.sizeFactor,label);
		
		GUI.color = new Color(1,1,1,1);
		
		if(true) {
			MainMenu.default_anchor = TextAnchor.UpperLeft;
			MainMenu.showLabel(Screen.width*0.02f,0,rect_bg2.width,rect_bg2.height*0.8f,30*LocaleManager.sizeFactor,LocaleManager.getLiteral("NIVEL_NUMBER","nivel",""+MainMenu.currentLevel));
		}
		}
	}
	
	/// <summary>
	/// Static so createTutorialText can be called without an instance. tutorial_rect is only sized
	/// by Start, so that must run first.
	/// </summary>
	[System.NonSerialized] public static string tutorial_text;
	[System.NonSerialized] public static Rect tutorial_rect;
	[System.NonSerialized] public static Rect tutorial_rect_original;
	[System.NonSerialized] public static Texture tutorial_tex;
	
	[System.NonSerialized] public static Rect tutorial_img_rect2;
	[System.NonSerialized] public static Rect tutorial_img_rect2_original;
	
	[System.NonSerialized] public static float tutorial_time;
	[System.NonSerialized] public static bool tutorial_on = false;
	
	[System.NonSerialized] public static Texture tutorial_img;
		
	public static void createTutorialText(string t) {
		createTutorialText(t,null);
	}
	
	/// <summary>
	/// The image height equals the panel height and its width keeps the texture's aspect. It sits
	/// 1% in from the left and is raised by 20% of the panel height.
	/// </summary>
	public static void createTutorialText(string t,Texture i) {
		if(i!=null) {
			tutorial_img_rect2 = new Rect(tutorial_rect.xMin + tutorial_rect.width*0.01f,tutorial_rect.yMin - tutorial_rect.height*0.2f,tutorial_rect.height*1*i.width/i.height,tutorial_rect.height*1);
			tutorial_img_rect2_original = new Rect(tutorial_rect.xMin + tutorial_rect.width*0.01f,tutorial_rect.yMin - tutorial_rect.height*0.2f,tutorial_rect.height*1*i.width/i.height,tutorial_rect.height*1);
		
			tutorial_img = i;
		}else{
			tutorial_img = null;
		}
		tutorial_text = t;
		// Stamps the real time so showTutorialText can fade the panel in and then drop it.
		tutorial_time = Time.realtimeSinceStartup;
		tutorial_on = true;
	}
	
	public static void destroyTutorial() {
		tutorial_on = false;
	}
	
	public static void showTutorialText() {
		if(tutorial_on) {
			float desp = 0;
			// While a banner is visible, the panel is lifted 10 pixels above it; otherwise it
			// returns to the position Start computed.
			if(AdMob.isBannerVisible()) {
				desp = Banners.getAdHeight();
				tutorial_rect.y = Screen.height-desp-tutorial_rect.height-10;
			}else{
				tutorial_rect = tutorial_rect_original;
			}
			
			// The panel fades in over the first second (alpha equals elapsed time) and switches
			// itself off after 5 s.
			float time = Time.realtimeSinceStartup - tutorial_time;
			
			if(time < 1) { // Fade in
				float alpha = time;
				GUI.color = new Color(1,1,1,alpha);
			}
			
			if(time > 5) tutorial_on = false;
			
			GUI.DrawTexture(tutorial_rect,tutorial_tex);
			if(tutorial_img!=null){
				MainMenu.showLabel(tutorial_rect.x + tutorial_rect.width*0.1f,tutorial_rect.y,tutorial_rect.width*0.9f,tutorial_rect.height,34*LocaleManager.sizeFactor,tutorial_text);
				
				GUI.DrawTexture(tutorial_img_rect2, tutorial_img); // tutorial image
			} else MainMenu.showLabel(tutorial_rect.x,tutorial_rect.y,tutorial_rect.width,tutorial_rect.height,34*LocaleManager.sizeFactor,tutorial_text);
		}
	}

	/// <summary>
	/// Applies only to lite builds outside isChinos. On each pass it refreshes the refill window
	/// and draws either the life icons or a countdown.
	/// </summary>
	public void showIntents()
	{
		if(GlobalData.isChinos) return;
		if(GlobalData.isLite == false) return;
		
		string tiempo_restante = string.Empty;
		
		double seconds = (System.DateTime.Now - last_time).TotalSeconds;
		
		seconds = 1800 - seconds;
		
		// A window that has run out refills to 8 whatever the count was, and removes the saved
		// timestamp so Start treats the next visit as fresh.
		if(seconds <= 0) {
			seconds = 1800;
						
			last_time = System.DateTime.Now;
					
			intents_left = 8;
			intents_left_last_time = last_time.ToString("yyyy-MM-dd H:mm:ss");
					
			PlayerPrefs.SetInt("intents_left_" + Application.loadedLevelName,8);
			PlayerPrefs.DeleteKey("intentsLeftLastTime_" + Application.loadedLevelName);
			PlayerPrefs.Save();
		}else
		if(seconds > 1800) { // if the clock has been modified
			seconds = 1800;
			last_time = System.DateTime.Now;
		}
		
		if(intents_left < 1) {
			
			// Formats the remaining time as m:ss, for example 754 s shows as 12:34.
			int minutes = (int)Mathf.Floor((float)seconds/60);
			seconds -= minutes*60;
			int secs = (int)Mathf.Floor((float)seconds);
			
			tiempo_restante = LocaleManager.getLiteral("REFILL_TIME") + minutes + ":" + (secs<10? "0":"") + secs;
			
			GUI.DrawTexture(intents_rects[0],tex_intent_no,ScaleMode.ScaleToFit);
		}else{
			
			Texture tex = null;
						
			for(int i=0;i<intents_rects.Length;i++) {
				// The first intents_left slots show a full life and the rest an empty one; 99999
				// fills all eight.
				if(intents_left > i) tex = tex_intent_yes;
				else tex = tex_intent_no;
				
				GUI.DrawTexture(intents_rects[i],tex,ScaleMode.StretchToFill);
			}
			
		}
		
		MainMenu.default_anchor = TextAnchor.UpperLeft;
		MainMenu.showLabel(Screen.width*0.23f,5,rect_bg2.width,rect_bg2.height*0.8f,30*LocaleManager.sizeFactor,tiempo_restante);
	}
	
	public void awardLevelCoins(int num)
	{
		// Only starts the "+N" animation that showCoins plays; the coins themselves go to the
		// manager at once.
		awarded_coins = num;
		awarded_coins_time = Time.realtimeSinceStartup;
		LevelSelection.coins_manager.AwardPoints(awarded_coins);
	}
	
	/// <summary>
	/// Returns true when the buy button was pressed on this pass, which opens the shop and hides
	/// the banner. Callers use it to block other input.
	/// </summary>
	public bool showCoins()
	{
		Rect rect = new Rect();

		float px = 0.62f;

		if(GlobalData.isChinos) return false;
		if(!LevelSelection.usesCoins) return false;
				
		bool res = false;
		
		showBG3(1);
		
		rect = new Rect(Screen.width*(px-0.055f),Screen.height*0.005f,Screen.width*0.05f,Screen.width*0.05f);
		GUI.DrawTexture(rect,tex_gold,ScaleMode.StretchToFill);
		
		MainMenu.default_anchor = TextAnchor.UpperLeft;
		MainMenu.showLabel(Screen.width*px,0,Screen.width*0.2f,Screen.height*0.2f,30,MainMenu.formatNumber(string.Empty + LevelSelection.coins_manager.GetPoints()));
		
		butstyle.normal.background = (Texture2D)tex_level_complete;
		
		if(GUI.Button(rect_buy,string.Empty, butstyle)) {
			
			AudioSource.PlayClipAtPoint(click_clip,transform.position);
			InAppPayments.is_enabled = true;
			res = true;
			
			Banners.hideAd();
		}
		
		MainMenu.showLabel(rect_buy.x,rect_buy.y+rect_buy.height*0.4f,rect_buy.width * 0.9f,rect_buy.height*0.5f,28*LocaleManager.sizeFactor,LocaleManager.getLiteral("BUY"));
		
		// Cleared so the butstyle buttons drawn later (levels, restart, next) show only their own
		// texture.
		butstyle.normal.background = null;
		
		if(awarded_coins > 0) {
	
			float t = Time.realtimeSinceStartup - awarded_coins_time;
			Color color;
			
			// The label rises, grows from size 30 to 60 over 3 s, and fades out between 2.5 and 3
			// s with alpha (3 - t) * 2, for example 0.5 at 2.75 s.
			if(t > 2.5f) {
				float alpha = (3-t)*2;
				color = GUI.color;
				color.a = alpha;
				GUI.color = color;
			}
			
			MainMenu.default_anchor = TextAnchor.UpperCenter;
			MainMenu.showLabel(Screen.width*(px-0.1f+0.01f*Mathf.Cos(t*10)),Screen.height*0.2f - Screen.height*0.2f*(t/3),Screen.width*0.2f,Screen.height*0.2f,30+30*t/3,("+"+MainMenu.formatNumber(string.Empty+awarded_coins)));
			
			color = GUI.color;
			color.a = 1;
			GUI.color = color;
			
			if(t > 3) awarded_coins = 0;
		}
						
		return res;
	}
	
	public void OnApplicationPause()
	{
		// Leaving the app mid-level pauses it, unless the focus was lost to a resume interstitial.
		// That flag is cleared when the focus comes back.
		if(state==1 && !is_interstitial_pause) { // In process
			is_interstitial_pause = false;
			Time.timeScale = 0f;
			state = 2;
			time_pause = Time.realtimeSinceStartup;
		}
	}
	
	public void OnApplicationFocus(bool foc )
	{
		// An interstitial takes focus away, so regaining focus is when the pending "next" or
		// "restart" runs.
		if(foc && onCloseInterstitial!=string.Empty) interstitialDidHid();
		if(foc) is_interstitial_pause = false;
	}
	
	public void interstitialDidShow()
	{
	}
	
	/// <summary>
	/// Values other than "next" and "restart" only hide the banner.
	/// </summary>
	public void interstitialDidHid()
	{
		Banners.hideAd();
		
		if(onCloseInterstitial=="next") GoToNextLevel(); else
		if(onCloseInterstitial=="restart") Application.LoadLevel(Application.loadedLevelName);
	}

	public void cameraWin()
	{	
		// Picks the first locomotive with color > 0 that has arrived. If none is found,
		// winning_train stays null when passed on.
		GameObject winning_train = null;

		foreach(GameObject train in trains)
		{
			TrainMovement t = train.GetComponent<TrainMovement>(); // Search for the train or wagon component

			if(t.color > 0 && !t.is_wagon && t.finalizado) {
				winning_train = train;
				break;
			}
		}
		
		goToTrain(winning_train);
	}

	public void goToTrain(GameObject train)
	{
	}
}

/*
 * Runs the game's front end as one MonoBehaviour driven by a static integer state: splash (0),
 * fading welcome (1), main menu (2), world carousel (3), level grid (4), preview and warning
 * screens (5, 6), coin screen (7), unlock offer (8) and credits (9, with 10 starting them). Start
 * loads textures and styles and derives most rectangles from the screen size. Update counts
 * frames, handles the Android back key and turns drags into carousel snaps. OnGUI draws the
 * current state and cross-fades from last_state, timed from time_start. The state, carousel
 * position and chosen world and level are static, so they persist across scene loads and the
 * static loadNextLevel can set where the menu resumes. One modal alert, shared by many screens,
 * reports a yes or no through alerta_result and waiting_result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public partial class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Button and background textures, loaded from Resources in Start and assigned to a style's
    /// normal.background just before the GUI call that draws them.
    /// </summary>
    private Texture tex_mute;
    private Texture tex_unmute;
    private Texture tex_info;
    private Texture tex_facebook;
    private Texture tex_twitter;
    private Texture tex_gplus;
    private Texture tex_playbg;
    private Texture tex_pausebg;
    private Texture tex_logo;
    private Texture tex_next;
    private Texture tex_play;
    private Texture tex_no;
    private Texture tex_preview;
    private Texture tex_candau;
    private Texture tex_lite;
    private Texture tex_full_version;
    private Texture tex_1_era;
    private Texture tex_2_eras;
    private Texture tex_get_free;
    private Texture tex_unlock;
    private Texture tex_recover;
    private Texture tex_coins;
    private Texture tex_new_levels;
    private Texture tex_game_center;
    private Texture tex_game_services;
    private Texture tex_game_achievements;
    private Texture tex_game_leaderboards;
    private Texture tex_game_logout;
    private Texture tex_more_games;
    private Texture tex_ready3;
    private Texture tex_renmetra;
    private Texture tex_welcome;
    /// <summary>
    /// Screen-space rectangles computed from Screen.width and Screen.height, mostly in Start, so
    /// the layout follows the resolution at that moment; a few are moved or resized later while
    /// drawing.
    /// </summary>
    private Rect rect_button_mute;
    private Rect rect_button_info;
    private Rect rect_button_facebook;
    private Rect rect_button_twitter;
    private Rect rect_button_gplus;
    private Rect rect_button_game_center;
    private Rect rect_button_game_services;
    /// <summary>
    /// Rest size and position of the game services button; drawMainMenu resizes the live
    /// rect_button_game_services around these values every frame, so they must keep their Start
    /// values.
    /// </summary>
    private float rect_button_game_services_main_w;
    private float rect_button_game_services_main_h;
    private float rect_button_game_services_main_x;
    private float rect_button_game_services_main_y;
    private Rect rect_button_achievements;
    private Rect rect_button_leaderboards;
    private Rect rect_button_logout;
    private Rect rect_button_play;
    private Rect rect_logo;
    private Rect rect_next;
    private Rect rect_preview;
    private Rect rect_ok;
    private Rect rect_no;
    private Rect rect_levels;
    private Rect rect_more_games;
    private Rect rect_lite;
    private Rect rect_full_version;
    private Rect rect_full;
    private Rect rect_renmetra;
    private Rect rect_welcome;
    /// <summary>
    /// buttonstyle has its background swapped before nearly every button it draws, so whichever
    /// texture was assigned last is what the next button shows.
    /// </summary>
    private GUIStyle buttonstyle;
    private GUIStyle playbuttonstyle;
    private GUIStyle logostyle;
    /// <summary>
    /// 1 when sound is on, 0 when muted; stored as the GameAudio preference and mirrored into
    /// AudioListener.volume and AudioListener.pause.
    /// </summary>
    private int audio_active;
    /// <summary>
    /// Current screen of the menu state machine; static, so it persists across scene loads and
    /// loadNextLevel can set it before the menu is drawn again.
    /// </summary>
    [NonSerialized]
    private static int state;
    /// <summary>
    /// Screen the menu came from; OnGUI uses it to pick the slide direction and the fade of each
    /// transition.
    /// </summary>
    [NonSerialized]
    private static int last_state;
    /// <summary>
    /// Real time at which the current state or transition began; fades, timeouts, the back-key
    /// throttle and the padlock animation all measure from it.
    /// </summary>
    [NonSerialized]
    private static float time_start;
    private Texture[] tex_worlds;
    /// <summary>
    /// bw, bh, bm2 and bm3 are scratch layout sizes that Start, drawWorldSelection,
    /// drawLevelSelection and setScoreImages rewrite as they go.
    /// </summary>
    private float bw;
    /// <summary>
    /// Gap between carousel cards and the margin around the back button; it is static because the
    /// static loadNextLevel reads it. drawLevelSelection overrides it while drawing and puts it
    /// back.
    /// </summary>
    [NonSerialized]
    private static float bm;
    private float bh;
    private float bm2;
    private float bm3;
    /// <summary>
    /// Width of one carousel card; bw_w + bm is the pitch between card positions used for snapping
    /// and scrolling. At 1280 by 720, bm is 21.6 and bw_w is (1280 − 108) / 1.8 ≈ 651, a pitch of
    /// about 673.
    /// </summary>
    [NonSerialized]
    private static float bw_w;
    private Texture tex_level_complete;
    private Texture tex_level_blocked;
    private Texture tex_level_blocked_grey;
    private Texture tex_star;
    private Texture tex_backbutton;
    private Rect rect_level;
    private Rect rect_star;
    private Rect rect_button_back;
    private Rect rect_bg;
    private Rect rect_bg3;
    private GUIStyle levelbuttonstyle;
    private GUIStyle starstyle;
    /// <summary>
    /// A next_level above 0 starts the fade to black that ends in loading that level;
    /// next_level_time is when the fade began.
    /// </summary>
    private int next_level;
    private float next_level_time;
    /// <summary>
    /// Zero-based world index and one-based level number chosen in the menu; loadLevel and
    /// loadNextLevel build scene names from them.
    /// </summary>
    [NonSerialized]
    public static int currentWorld;
    [NonSerialized]
    public static int currentLevel;
    /// <summary>
    /// scrollOffset is the settled carousel offset in pixels, 0 for the first card and negative for
    /// later ones; scrollCurrent is the live drag distance; scrollDest is the snap target
    /// scrollOffset eases toward.
    /// </summary>
    [NonSerialized]
    private static float scrollOffset;
    [NonSerialized]
    private static float scrollCurrent;
    private float scrollStart;
    private bool scrolling;
    [NonSerialized]
    private static float scrollDest;
    /// <summary>
    /// Card the carousel last snapped to, stored as zero or a negative number, so the third card is
    /// -2.
    /// </summary>
    private static float lastCw;
    private AudioClip click_clip;
    private AudioClip error_clip;
    /// <summary>
    /// State of the single modal alert: alerta_buttons picks yes/no over one continue button,
    /// alerta_result holds the answer, waiting_result asks drawMainMenu or drawLevelSelection to
    /// act once the alert closes, and alerta_join_google marks the sign-in prompt.
    /// </summary>
    private bool alerta_visible;
    private string alerta_text;
    private bool alerta_buttons;
    private bool alerta_result;
    private bool alerta_waiting;
    private float alerta_time_start;
    private bool alerta_join_google;
    /// <summary>
    /// Set once the level fade reaches full black, so preloadLevel runs only once while the black
    /// overlay keeps being drawn.
    /// </summary>
    private bool all_black;
    private bool waiting_result;
    [NonSerialized]
    private static bool show_preview_full;
    [NonSerialized]
    public static bool world_unlocked;
    /// <summary>
    /// World last tapped in the carousel; the coin screen's unlock button returns to it. It stays
    /// -1 until a world is tapped.
    /// </summary>
    [NonSerialized]
    private static int world_selected_to_purchase = -1;
    [NonSerialized]
    private static bool promo_shown;
    private Texture txtBanner;
    private Rect rectBanner;
    private Rect rectTextBanner;
    private int correctInit;
    [NonSerialized]
    private static string mile_separator;
    /// <summary>
    /// Every updateInterval seconds of real time, Update copies the frame count into fps and resets
    /// it, so fps is the number of frames in the last full interval.
    /// </summary>
    private int frames;
    private int fps;
    private float updateInterval = 1f;
    private double lastInterval;
    private bool oneTimeFillIOSGoogleImages;
    private bool oneTimeLoadGCData;
    private float credits_time;
    /// <summary>
    /// Parallel to credits: drawCredits shows titles[current] above credits[current], both passed
    /// through LocaleManager.getLiteral, so the two arrays need the same length; startAnimComplete
    /// wraps the index at credits.Length.
    /// </summary>
    private string[] titles = new string[]
    {
        string.Empty, "GAME_DESIGN", "PROGRAMMING", "2D_ART", "3D_art", "SOUND_EFFECTS", "MUSIC", "QA_TESTERS",
        "MARKETING", "COMMUNITY_SUPPORT", string.Empty, string.Empty
    };
    private string[] credits = new string[]
    {
        "RENMETRA_PRODUCTION", "Tom Ashdown & Leo Brandt", "Leo Brandt, Nina Holt, Oscar Wendel & Ivan Rusk",
        "Hugo Marsh", "Felix Dorn", "Simon Kettle", "Simon Kettle", "Carl Ember, Emil Stroud & Greta Lowe",
        "Victor Lane", "Greta Lowe & Ada Fenwick", "POWERED_UNITY", "2012 U-Play online"
    };
    /// <summary>
    /// Credit animation values written by the iTween callbacks: anim_alpha fades the credit text,
    /// current is the entry shown and next the one that replaces it.
    /// </summary>
    private float anim_pos;
    private float anim_alpha;
    private int current;
    private int next;
    /// <summary>
    /// Label style shared by every showLabel call; created on first use and given the pending
    /// alignment on each call.
    /// </summary>
    [NonSerialized]
    public static GUIStyle textstyle;
    /// <summary>
    /// Asset bundle request in progress; null before StartDownload runs and again after a
    /// successful download.
    /// </summary>
    private WWW download;
    [NonSerialized]
    private static AssetBundle assetBundle;
    private bool isAssetCached;
    /// <summary>
    /// googleScores holds the parsed entries of the levels leaderboard and googleImages the icons
    /// built from them; googleImages stays null until setScoreImages runs, and drawLevelSelection
    /// keeps calling startGoogleScores while it is null.
    /// </summary>
    public Array googleScores;
    public ArrayList googleImages;
    /// <summary>
    /// World whose padlock fades out on the carousel after it becomes reachable; -1 when there is
    /// none.
    /// </summary>
    [NonSerialized]
    private static int unlocking_level = -1;
    [NonSerialized]
    private static bool firstTime = true;
    /// <summary>
    /// One-shot alignment and colour for the next showLabel call, which resets them to MiddleCenter
    /// and white afterwards.
    /// </summary>
    [NonSerialized]
    public static TextAnchor default_anchor = TextAnchor.MiddleCenter;
    [NonSerialized]
    public static Color default_color = Color.white;

    /// <summary>
    /// Shows the modal alert with the given text. It leaves alerta_buttons unchanged, so a caller
    /// that wants yes/no sets it around this call.
    /// </summary>
    public virtual void createAlerta(string text)
    {
        alerta_text = text;
        alerta_visible = true;
    }

    /// <summary>
    /// Hides the alert and clears alerta_buttons, so the next alert defaults to a single continue
    /// button unless its caller sets it again.
    /// </summary>
    public virtual void closeAlerta()
    {
        alerta_visible = false;
        alerta_buttons = false;
    }

    /// <summary>
    /// Draws the alert over everything OnGUI drew before it: a dimmed panel, the wrapped text, then
    /// a full-screen window holding the buttons. It turns GUI.enabled back on first, since OnGUI
    /// disables input for the screens underneath while the alert is visible.
    /// </summary>
    public virtual void showAlerta()
    {
        if (alerta_visible)
        {
            GUI.enabled = true;

            // Black at 75% alpha turns the pause background into a dim panel; the colour goes back
            // to opaque white before the text is drawn.
            GUI.color = new Color(0, 0, 0, 0.75f);

            buttonstyle.normal.background = (Texture2D) tex_pausebg;
            GUI.Box(rect_bg, string.Empty, buttonstyle);
            GUI.color = new Color(1, 1, 1, 1);
            // A relsize of 0.2 places the text box 20% in from the left and top, 60% of the screen
            // wide and 40% of it tall.
            float relsize = 0.2f;
            showLabel(Screen.width * relsize, Screen.height * relsize, Screen.width * (1 - (2 * relsize)),
                Screen.height * (1 - (3 * relsize)), 40 * LocaleManager.sizeFactor, alerta_text);
            // The window's own background is cleared so only the buttons inside it appear.
            buttonstyle.normal.background = null;

            // The window covers the whole screen from (0, 0), so the button rectangles used in
            // showAlertaWindow line up with screen coordinates.
            GUI.Window(0, new Rect(0, 0, Screen.width, Screen.height), showAlertaWindow, string.Empty, buttonstyle);
        }
    }

    /// <summary>
    /// Window callback for the alert: a single continue button when alerta_buttons is false,
    /// otherwise yes at rect_ok and no at rect_no. Either answer closes the alert; callers watching
    /// waiting_result then read alerta_result.
    /// </summary>
    public virtual void showAlertaWindow(int windowID)
    {
        if (!alerta_buttons)
        {
            buttonstyle.normal.background = (Texture2D)tex_next;
            if (GUI.Button(rect_next, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                closeAlerta();
            }
        }
        else
        {
            buttonstyle.normal.background = (Texture2D)tex_play;
            if (GUI.Button(rect_ok, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);

                alerta_result = true;

                closeAlerta();
            }

            buttonstyle.normal.background = (Texture2D)tex_no;
            if (GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);

                alerta_result = false;

                closeAlerta();
            }
        }
    }

    /// <summary>
    /// Loads the locale, audio setting, textures and styles, then lays out the menu from the
    /// current screen size. Several rectangles take their height from a texture's aspect ratio, so
    /// each texture is loaded before its rectangle. bw and bm are overwritten several times here,
    /// leaving bm at 3% of the height as the carousel gap.
    /// </summary>
    public virtual void Start()
    {
        TapjoyPlugin.GetTapPoints();
        LocaleManager.loadCurrentLocale();
        MainMenu.mile_separator = LocaleManager.getLiteral("mile_separator");

        Application.targetFrameRate = 30;

        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches the main thread to the Java VM on Android before the plugin calls further
            // down.
            AndroidJNI.AttachCurrentThread();
        }

        // When the menu is entered again (state above 0) in the lite build, music starts at once;
        // from state 0 it starts later, with a delay, when the splash moves to state 1.
        if (GlobalData.isLite && (MainMenu.state > 0))
        {
            audio.Play();
        }

        click_clip = (AudioClip)Resources.Load("Audio/click", typeof(AudioClip));
        error_clip = (AudioClip)Resources.Load("Audio/error", typeof(AudioClip));

        // GameAudio defaults to 1, so sound is on until the player mutes it.
        audio_active = PlayerPrefs.GetInt("GameAudio", 1);

        if (audio_active == 0)
        {
            AudioListener.volume = 0;
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.volume = 1f;
            AudioListener.pause = false;
        }

        tex_info = (Texture)Resources.Load("Buttons/info");
        tex_mute = (Texture)Resources.Load("Buttons/mute");
        tex_unmute = (Texture)Resources.Load("Buttons/unmute");
        tex_facebook = (Texture)Resources.Load("Buttons/facebook");
        tex_twitter = (Texture)Resources.Load("Buttons/twitter");
        tex_gplus = (Texture)Resources.Load("Buttons/plus");
        tex_game_center = (Texture)Resources.Load("Buttons/game_center");
        tex_game_services = (Texture)Resources.Load("Buttons/games_controller_green");
        tex_game_achievements = (Texture)Resources.Load("Buttons/games_achievements_green");
        tex_game_leaderboards = (Texture)Resources.Load("Buttons/games_leaderboards_green");
        tex_game_logout = (Texture)Resources.Load("Buttons/logout");
        tex_next = (Texture)Resources.Load("Buttons/next");
        tex_play = (Texture)Resources.Load("Buttons/play");
        tex_no = (Texture)Resources.Load("Buttons/no");
        tex_preview = (Texture)Resources.Load("Textures/final_demo");
        tex_candau = (Texture)Resources.Load("Buttons/candau");

        tex_ready3 = (Texture)Resources.Load("Textures/ready_bg3");
        // Height that keeps the texture's aspect at half the screen width; the rectangle takes the
        // right half of the screen and is pushed up by 45% of its own height.
        var alto_bg3 = (Screen.width*0.5f)*tex_ready3.height/tex_ready3.width;
        rect_bg3 = new Rect(Screen.width - (Screen.width*0.5f), -alto_bg3*0.45f, Screen.width*0.5f, alto_bg3);

        tex_more_games = (Texture)Resources.Load("Buttons/unlock_era");
        // The more-games button is 40% of the width, starting at 30%, with its bottom edge half
        // its own height above the screen bottom.
        var alto_more_games = Screen.width*0.4f*tex_more_games.height/tex_more_games.width;
        rect_more_games = new Rect(Screen.width*0.3f, Screen.height - (alto_more_games*1.5f), Screen.width*0.4f,
            alto_more_games);

        tex_pausebg = (Texture)Resources.Load("Textures/pause_bg");

        tex_playbg = (Texture)Resources.Load("Buttons/playbg");
        tex_logo = (Texture)Resources.Load("Buttons/logo_tc");
        tex_renmetra = (Texture)Resources.Load("Textures/renmetra");
        tex_welcome = (Texture)Resources.Load("Textures/welcome");

        tex_1_era = (Texture)Resources.Load("Buttons/1_era");
        tex_2_eras = (Texture)Resources.Load("Buttons/2_eras");
        tex_get_free = (Texture)Resources.Load("Buttons/get_free");
        tex_unlock = (Texture)Resources.Load("Buttons/unlock_era");
        tex_recover = (Texture)Resources.Load("Buttons/recover");
        tex_coins = (Texture)Resources.Load("Buttons/gold");
        tex_new_levels = (Texture)Resources.Load("Buttons/new_levels");

        // drawWorldSelection sets this rectangle's position and size before each use.
        rect_levels = new Rect(0, 0, 1, 1);

        // 10% border on each side; the height keeps pause_bg's aspect at 80% of the screen width.
        var bord = 0.1f;
        rect_bg = new Rect(Screen.width*bord, Screen.height*bord, Screen.width*(1 - (2*bord)),
            (Screen.width*(1 - (2*bord)))*tex_pausebg.height/tex_pausebg.width);
        var i = 0;

        // One card texture per world; LevelCount and LevelButton are indexed alike.
        tex_worlds = new Texture[LevelSelection.LevelCount.Length];
        for (i = 0; i < LevelSelection.LevelCount.Length; i++)
            tex_worlds[i] = (Texture)Resources.Load("Worlds/" + LevelSelection.LevelButton[i]);

        // Mute sits in the bottom-left corner with info above it, both 15% of the screen height
        // square with 1.5% margins.
        bw = Screen.height*0.15f;
        bm = Screen.height*0.015f;
        rect_button_mute = new Rect(bm, Screen.height - bw - bm, bw, bw);
        rect_button_info = new Rect(bm, Screen.height - bw*2 - bm*2, bw, bw);

        bw = Screen.height*0.15f;
        bm = Screen.height*0.015f;
        // Social and game centre buttons run leftward from the bottom-right corner: at 720 pixels
        // high bw is 108 and bm 10.8, so each button sits another 118.8 pixels to the left.
        rect_button_facebook = new Rect(Screen.width - bw - bm, Screen.height - bw - bm, bw, bw);
        rect_button_twitter = new Rect(Screen.width - 2*(bw + bm), Screen.height - bw - bm, bw, bw);
        rect_button_gplus = new Rect(Screen.width - 3*(bw + bm), Screen.height - bw - bm, bw, bw);
        rect_button_game_center = new Rect(Screen.width - 4*(bw + bm), Screen.height - bw - bm, bw, bw);
        // Achievements, leaderboards and logout stack down the left edge from the top, one button
        // plus a margin apart.
        rect_button_achievements = new Rect(bm, bm, bw, bw);
        rect_button_leaderboards = new Rect(bm, bw + bm*2, bw, bw);
        rect_button_logout = new Rect(bm, bw*2 + bm*3, bw, bw);

        // Splash and welcome images span the full width, take their height from their aspect ratio
        // and are centred vertically.
        float anchouplay = Screen.width;
        var altouplay = anchouplay*tex_renmetra.height/tex_renmetra.width;
        var posupy = (Screen.height - altouplay)/2;
        rect_renmetra = new Rect(0, posupy, anchouplay, altouplay);

        altouplay = anchouplay*tex_welcome.height/tex_welcome.width;
        posupy = (Screen.height - altouplay)/2;
        rect_welcome = new Rect(0, posupy, anchouplay, altouplay);

        // Full-screen rectangle for the splash, the fade overlays and the banner backdrop.
        rect_full = new Rect(0, 0, Screen.width, Screen.height);

        buttonstyle = new GUIStyle();
        buttonstyle.normal.textColor = Color.white;
        buttonstyle.alignment = TextAnchor.MiddleCenter;

        playbuttonstyle = new GUIStyle();
        playbuttonstyle.normal.textColor = Color.white;
        playbuttonstyle.normal.background = (Texture2D)tex_playbg;
        playbuttonstyle.alignment = TextAnchor.MiddleCenter;
        playbuttonstyle.font = (Font)Resources.Load("Fonts/GLAWB");
        // The font size follows the width against an 800-pixel reference and the locale size
        // factor: 1280 wide with a factor of 1 gives round(80 × 1.6) = 128.
        playbuttonstyle.fontSize = (int) Mathf.Round((LocaleManager.sizeFactor*80f*Screen.width/800f));

        // The play button is 30% of the width and centred horizontally; its top is at 60% of the
        // height minus half its width, and Start lowers it by 7% of the height at the end.
        float anchoplay = Screen.width*0.3f;
        var altoplay = anchoplay*tex_playbg.height/tex_playbg.width;
        rect_button_play = new Rect((Screen.width/2) - (anchoplay/2), (Screen.height*0.6f) - (anchoplay/2), anchoplay,
            altoplay);

        // The game services button is half the play button's height, keeps its texture's aspect,
        // and is centred below the play button at bm plus 7% of the height; the same 7% shift is
        // applied to the play button at the end of Start.
        rect_button_game_services_main_w = altoplay*0.5f*tex_game_services.width/tex_game_services.height;
        rect_button_game_services_main_h = altoplay*0.5f;
        rect_button_game_services = new Rect(
            (rect_button_play.xMin) + (rect_button_play.width/2) - (rect_button_game_services_main_w/2),
            (rect_button_play.yMax) + bm + (Screen.height*0.07f),
            rect_button_game_services_main_w,
            rect_button_game_services_main_h);
        rect_button_game_services_main_x = rect_button_game_services.xMin;
        rect_button_game_services_main_y = rect_button_game_services.yMin;

        logostyle = new GUIStyle();
        logostyle.normal.background = (Texture2D)tex_logo;

        // The logo is 80% of the width at a 4:1 ratio, 10% in from the top-left corner.
        rect_logo = new Rect(Screen.width*0.1f, Screen.height*0.1f, Screen.width*0.8f, (Screen.width*0.8f)*1/4);

        tex_level_complete = (Texture)Resources.Load("Buttons/levelbg");
        tex_level_blocked = (Texture)Resources.Load("Buttons/levelblockbg");
        tex_level_blocked_grey = (Texture)Resources.Load("Buttons/levelblockbg_grey");
        tex_star = (Texture)Resources.Load("Buttons/star");
        tex_backbutton = (Texture)Resources.Load("Buttons/back");

        // The preview panel is 80% of the screen height, keeps the preview texture's aspect and is
        // centred.
        bh = Screen.height*0.8f;
        bw = bh*tex_preview.width/tex_preview.height;
        rect_preview = new Rect((Screen.width - bw)/2, (Screen.height - bh)/2, bw, bh);

        // From here bw is 9% of the width and bm 3% of the height; the back, continue, yes and no
        // buttons are sized from these.
        bw = Screen.width*0.09f;
        bm = Screen.height*0.03f;

        rect_button_back = new Rect(bm, Screen.height - bm - bw, bw, bw);
        // Continue is centred at 60% of the height, yes one button width to its right and no one
        // button width to its left.
        rect_next = new Rect((Screen.width/2) - (bw/2), (Screen.height*0.6f), bw, bw);
        rect_ok = new Rect((Screen.width/2) - (bw/2) + bw, (Screen.height*0.6f), bw, bw);
        rect_no = new Rect((Screen.width/2) - (bw/2) - bw, (Screen.height*0.6f), bw, bw);

        levelbuttonstyle = new GUIStyle();
        levelbuttonstyle.normal.textColor = Color.white;
        levelbuttonstyle.normal.background = (Texture2D)tex_level_complete;
        levelbuttonstyle.alignment = TextAnchor.UpperCenter;
        levelbuttonstyle.font = (Font)Resources.Load("Fonts/sketch");
        // drawLevelSelection sets this padding again each frame before drawing tiles.
        levelbuttonstyle.padding.top = (int) (bh*0.3f);
        levelbuttonstyle.padding.right = (int) (bw*0.2f);

        // The card width is the screen width minus five gaps, divided by 1.8, so a card is a
        // little over half the screen and its neighbours show at the sides.
        bw_w = (Screen.width - (2*bm) - (3*bm))/1.8f;

        // Restarts the clock that the splash timeout and the transitions measure from.
        MainMenu.time_start = Time.realtimeSinceStartup;

        // Restores normal time scale, which the Time.deltaTime-based carousel easing and the
        // iTween credit tweens follow.
        Time.timeScale = 1;

        mobileIntegration.inicializar();

        mobileIntegration.trackPageView(Application.loadedLevelName + "_30");

        // NumExecutions counts launches; it is read here and incremented once per process in the
        // block below.
        int executions = PlayerPrefs.GetInt("NumExecutions", 0);

        // firstTime is static, so this block runs once per process and not on every return to the
        // menu.
        if (MainMenu.firstTime)
        {
            LevelSelection.coins_manager = new PointsManager("<points-key>", "PendingUpdate");
            GlobalData.notGeniune = !checkGenuineVersion();
            executions++;
            PlayerPrefs.SetInt("NumExecutions", executions);
            PlayerPrefs.Save();
            // The delays are 2 × 1000 × 24 × 60 × 60 = 172,800,000 and 7 × 1000 × 24 × 60 × 60 =
            // 604,800,000, two and seven days counted in milliseconds.
            Notifications.createNotification(LocaleManager.getLiteral("TRAIN_CRISIS"),
                LocaleManager.getLiteral("NOTIFICATION_2DAYS"), 2*1000*24*60*60, "notification_periodic_2days_train");
            Notifications.createNotification(LocaleManager.getLiteral("TRAIN_CRISIS"),
                LocaleManager.getLiteral("NOTIFICATION_7DAYS"), 7*1000*24*60*60, "notification_periodic_7days_train");

            MainMenu.firstTime = false;
        }

        // Lowers the play button by 7% of the height, after the game services button was already
        // placed with that same offset.
        rect_button_play.y = rect_button_play.y + (Screen.height*0.07f);
    }

    /// <summary>
    /// Coroutine that fetches the banner image for mobileIntegration.id_banner and lays out
    /// rectBanner once it arrives; until then txtBanner is null and OnGUI draws the banner overlay
    /// without the image.
    /// </summary>
    public virtual IEnumerator downloadTexture()
    {
        WWW www = new WWW("http://www.melrotia.example/images/banners/banner" + mobileIntegration.id_banner + ".png");
        yield return www;
        txtBanner = www.texture;

        // The banner takes 40% of the width, 5% in from the left, keeps the image's aspect and is
        // centred vertically.
        float anchoDemo = Screen.width*0.4f;
        float altoDemo = txtBanner.height*anchoDemo/txtBanner.width;
        var posy = (Screen.height - altoDemo)/2f;
        rectBanner = new Rect(Screen.width*0.05f, posy, anchoDemo, altoDemo);
    }

    /// <summary>
    /// Counts frames for fps, handles the Android back key by state, and otherwise turns drags on
    /// the carousel into a snap to a neighbouring card.
    /// </summary>
    public virtual void Update()
    {
        ++frames;

        float timeNow = Time.realtimeSinceStartup;
        // For example, if 28 frames run in the second after lastInterval, fps becomes 28 and
        // counting restarts.
        if (timeNow >= lastInterval + updateInterval)
        {
            fps = frames;
            frames = 0;
            lastInterval = timeNow;
        }

        // GetKey is true on every frame the key is held, so each branch below waits more than a
        // second after time_start before acting; one press therefore steps back only one screen.
        if ((Application.platform == RuntimePlatform.Android) && (Input.GetKey(KeyCode.Escape)))
        {
            // An open purchase panel is closed first, leaving the menu state as it is.
            if (InAppPayments.is_enabled)
            {
                InAppPayments.is_enabled = false;
            }
            else if ((MainMenu.state <= 2))
            {
                if ((Time.realtimeSinceStartup - MainMenu.time_start > 1))
                {
                    // The first back press on the title screens asks for confirmation. A second
                    // press, a second later, while that dialog is still up quits without waiting
                    // for an answer.
                    if (!alerta_visible)
                    {
                        createAlerta(LocaleManager.getLiteral("LEAVE_GAME"));
                        alerta_buttons = true;
                        waiting_result = true;
                        alerta_time_start = Time.realtimeSinceStartup;
                    }
                    else if (Time.realtimeSinceStartup - alerta_time_start > 1)
                    {
                        Application.Quit();
                    }
                }
            }
            else if ((MainMenu.state == 3))
            {
                // Back goes from the carousel to the main menu, from the level grid to the
                // carousel and from the coin screen to the level grid; last_state is set so OnGUI
                // plays the matching transition.
                if ((Time.realtimeSinceStartup - MainMenu.time_start > 1))
                {
                    MainMenu.state = 2;
                    MainMenu.last_state = 3;
                    MainMenu.time_start = Time.realtimeSinceStartup;
                }
            }
            else if ((MainMenu.state == 4))
            {
                if ((Time.realtimeSinceStartup - MainMenu.time_start > 1))
                {
                    MainMenu.state = 3;
                    MainMenu.last_state = 4;
                    MainMenu.time_start = Time.realtimeSinceStartup;
                }
            }
            else if ((MainMenu.state == 7))
            {
                if ((Time.realtimeSinceStartup - MainMenu.time_start > 1))
                {
                    MainMenu.state = 4;
                    MainMenu.last_state = 7;
                    MainMenu.time_start = Time.realtimeSinceStartup;
                }
            }
        }
        else
        {
            // While the button is held, scrollCurrent tracks the horizontal distance from where
            // the press began; on release it is folded into scrollOffset and a snap target is
            // chosen.
            if ((MainMenu.state == 3))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    scrolling = true;
                    scrollStart = Input.mousePosition.x;
                }

                if (scrolling)
                {
                    if (Input.GetMouseButton(0))
                    {
                        scrollCurrent = (Input.mousePosition.x - scrollStart);
                    }
                    else
                    {
                        scrolling = false;
                        scrollOffset += scrollCurrent;
                        scrollCurrent = 0;
                        // cw is the offset in card pitches. A move of more than 0.1 pitch from the
                        // last card snaps one card that way, a smaller one snaps back. With a
                        // pitch of 673, dragging 100 pixels left from card 0 gives cw ≈ -0.15 and
                        // a target of -1; dragging 50 gives -0.07 and stays at 0. A long drag
                        // still moves one card.
                        var cw = scrollOffset/(bw_w + bm);
                        if (cw - lastCw < -0.1f)
                        {
                            cw = lastCw - 1;
                        }
                        else if (cw - lastCw < 0)
                        {
                            cw = lastCw;
                        }

                        if (cw - lastCw > 0.1f)
                        {
                            cw = lastCw + 1;
                        }
                        else if (cw - lastCw > 0)
                        {
                            cw = lastCw;
                        }

                        // Clamps to the first card (0) and the last (-(worlds − 1)); with five
                        // worlds the range is -4 to 0.
                        if (cw > 0)
                        {
                            cw = 0;
                        }

                        if (cw < -(LevelSelection.LevelCount.Length - 1))
                        {
                            cw = -(LevelSelection.LevelCount.Length - 1);
                        }

                        // scrollDest is that card's pixel offset, which drawWorldSelection eases
                        // scrollOffset toward.
                        lastCw = cw;
                        scrollDest = cw*(bw_w + bm);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the current state, then the coin bar, the alert, the preview overlay and the promo
    /// banner on top. Transitions use the time since time_start: the outgoing screen slides and
    /// fades over the first half second while the new one fades in between 0.5 and 1 second.
    /// </summary>
    public virtual void OnGUI()
    {
        // While the cross-promo panel is open, none of the menu is drawn.
        if (RenmeTraCrosspromo.Instance.promoPanel.activeSelf)
        {
            return;
        }

        var time = Time.realtimeSinceStartup - MainMenu.time_start;
        float GUIalpha = 1f;
        var desp = new Vector3();

        // While the purchase panel is open, only the coin bar is drawn and menu input stops.
        if (InAppPayments.is_enabled)
        {
            showCoins();
            return;
        }

        // Buttons drawn from here on stay visible but ignore input while an alert, banner or daily
        // reward panel is up; GUI.enabled is switched back on before showAlerta so its own buttons
        // work.
        if (alerta_visible || mobileIntegration.id_banner != string.Empty || DailyRewards.visible)
            GUI.enabled = false;

        // State 0, splash: a tap or 3 seconds moves to state 1 and starts the music, the argument
        // being a delay counted in samples.
        if (MainMenu.state == 0)
        {
            GUI.color = new Color(0, 0, 0, 1);
            buttonstyle.normal.background = (Texture2D)tex_renmetra;
            GUI.Button(rect_full, string.Empty, buttonstyle);
            GUI.color = new Color(1f, 1f, 1f, 1);
            buttonstyle.normal.background = (Texture2D)tex_welcome;
            if (GUI.Button(rect_welcome, string.Empty, buttonstyle) || (time > 3))
            {
                MainMenu.time_start = Time.realtimeSinceStartup;
                MainMenu.state = 1;
                MainMenu.last_state = 0;
                audio.Play(65000);
            }
        }
        else if (MainMenu.state == 1)
        {
            // State 1: the main menu is drawn under the welcome overlay. After 2.5 s the overlay
            // alpha is (3 − time) × 2, e.g. 0.5 at 2.75 s, and at 3 s the state moves to 2; a tap
            // skips ahead. Both paths initialise the DailyRewards object found in the scene.
            drawMainMenu();
            showCoins();
            DailyRewards comp = null;
            if (time > 2.5f)
                GUIalpha = (3 - time)*2;

            GUI.color = new Color(0, 0, 0, GUIalpha);
            buttonstyle.normal.background = (Texture2D)tex_renmetra;
            if (GUI.Button(rect_full, string.Empty, buttonstyle))
            {
                MainMenu.time_start = Time.realtimeSinceStartup;
                MainMenu.last_state = 1;
                MainMenu.state = 2;
                comp = (DailyRewards) GameObject.Find("DailyRewards").GetComponent("DailyRewards");
                comp.init();
            }

            GUI.color = new Color(1f, 1f, 1f, GUIalpha);
            buttonstyle.normal.background = (Texture2D)tex_welcome;
            if ((GUI.Button(rect_welcome, string.Empty, buttonstyle)) || (time > 3))
            {
                MainMenu.time_start = Time.realtimeSinceStartup;
                MainMenu.last_state = 1;
                MainMenu.state = 2;
                comp = (DailyRewards) GameObject.Find("DailyRewards").GetComponent("DailyRewards");
                comp.init();
            }
        }
        else if (MainMenu.state == 2)
        {
            GUIalpha = 1;
            // Back from the carousel: for half a second the carousel slides right by up to a
            // screen width and fades, and the loaded asset bundle is released; the menu alpha
            // (time − 0.5) × 2 is negative until 0.5 s and reaches 1 at 1 s.
            if ((MainMenu.last_state == 3))
            {
                if (time < 0.5f)
                {
                    GUIalpha = 1 - (time*2);
                    desp = new Vector3(Mathf.SmoothStep(0, Screen.width, time*2), 0, 0);
                    GUI.matrix = Matrix4x4.TRS((desp), Quaternion.identity, Vector3.one);
                    // Unload(true) also destroys objects loaded from the bundle; clearing the
                    // field lets a later download start fresh.
                    if (MainMenu.assetBundle != null)
                        MainMenu.assetBundle.Unload(true);
                    MainMenu.assetBundle = null;
                    drawWorldSelection(GUIalpha);
                }

                if (time < 1)
                {
                    GUIalpha = (time - 0.5f)*2;
                }
                else
                {
                    GUIalpha = 1;
                }
            }

            GUI.color = new Color(1f, 1f, 1f, GUIalpha);
            // Drops the slide matrix so the menu itself draws unshifted.
            GUI.matrix = Matrix4x4.identity;
            drawMainMenu();
        }
        else if (MainMenu.state == 3)
        {
            // State 3: the outgoing screen slides left when leaving the menu and right when
            // leaving the level grid, fading over the first half second, while the carousel fades
            // in from 0.5 to 1 s. With last_state 3, as set by loadNextLevel or the unlock offer's
            // back button, the carousel shows at full alpha at once.
            if (time < 0.5f)
            {
                GUIalpha = 1 - (time*2);
                if ((MainMenu.last_state == 2))
                {
                    desp = new Vector3(Mathf.SmoothStep(0, -Screen.width, time*2), 0, 0);
                    GUI.matrix = Matrix4x4.TRS((desp), Quaternion.identity, Vector3.one);
                    drawMainMenu();
                }
                else if ((MainMenu.last_state == 4))
                {
                    desp = new Vector3(Mathf.SmoothStep(0, Screen.width, time*2), 0, 0);
                    GUI.matrix = Matrix4x4.TRS((desp), Quaternion.identity, Vector3.one);
                    drawLevelSelection();
                }
            }

            if ((time < 1) && (MainMenu.last_state != 3))
            {
                GUIalpha = (time - 0.5f)*2;
            }
            else
            {
                GUIalpha = 1;
            }

            GUI.color = new Color(1f, 1f, 1f, GUIalpha);
            GUI.matrix = Matrix4x4.identity;
            drawWorldSelection(GUIalpha);
        }
        else if (MainMenu.state == 4)
        {
            // State 4: coming from the carousel, the carousel slides left and fades while the grid
            // fades in from 0.5 to 1 s; from any other state the grid simply fades in over half a
            // second.
            if ((MainMenu.last_state == 3))
            {
                if (time < 0.5f)
                {
                    GUIalpha = 1 - (time*2);
                    desp = new Vector3(Mathf.SmoothStep(0, -Screen.width, time*2), 0, 0);
                    GUI.matrix = Matrix4x4.TRS((desp), Quaternion.identity, Vector3.one);
                    GUI.color = new Color(1f, 1f, 1f, GUIalpha);
                    drawWorldSelection(GUIalpha);
                }

                if (time < 1)
                {
                    GUIalpha = (time - 0.5f)*2;
                }
                else
                {
                    GUIalpha = 1;
                }
            }
            else
            {
                if (time < 0.5f)
                {
                    GUIalpha = (time)*2;
                }
                else
                {
                    GUIalpha = 1;
                }
            }

            GUI.color = new Color(1f, 1f, 1f, GUIalpha);
            GUI.matrix = Matrix4x4.identity;
            drawLevelSelection();
        }
        else if (MainMenu.state == 5)
        {
            // States 5 and 6 show the preview panel with a message; tapping it sends lite players
            // to the store and otherwise returns to the main menu, as does the back button.
            buttonstyle.normal.background = (Texture2D)tex_preview;
            if (GUI.Button(rect_preview, string.Empty, buttonstyle))
            {
                MainMenu.state = 2;
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                if (GlobalData.isLite)
                {
                    LevelSelection.goToAppStore();
                }
                else
                {
                    MainMenu.state = 2;
                    MainMenu.last_state = 2;
                    MainMenu.time_start = Time.realtimeSinceStartup;
                }
            }

            showLabel(
                rect_preview.xMin + (rect_preview.width*0.1f),
                rect_preview.yMin + (rect_preview.height*0.1f),
                rect_preview.width*0.8f,
                rect_preview.height*0.25f,
                24*LocaleManager.sizeFactor,
                (GlobalData.isLite)
                    ? LocaleManager.getLiteral("GOTO_FULL")
                    : LocaleManager.getLiteral("CONGRATULATIONS_GAME_COMPLETE"));

            GUI.color = new Color(1f, 1f, 1f, GUIalpha);
            buttonstyle.normal.background = (Texture2D)tex_backbutton;
            if (GUI.Button(rect_button_back, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                MainMenu.state = 2;
                MainMenu.last_state = 2;
                MainMenu.time_start = Time.realtimeSinceStartup;
            }
        }
        else if (MainMenu.state == 6)
        {
            buttonstyle.normal.background = (Texture2D)tex_preview;
            if (GUI.Button(rect_preview, string.Empty, buttonstyle))
            {
                MainMenu.state = 2;
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                if (GlobalData.isLite)
                {
                    LevelSelection.goToAppStore();
                }
                else
                {
                    MainMenu.state = 2;
                    MainMenu.last_state = 2;
                    MainMenu.time_start = Time.realtimeSinceStartup;
                }
            }

            showLabel(
                rect_preview.xMin + (rect_preview.width*0.1f),
                rect_preview.yMin + (rect_preview.height*0.1f),
                rect_preview.width*0.8f,
                rect_preview.height*0.25f,
                24*LocaleManager.sizeFactor, LocaleManager.getLiteral("VERSION_NOT_GENUINE"));

            GUI.color = new Color(1f, 1f, 1f, GUIalpha);
            buttonstyle.normal.background = (Texture2D)tex_backbutton;
            if (GUI.Button(rect_button_back, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                MainMenu.state = 2;
                MainMenu.last_state = 2;
                MainMenu.time_start = Time.realtimeSinceStartup;
            }
        }
        else if (MainMenu.state == 7)
        {
            drawCoinsPurchase();
        }
        else if (MainMenu.state == 8)
        {
            drawProposeUnlock();
        }
        else if (MainMenu.state == 9)
        {
            drawCredits();
        }
        else if (MainMenu.state == 10)
        {
            startCredits();
        }

        // The coin bar covers every state from 2 on; showCoins returns early outside the lite
        // build.
        if (MainMenu.state >= 2)
            showCoins();

        GUI.enabled = true;
        showAlerta();

        // Preview overlay drawn over any state while show_preview_full is set; a tap clears the
        // flag.
        if (MainMenu.show_preview_full)
        {
            buttonstyle.normal.background = (Texture2D)tex_preview;
            if (GUI.Button(rect_preview, string.Empty, buttonstyle))
            {
                MainMenu.show_preview_full = false;
            }

            showLabel(
                rect_preview.xMin + (rect_preview.width*0.1f),
                rect_preview.yMin + (rect_preview.height*0.1f),
                rect_preview.width*0.8f,
                rect_preview.height*0.2f,
                24*LocaleManager.sizeFactor, LocaleManager.getLiteral("PREVIEW_FULL"));
        }

        // Promo banner overlay, shown while mobileIntegration.id_banner is non-empty and no alert
        // is up. Clearing id_banner through either button or a tap on the image hides it and lets
        // drawMainMenu draw the play button again.
        if (!alerta_visible && (mobileIntegration.id_banner != string.Empty))
        {
            // Crear la caja:
            GUI.enabled = true;
            GUI.color = new Color(0, 0, 0, 0.75f);

            buttonstyle.normal.background = (Texture2D)tex_renmetra;
            GUI.Box(rect_full, string.Empty, buttonstyle);

            GUI.color = new Color(1, 1, 1, 1);
            var tap_event = false;
            if (txtBanner != null)
            {
                buttonstyle.normal.background = (Texture2D)txtBanner;
                tap_event = GUI.Button(rectBanner, string.Empty, buttonstyle);
            }

            MainMenu.default_anchor = TextAnchor.UpperLeft;
            showLabel(rectTextBanner.x, rectTextBanner.y, rectTextBanner.width, rectTextBanner.height,
                28*LocaleManager.sizeFactor,
                mobileIntegration.titulo + "\n\n" + mobileIntegration.descripcion);

            // rect_ok and rect_no are moved to 85% and 70% of the width for this overlay and put
            // back afterwards, because the alert window uses the same rectangles.
            var ra = rect_ok.x;
            rect_ok.x = Screen.width*0.85f;
            buttonstyle.normal.background = (Texture2D)tex_play;
            if ((GUI.Button(rect_ok, string.Empty, buttonstyle)) || (tap_event))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);

                alerta_result = true;

                var platform = mobileIntegration.GetCrossPromotionPlatform();

                // The click is reported by opening a URL carrying the product, banner and platform
                // identifiers.
                Application.OpenURL("http://www.melrotia.example/banner_server.php?id_producto=" +
                                    mobileIntegration.PRODUCT_ID + "&accion=click&id_banner=" +
                                    mobileIntegration.id_banner + "&platform=" + platform);

                mobileIntegration.id_banner = string.Empty;
            }

            rect_ok.x = ra;

            ra = rect_no.x;
            rect_no.x = Screen.width*0.7f;
            buttonstyle.normal.background = (Texture2D)tex_no;
            if (GUI.Button(rect_no, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);

                alerta_result = false;

                mobileIntegration.id_banner = string.Empty;
            }

            rect_no.x = ra;
        }
    }

    /// <summary>
    /// State 9: draws the logo, a more-games button, a back button and the current credit pair at
    /// anim_alpha, which the iTween callbacks drive. The title goes in the upper half, anchored to
    /// its bottom in an orange tint, the entry in the lower half, anchored to its top.
    /// </summary>
    public virtual void drawCredits()
    {
        GUI.Button(rect_logo, string.Empty, logostyle);

        buttonstyle.normal.background = (Texture2D)tex_more_games;
        if (GUI.Button(rect_more_games, string.Empty, buttonstyle))
        {
            if (GlobalData.isAmazon)
                Application.OpenURL(LevelSelection.amazon_url_full);
            else
                Application.OpenURL("https://play.google.com/store/apps/developer?id=U-Play+online");
        }

        GUI.color = new Color(1f, 1f, 1f, 1f);
        showLabel(rect_more_games.x, rect_more_games.y, rect_more_games.width, rect_more_games.height,
            42*LocaleManager.sizeFactor,
            LocaleManager.getLiteral("MORE_GAMES"));

        GUI.color = new Color(1f, 1f, 1f, 1f);
        buttonstyle.normal.background = (Texture2D)tex_backbutton;
        if (GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip, transform.position);
            MainMenu.state = 2;
            MainMenu.last_state = 9;
            MainMenu.time_start = Time.realtimeSinceStartup;
        }

        var alpha = anim_alpha;
        var color = GUI.color;
        color.a = alpha;
        GUI.color = color;

        // default_color and default_anchor are consumed by the next showLabel call; default_color
        // is also put back to white right after it here.
        MainMenu.default_color = new Color(1, (0.48f), 0.03f);

        MainMenu.default_anchor = TextAnchor.LowerCenter;
        showLabel(0, 0, Screen.width, Screen.height/2, 42*LocaleManager.sizeFactor, LocaleManager.getLiteral(titles[current]));
        MainMenu.default_color = Color.white;

        MainMenu.default_anchor = TextAnchor.UpperCenter;
        showLabel(0, Screen.height/2, Screen.width, Screen.height/2, 42*LocaleManager.sizeFactor, LocaleManager.getLiteral(credits[current]));
    }

    /// <summary>
    /// iTween onupdate callback of the slide tween: it receives the value tweened from 1 to 0 and
    /// switches the shown entry to next as soon as the tween starts updating.
    /// </summary>
    public virtual void startAnimUpdate(float size)
    {
        current = next;
        anim_pos = size;
    }

    /// <summary>
    /// onstart callback: makes the text transparent so the new entry fades in.
    /// </summary>
    public virtual void start2AnimAlpha()
    {
        anim_alpha = 0;
    }

    /// <summary>
    /// onupdate callback of the alpha tween, which runs from 0 to 1 over one second.
    /// </summary>
    public virtual void startAnimAlpha(float size)
    {
        anim_alpha = size;
    }

    /// <summary>
    /// oncomplete callback of the slide tween: picks the next entry and schedules another slide and
    /// fade after a 3-second delay. That slide again completes into this method, so the credits
    /// keep cycling. With current at 11, next becomes 12, equal to credits.Length, and wraps to 0.
    /// </summary>
    public virtual void startAnimComplete()
    {
        next = current + 1;
        if (next >= credits.Length)
            next = 0;
        var ig = new Hash();
        ig.Add("from", 1f);
        ig.Add("to", 0f);
        ig.Add("onupdate", "startAnimUpdate");
        ig.Add("oncomplete", "startAnimComplete");
        ig.Add("onstart", "start2AnimAlpha");
        ig.Add("time", 2);
        ig.Add("delay", 3);
        ig.Add("easetype", "easeOutElastic");
        iTween.ValueTo(gameObject, ig);
        var igAlpha = new Hash();
        igAlpha.Add("from", 0f);
        igAlpha.Add("to", 1f);
        igAlpha.Add("onupdate", "startAnimAlpha");
        igAlpha.Add("onstart", "start2AnimAlpha");
        igAlpha.Add("time", 1);
        igAlpha.Add("delay", 3);
        igAlpha.Add("easetype", "easeOutQuad");
        iTween.ValueTo(gameObject, igAlpha);
    }

    /// <summary>
    /// Enters state 9, starts the first slide tween at once and the first fade half a second later.
    /// It is called from the info button in state 2 and by state 10, which loadNextLevel sets after
    /// the last world.
    /// </summary>
    public virtual void startCredits()
    {
        MainMenu.state = 9;
        MainMenu.last_state = 1;
        credits_time = Time.time;

        current = 0;
        next = 0;
        anim_pos = 1;
        var ig = new Hash();
        ig.Add("from", 1f);
        ig.Add("to", 0f);
        ig.Add("onupdate", "startAnimUpdate");
        ig.Add("onstart", "start2AnimAlpha");
        ig.Add("oncomplete", "startAnimComplete");
        ig.Add("time", 2);
        ig.Add("delay", 0);
        ig.Add("easetype", "easeOutElastic");
        iTween.ValueTo(gameObject, ig);

        anim_alpha = 0;

        var igAlpha = new Hash();
        igAlpha.Add("from", 0f);
        igAlpha.Add("to", 1f);
        igAlpha.Add("onstart", "start2AnimAlpha");
        igAlpha.Add("onupdate", "startAnimAlpha");
        igAlpha.Add("time", 1);
        igAlpha.Add("delay", 0.5f);
        igAlpha.Add("easetype", "easeOutQuad");
        iTween.ValueTo(gameObject, igAlpha);
    }

    /// <summary>
    /// Draws the main menu buttons. They are also drawn in state 1 and during transitions, so each
    /// handler checks the state: actions run only in state 2, and taps on the social or play
    /// buttons in state 1 jump straight to state 2. The method ends by acting on the quit prompt
    /// raised by the Android back key.
    /// </summary>
    public virtual void drawMainMenu()
    {
        buttonstyle.normal.background = (Texture2D)tex_info;
        if (GUI.Button(rect_button_info, string.Empty, buttonstyle) && MainMenu.state == 2)
        {
            startCredits();
        }

        // The icon follows audio_active; a toggle writes GameAudio and applies the listener volume
        // and pause at once.
        buttonstyle.normal.background = (audio_active == 0) ? (Texture2D)tex_mute : (Texture2D)tex_unmute;
        if (GUI.Button(rect_button_mute, string.Empty, buttonstyle) && MainMenu.state == 2)
        {
            AudioSource.PlayClipAtPoint(click_clip, transform.position);
            if (audio_active == 0)
                audio_active = 1;
            else
                audio_active = 0;
            PlayerPrefs.SetInt("GameAudio", audio_active);
            PlayerPrefs.Save();
            if (audio_active == 0)
            {
                AudioListener.volume = 0;
                AudioListener.pause = true;
            }
            else
            {
                AudioListener.volume = 1f;
                AudioListener.pause = false;
            }
        }

        buttonstyle.normal.background = (Texture2D)tex_facebook;
        if (GUI.Button(rect_button_facebook, string.Empty, buttonstyle))
        {
            if (MainMenu.state == 2)
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                Application.OpenURL("http://www.facebook.com/melrotia");
            }
            else
            {
                MainMenu.last_state = 1;
                MainMenu.state = 2;
                MainMenu.time_start = Time.realtimeSinceStartup;
            }
        }

        buttonstyle.normal.background = (Texture2D)tex_twitter;
        if (GUI.Button(rect_button_twitter, string.Empty, buttonstyle))
        {
            if (MainMenu.state == 2)
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                Application.OpenURL("http://twitter.com/melrotia");
            }
            else
            {
                MainMenu.last_state = 1;
                MainMenu.state = 2;
                MainMenu.time_start = Time.realtimeSinceStartup;
            }
        }

        // The gplus button is skipped in the isAmazon build, and the game services group below in
        // both the isChinos and isAmazon builds.
        if (!GlobalData.isAmazon)
        {
            buttonstyle.normal.background = (Texture2D)tex_gplus;
            if (GUI.Button(rect_button_gplus, string.Empty, buttonstyle))
            {
                if (MainMenu.state == 2)
                {
                    AudioSource.PlayClipAtPoint(click_clip, transform.position);
                    Application.OpenURL("https://plus.google.com/+Melrotiagames/posts");
                }
                else
                {
                    MainMenu.last_state = 1;
                    MainMenu.state = 2;
                    MainMenu.time_start = Time.realtimeSinceStartup;
                }
            }
        }

        if ((!GlobalData.isChinos) && !GlobalData.isAmazon)
        {
            // While signed out, the game services button under the play button pulses: width and
            // height swing by up to 5% with cos(5t), the height offset by π/4 in phase.
            if (!GameServicesBase.isLoggedGames())
            {
                buttonstyle.normal.background = (Texture2D)tex_game_services;
                var widthChange = rect_button_game_services_main_w*0.05f*Mathf.Cos(Time.time*5);
                var heightChange = rect_button_game_services_main_h*0.05f*Mathf.Cos(Time.time*5 + Mathf.PI/4);

                rect_button_game_services.width = rect_button_game_services_main_w + widthChange;
                rect_button_game_services.height = rect_button_game_services_main_h + heightChange;
                rect_button_game_services.xMin = rect_button_game_services_main_x - widthChange/2;
                rect_button_game_services.yMin = rect_button_game_services_main_y - heightChange/2;

                if (GUI.Button(rect_button_game_services, string.Empty, buttonstyle))
                {
                    GameServicesBase.signInGames();
                }
            }

            // Achievements and leaderboards sign in first when the player is signed out; logout
            // appears only when signed in.
            buttonstyle.normal.background = (Texture2D)tex_game_achievements;
            if (GUI.Button(rect_button_achievements, string.Empty, buttonstyle))
            {
                if (!GameServicesBase.isLoggedGames())
                    GameServicesBase.signInGames();
                else
                    GameServicesBase.showAchievements();
            }

            buttonstyle.normal.background = (Texture2D)tex_game_leaderboards;
            if (GUI.Button(rect_button_leaderboards, string.Empty, buttonstyle))
            {
                if (!GameServicesBase.isLoggedGames())
                    GameServicesBase.signInGames();
                else
                    GameServicesBase.showLeaderBoard(GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS);
            }

            if (GameServicesBase.isLoggedGames())
            {
                buttonstyle.normal.background = (Texture2D)tex_game_logout;
                if (GUI.Button(rect_button_logout, string.Empty, buttonstyle))
                {
                    GameServicesBase.signOutGames();
                }
            }
        }

        // The play button and logo are not drawn while a promo banner is pending. In state 2
        // either one opens the carousel and requests an interstitial.
        if (mobileIntegration.id_banner == string.Empty)
        {
            if (GUI.Button(rect_button_play, string.Empty, playbuttonstyle) || GUI.Button(rect_logo, string.Empty, logostyle))
            {
                if (MainMenu.state == 2)
                {
                    AudioSource.PlayClipAtPoint(click_clip, transform.position);
                    MainMenu.state = 3;
                    InterstialManager.showInterstitial(InterstialManager.KeyPoint.worldSelection);
                    MainMenu.last_state = 2;
                }
                else
                {
                    MainMenu.last_state = 1;
                    MainMenu.state = 2;
                }

                MainMenu.time_start = Time.realtimeSinceStartup;
            }

            if (MainMenu.state <= 2)
                showLabel(rect_button_play.x, rect_button_play.y, rect_button_play.width, rect_button_play.height, 58*LocaleManager.sizeFactor,
                    LocaleManager.getLiteral("PLAY"));
        }

        // Once the quit prompt closes, yes quits the application and no clears waiting_result.
        if ((waiting_result) && (!alerta_visible))
        {
            if (alerta_result)
            {
                Application.Quit();
            }
            else
            {
                waiting_result = false;
            }
        }
    }

    /// <summary>
    /// Draws the world carousel at the given alpha. Card i sits at i × (bm + bw) plus scrollPos; in
    /// state 3 scrollPos centres card 0 and adds the settled and live drag offsets, while in other
    /// states it stays 0, when the carousel is drawn as the outgoing or incoming screen of a
    /// transition.
    /// </summary>
    public virtual void drawWorldSelection(float alpha)
    {
        int i;
        Rect r;
        float scrollPos = 0;
        // Card height follows the first world texture's aspect, and every card uses this size.
        bw = bw_w;
        bh = bw*tex_worlds[0].height/tex_worlds[0].width;

        if ((MainMenu.state == 3))
        {
            // Eases toward the snap target once the finger is up: each frame closes 5 × deltaTime
            // of the gap, about a sixth at 30 frames per second, until it is within a pixel.
            if ((!scrolling) && (Mathf.Abs(scrollDest - scrollOffset) > 1))
            {
                scrollOffset += (((Time.deltaTime*50)*(scrollDest - scrollOffset))/10);
            }

            scrollPos = (scrollOffset + scrollCurrent) + (Screen.width/2) - (bw/2);
        }

        for (i = 0; i < LevelSelection.LevelCount.Length; i++)
        {
            // Worlds without levels are drawn grey at 60% of the alpha.
            if (LevelSelection.LevelCount[i] == 0)
                GUI.color = new Color(0.7f, 0.7f, 0.7f, alpha*0.6f);
            else
                GUI.color = new Color(1, 1, 1, alpha);

            var rx = i;

            // A world is open when the last level of the nearest earlier world with levels has a
            // LevelComplete record above 0; card 0 skips this check.
            var prevEraComplete = 1;
            if (i > 0)
            {
                var j = i - 1;
                while (LevelSelection.LevelCount[j] == 0)
                    j--;
                prevEraComplete = PlayerPrefs.GetInt("LevelComplete_" + j + "_" + LevelSelection.LevelCount[j], 0);
            }

            r = new Rect(rx*(bm + bw) + scrollPos, (Screen.height - bh)/2 - (bh*0.15f), bw, bh);
            buttonstyle.normal.background = (Texture2D)tex_worlds[i];
            if (GUI.Button(r, string.Empty, buttonstyle))
            {
                // Taps count only when no drag is in progress and the carousel has settled within
                // a pixel of its target, so releasing a swipe over a card does not open it.
                if ((scrollCurrent == 0) && (Mathf.Abs(scrollDest - scrollOffset) < 1))
                {
                    if (LevelSelection.LevelCount[i] > 0)
                    {
                        if (prevEraComplete > 0)
                        {
                            AudioSource.PlayClipAtPoint(click_clip, transform.position);
                            MainMenu.currentWorld = i;
                            MainMenu.state = 4;
                            MainMenu.last_state = 3;
                            MainMenu.time_start = Time.realtimeSinceStartup;
                            // Remembered so the coin screen's unlock button can return to this
                            // world.
                            world_selected_to_purchase = i;
                        }
                        else
                        {
                            AudioSource.PlayClipAtPoint(error_clip, transform.position);
                            createAlerta(LocaleManager.getLiteral("YOU_MUST_COMPLETE_ERA"));
                        }
                    }
                    else
                    {
                        AudioSource.PlayClipAtPoint(error_clip, transform.position);
                        createAlerta(LocaleManager.getLiteral("NEW_LEVELS"));
                    }
                }
            }

            if ((MainMenu.state == 3))
            {
                MainMenu.default_anchor = TextAnchor.LowerCenter;
                // World names are looked up by one-based index, NAME_WORLD_1 for card 0, and drawn
                // only while the carousel is the active state.
                showLabel(r.x + (r.width*0.05f), r.y, r.width*0.8f, r.height*1.15f, 44*LocaleManager.sizeFactor,
                    LocaleManager.getLiteral("NAME_WORLD_" + (i + 1)));
            }

            // A badge 30% of the card width marks worlds with new levels.
            if (LevelSelection.LevelsNew[i] > 0)
            {
                rect_levels.x = r.x;
                rect_levels.y = r.y;
                rect_levels.width = r.width*0.3f;
                rect_levels.height = rect_levels.width;
                GUI.DrawTexture(rect_levels, tex_new_levels);
            }

            // A locked world gets a padlock at its right side, half the card height tall. A world
            // just reached through loadNextLevel or the unlock offer shows the padlock fading over
            // one second from time_start, after which unlocking_level goes back to -1.
            if ((i > 0) && (prevEraComplete == 0))
            {
                r = new Rect(r.x + (r.width*0.6f), r.y, 0.5f*tex_candau.width*bh/tex_candau.height, 0.5f*bh);
                GUI.DrawTexture(r, tex_candau);
            }
            else
            {
                if (MainMenu.unlocking_level == i)
                {
                    var elapsed = Time.realtimeSinceStartup - MainMenu.time_start;
                    if (elapsed < 1)
                    {
                        GUI.color = new Color(1, 1, 1, (1 - (elapsed/1))*alpha);
                        r = new Rect(i*(bm + bw) + ((bw - bh)/2) + scrollPos, (Screen.height - bh)/2,
                            0.5f*tex_candau.width*bh/tex_candau.height, 0.5f*bh);
                        GUI.DrawTexture(r, tex_candau);
                    }
                    else
                    {
                        MainMenu.unlocking_level = -1;
                    }
                }
            }
        }

        if ((MainMenu.state == 3))
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        GUI.color = new Color(1f, 1f, 1f, alpha);
        buttonstyle.normal.background = (Texture2D)tex_backbutton;
        // Returns to the main menu with last_state 3, so OnGUI slides the carousel away.
        if (GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip, transform.position);
            MainMenu.state = 2;
            MainMenu.last_state = 3;
            MainMenu.time_start = Time.realtimeSinceStartup;
        }
    }

    public virtual bool isWorldUnlocked(int num)
    {
        return ((GlobalData.isLite) ? true : true);
    }

    /// <summary>
    /// Draws the level grid for currentWorld, six columns by up to four rows, and handles taps. A
    /// level below LevelsUnlocked is playable when it is already complete, or when its predecessor
    /// is complete and the stars from earlier levels reach LevelStarsNeeded; later levels offer an
    /// era unlock. A tap starts a one-second fade that ends in the level's intro scene or in
    /// preloadLevel.
    /// </summary>
    public virtual void drawLevelSelection()
    {
        // Kept for loadNextLevel, which checks it together with LevelsUnlocked.
        world_unlocked = isWorldUnlocked(MainMenu.currentWorld);
        int i;

        levelbuttonstyle.padding.top = (int) (bh*0.3f);
        levelbuttonstyle.padding.right = (int) (bw*0.2f);

        bw = Screen.width*0.15f;
        bh = bw*tex_level_complete.height/tex_level_complete.width;
        // bm is static and is also the carousel's card gap, so it is given back once the grid is
        // drawn.
        var carousel_bm = bm;
        bm = Screen.width*0.005f;
        // bm2 and bm3 centre the grid. At 1280 wide the tiles are 192 wide, bm is 6.4 and bm2 =
        // (1280 − 1152 − 32) / 2 = 48.
        bm2 = (Screen.width - (6*bw) - (5*bm))/2;
        bm3 = (Screen.height - (4*bh) - (3*bm))/2;

        int levelStars = 0;
        string levelstring = null;
        var goodLevel = true;
        var starsEarned = 0;
        for (i = 0; i < LevelSelection.LevelCount[MainMenu.currentWorld]; i++)
        {
            // Tile i goes in column i % 6 and row i / 6, so level 8 (i = 7) lands in column 1, row
            // 1.
            rect_level = new Rect((i%6)*(bm + bw) + bm2, ((i/6)*(bh + bm)) + bm3, bw, bh);
            if (i < LevelSelection.LevelsUnlocked[MainMenu.currentWorld])
            {
                // A LevelComplete record is 0 until the level is completed and the star count plus
                // one afterwards, so a stored 3 means two stars.
                levelStars = PlayerPrefs.GetInt(
                    "LevelComplete_" + MainMenu.currentWorld + "_" + (i + 1), 0);

                // goodLevel is false after a tile with no record, so an unplayed level following
                // another unplayed one is drawn blocked and a tap only plays the error sound.
                if ((levelStars == 0) && (!goodLevel))
                {
                    levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked;
                    // The grey texture marks tiles whose requirement is above starsEarned, the
                    // stars of the tiles before it.
                    if (starsEarned < LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i])
                        levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked_grey;
                    if (GUI.Button(rect_level, string.Empty, levelbuttonstyle) && !(alerta_visible))
                        AudioSource.PlayClipAtPoint(error_clip, transform.position);
                    if (LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i] > 0)
                    {
                        rect_star = new Rect(
                            rect_level.xMin + (bw*0.1f),
                            rect_level.yMax - (bw*0.15f),
                            (bw*0.15f),
                            (bw*0.15f));
                        levelbuttonstyle.normal.background = (Texture2D)tex_star;
                        GUI.Button(rect_star, string.Empty, levelbuttonstyle);

                        if ((MainMenu.state == 4))
                        {
                            MainMenu.default_anchor = TextAnchor.MiddleLeft;
                            showLabel(
                                rect_level.xMin + (bw*0.26f),
                                rect_level.yMax - (bw*0.15f),
                                rect_level.width,
                                (bw*0.15f),
                                18*LocaleManager.sizeFactor,
                                LocaleManager.getLiteral("STARS_NEEDED_2", "stars", string.Empty + LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i]));
                        }
                    }
                }
                else
                {
                    levelbuttonstyle.normal.background = (Texture2D)tex_level_complete;
                    levelstring = string.Empty + (i + 1);
                    // The next unplayed level, reachable but short of stars: a tap shows how many
                    // stars it needs.
                    if ((levelStars == 0) && (starsEarned < LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i]))
                    {
                        levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked_grey;
                        if (GUI.Button(rect_level, string.Empty, levelbuttonstyle))
                        {
                            AudioSource.PlayClipAtPoint(error_clip, transform.position);
                            createAlerta(LocaleManager.getLiteral("NOT_ENOUGH_STARS", "stars", string.Empty + LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i]));
                        }

                        rect_star = new Rect(
                            rect_level.xMin + (bw*0.1f),
                            rect_level.yMax - (bw*0.15f),
                            (bw*0.15f),
                            (bw*0.15f));
                        levelbuttonstyle.normal.background = (Texture2D)tex_star;
                        GUI.Button(rect_star, string.Empty, levelbuttonstyle);

                        if ((MainMenu.state == 4))
                        {
                            MainMenu.default_anchor = TextAnchor.MiddleLeft;
                            showLabel(
                                rect_level.xMin + (bw*0.25f),
                                rect_level.yMax - (bw*0.15f),
                                rect_level.width,
                                (bw*0.15f),
                                14*LocaleManager.sizeFactor,
                                LocaleManager.getLiteral("STARS_NEEDED", "stars", string.Empty + LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i]));
                        }
                    }
                    else
                    {
                        // Playable: a tap records the level and sets next_level, which starts the
                        // fade at the end of this method; taps behind an open alert are ignored.
                        if (GUI.Button(rect_level, string.Empty, levelbuttonstyle) && !(alerta_visible))
                        {
                            AudioSource.PlayClipAtPoint(click_clip, transform.position);
                            MainMenu.currentLevel = (i + 1);
                            MainMenu.last_state = 4;
                            next_level = (i + 1);
                            next_level_time = Time.realtimeSinceStartup;
                        }

                        if ((MainMenu.state == 4))
                            showLabel(
                                rect_level.left + (rect_level.width*0.02f),
                                rect_level.top,
                                rect_level.width*0.8f,
                                rect_level.height,
                                55*LocaleManager.sizeFactor,
                                levelstring);
                    }

                    int k;
                    // One star icon per earned star, stacked down the tile's right side; a record
                    // of 4 draws three.
                    for (k = 0; k < levelStars - 1; k++)
                    {
                        rect_star = new Rect(
                            rect_level.xMax - (bw*0.4f),
                            rect_level.yMin + ((bw*0.18f)*k) + (bw*0.05f),
                            (bw*0.15f),
                            (bw*0.15f));
                        levelbuttonstyle.normal.background = (Texture2D)tex_star;
                        GUI.Button(rect_star, string.Empty, levelbuttonstyle);
                    }
                }
            }
            else
            {
                // Levels at or past LevelsUnlocked are drawn at half alpha. A tap offers an era
                // unlock for coins, or sends the player to the coin screen (state 7) when the
                // balance is below the price.
                var prevcolor = GUI.color;
                GUI.color = new Color(1, 1, 1, 0.5f*prevcolor.a);

                levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked;
                if (starsEarned < LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i])
                    levelbuttonstyle.normal.background = (Texture2D)tex_level_blocked_grey;
                if (GUI.Button(rect_level, string.Empty, levelbuttonstyle) && !(alerta_visible))
                {
                    AudioSource.PlayClipAtPoint(click_clip, transform.position);
                    // Only Android and iPhone take the coin path; any other platform opens the
                    // store.
                    if ((Application.platform == RuntimePlatform.Android) ||
                        (Application.platform == RuntimePlatform.IPhonePlayer))
                    {
                        if (LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price)
                        {
                            alerta_buttons = true;
                            alerta_waiting = true;
                            createAlerta(LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", string.Empty + LevelSelection.coins_manager.GetPoints(), "price", string.Empty + LevelSelection.era_unlock_price));
                        }
                        else
                        {
                            AudioSource.PlayClipAtPoint(click_clip, transform.position);
                            MainMenu.last_state = 4;
                            MainMenu.state = 7;
                            MainMenu.time_start = Time.realtimeSinceStartup;
                        }
                    }
                    else
                    {
                        LevelSelection.goToAppStore();
                    }
                }

                if (LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i] > 0)
                {
                    rect_star = new Rect(
                        rect_level.xMin + (bw*0.1f),
                        rect_level.yMax - (bw*0.15f),
                        (bw*0.15f),
                        (bw*0.15f));
                    levelbuttonstyle.normal.background = (Texture2D)tex_star;
                    GUI.Button(rect_star, string.Empty, levelbuttonstyle);
                    MainMenu.default_anchor = TextAnchor.MiddleLeft;
                    if ((MainMenu.state == 4))
                        showLabel(rect_level.xMin + (bw*0.25f), rect_level.yMax - (bw*0.15f), rect_level.width, (bw*0.15f),
                            14*LocaleManager.sizeFactor,
                            LocaleManager.getLiteral("STARS_NEEDED", "stars", string.Empty + LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][i]));
                }

                GUI.color = prevcolor;
            }

            // levelStars is read from prefs only for tiles below LevelsUnlocked, so past that
            // point it keeps the last value read. A completed tile adds its record minus one to
            // starsEarned.
            if (levelStars == 0)
            {
                goodLevel = false;
            }
            else
            {
                goodLevel = true;
                starsEarned += levelStars - 1;
            }
        }

        // Leaderboard icons are drawn for the current world only; while googleImages is null,
        // startGoogleScores is retried every frame and does nothing unless the player is signed
        // in.
        if (!(googleImages == null))
        {
            GamesImage gi = null;
            for (int rx = 0; rx < googleImages.Count; rx++)
            {
                gi = (GamesImage)googleImages[rx];
                if ((gi != null) && (gi.world == MainMenu.currentWorld))
                {
                    gi.draw();
                }
            }
        }
        else
        {
            startGoogleScores();
        }

        // The total shown is starsEarned, summed over the tiles below LevelsUnlocked drawn above.
        if ((MainMenu.state == 4))
        {
            MainMenu.default_anchor = TextAnchor.UpperRight;
            showLabel(Screen.height*0.02f, Screen.height*0.01f, Screen.width*0.25f, Screen.height*0.1f,
                30*LocaleManager.sizeFactor, LocaleManager.getLiteral("YOU_HAVE_STARS", "stars", string.Empty + starsEarned));

            rect_star = new Rect(
                Screen.width*0.25f + (Screen.height*0.03f),
                (Screen.height*0.01f),
                bw*0.3f,
                bw*0.3f);
            levelbuttonstyle.normal.background = (Texture2D)tex_star;
            GUI.Button(rect_star, string.Empty, levelbuttonstyle);
        }

        buttonstyle.normal.background = (Texture2D)tex_backbutton;
        // Back returns to the carousel and requests an interstitial; last_state 4 makes the grid
        // slide right as it leaves.
        if (GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip, transform.position);
            MainMenu.state = 3;
            InterstialManager.showInterstitial(InterstialManager.KeyPoint.worldSelection);
            MainMenu.last_state = 4;
            MainMenu.time_start = Time.realtimeSinceStartup;
        }

        // Over one second the overlay goes from clear to black and, with sound on, listener volume
        // falls from 1 to 0; at 0.25 s the alpha is 0.25 and the volume 0.75. Then level 1 of
        // worlds 0 to 3 loads the world's intro scene, and any other level goes through
        // preloadLevel once, guarded by all_black.
        if (next_level > 0)
        {
            var elapsed = Time.realtimeSinceStartup - next_level_time;
            if (elapsed < 1)
            {
                all_black = false;
                if (audio_active == 1)
                    AudioListener.volume = 1 - elapsed;
                GUI.color = new Color(0, 0, 0, elapsed);
            }
            else
            {
                GUI.color = new Color(0, 0, 0, 1);
                if ((MainMenu.currentLevel == 1) && (MainMenu.currentWorld <= 3))
                {
                    Application.LoadLevel(LevelSelection.LevelPath[MainMenu.currentWorld] + "intro");
                }
                else
                {
                    if (!alerta_visible && !all_black)
                        preloadLevel();
                }

                all_black = true;
            }

            buttonstyle.normal.background = (Texture2D)tex_renmetra;
            GUI.Button(rect_full, string.Empty, buttonstyle);
        }

        // Outcome of the sign-in prompt from preloadLevel: yes signs in and cancels the pending
        // level by clearing next_level; otherwise waiting_result is cleared and, for that prompt,
        // the level loads.
        if ((waiting_result) && (!alerta_visible))
        {
            if ((alerta_result) && (alerta_join_google))
            {
                alerta_join_google = false;
                waiting_result = false;
                GameServicesBase.signInGames();
                next_level = 0;
            }
            else
            {
                waiting_result = false;
                if (alerta_join_google)
                    loadLevel();
            }
        }

        bm = carousel_bm;
    }

    /// <summary>
    /// Draws outlined, word-wrapped text in a screen rectangle. The GUI matrix is scaled so the
    /// style's font renders at fs relative to an 800-pixel-wide screen, and the rectangle is
    /// divided by the same factor so it covers the same screen area: fs 40 on a 1600-wide screen
    /// gives 40 / 80 × 2 = 1. The matrix is restored afterwards, while default_anchor and
    /// default_color are reset.
    /// </summary>
    public static void showLabel(float x, float y, float w, float h, float fs, string text)
    {
        if (MainMenu.textstyle == null)
        {
            MainMenu.textstyle = new GUIStyle();
            if (LocaleManager.isSimbolic)
                MainMenu.textstyle.font = (Font)Resources.Load("Fonts/GLAWB");
            else
                MainMenu.textstyle.font = (Font)Resources.Load("Fonts/GLAWB");
            MainMenu.textstyle.normal.textColor = Color.white;
            MainMenu.textstyle.wordWrap = true;
        }

        MainMenu.textstyle.alignment = MainMenu.default_anchor;
        var resizeFactor = fs/80f*((Screen.width + 0f)/800f);

        var r = new Rect(x/resizeFactor, y/resizeFactor, w/resizeFactor, h/resizeFactor);
        var aux = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one*resizeFactor);

        // d is 0.1% of the screen width in screen pixels, 1.28 at 1280 wide, expressed in scaled
        // units. Black copies go at (2d, 2d), (−d, 0), (d, 0), (0, −d) and (0, d) to form an
        // outline, then the coloured text at (−0.2d, −0.2d).
        var d = 0.001f/resizeFactor*Screen.width;
        MainMenu.textstyle.normal.textColor = new Color(0, 0, 0, 1);
        r.x += 2*d;
        r.y += 2*d;
        GUI.Label(r, text, MainMenu.textstyle);
        r.x -= 3*d;
        r.y -= 2*d;
        GUI.Label(r, text, MainMenu.textstyle);
        r.x += 2*d;
        GUI.Label(r, text, MainMenu.textstyle);
        r.x -= d;
        r.y -= d;
        GUI.Label(r, text, MainMenu.textstyle);
        r.y += 2*d;
        GUI.Label(r, text, MainMenu.textstyle);

        MainMenu.textstyle.normal.textColor = MainMenu.default_color;
        r.y -= d;

        r.y -= (d*0.2f);
        r.x -= (d*0.2f);

        GUI.Label(r, text, MainMenu.textstyle);

        GUI.matrix = aux;
        MainMenu.default_anchor = TextAnchor.MiddleCenter;
        MainMenu.default_color = Color.white;
    }

    /// <summary>
    /// For a signed-out player outside the isChinos and isAmazon builds, each level start
    /// increments numAskGoogle. When the stored count mod 4 is 1, the sign-in prompt appears
    /// instead of loading and drawLevelSelection handles the answer. Starting from 0, the prompt
    /// appears on the 2nd, 6th and 10th such start.
    /// </summary>
    public virtual void preloadLevel()
    {
        if (!GameServicesBase.isLoggedGames() && !GlobalData.isChinos && !GlobalData.isAmazon)
        {
            var ag = PlayerPrefs.GetInt("numAskGoogle", 0);
            if (ag%4 == 1)
            {
                createAlerta(LocaleManager.getLiteral("JOIN_GOOGLE_GAMES"));
                waiting_result = true;
                alerta_buttons = true;
                alerta_join_google = true;
                PlayerPrefs.SetInt("numAskGoogle", ag + 1);
                PlayerPrefs.Save();
                return;
            }
            else
            {
                PlayerPrefs.SetInt("numAskGoogle", ag + 1);
                PlayerPrefs.Save();
            }
        }

        loadLevel();
    }

    /// <summary>
    /// Maps the one-based currentLevel through LevelNumbers to a scene number, pads it to two
    /// digits and appends it to the world's LevelPath: 7 becomes "07", 12 stays "12". An
    /// interstitial is requested before the load.
    /// </summary>
    public static void loadLevel()
    {
        var levelstring = string.Empty;
        var realnum = LevelSelection.LevelNumbers[MainMenu.currentWorld][MainMenu.currentLevel - 1];
        if (realnum < 10)
            levelstring = levelstring + "0";
        levelstring = levelstring + realnum;
        InterstialManager.showInterstitial(InterstialManager.KeyPoint.level);
        Application.LoadLevel(
            LevelSelection.LevelPath[MainMenu.currentWorld] + levelstring);
    }

    /// <summary>
    /// Sums stars over currentWorld's levels, record minus one for each completed level: records 4,
    /// 0 and 2 give 3 + 0 + 1 = 4.
    /// </summary>
    public static int countEarnedStars()
    {
        var level_count = 0;
        int i;
        int stars;

        for (i = 0; i < LevelSelection.LevelCount[MainMenu.currentWorld]; i++)
        {
            stars = PlayerPrefs.GetInt(
                "LevelComplete_" + MainMenu.currentWorld + "_" + (i + 1), 0);
            if (stars > 0)
                level_count += (stars - 1);
        }

        return level_count;
    }

    /// <summary>
    /// Same sum as countEarnedStars, taken over every world's levels.
    /// </summary>
    public static int countTotalEarnedStars()
    {
        var level_count = 0;
        int i;
        int stars;

        int j;
        for (j = 0; j < LevelSelection.LevelCount.Length; j++)
        {
            for (i = 0; i < LevelSelection.LevelCount[j]; i++)
            {
                stars = PlayerPrefs.GetInt(
                    "LevelComplete_" + j + "_" + (i + 1), 0);
                if (stars > 0)
                    level_count += (stars - 1);
            }
        }

        return level_count;
    }

    /// <summary>
    /// Chooses what follows a finished level. Inside the world it advances currentLevel and loads
    /// it directly, or loads intro_level when the next level needs more stars than the world has.
    /// At the world's end or its unlock limit it sets the static menu state and loads intro_level:
    /// the level grid for a locked world, credits after the last world, otherwise the carousel,
    /// with the next world selected when it has levels.
    /// </summary>
    public static void loadNextLevel()
    {
        if ((MainMenu.currentLevel >= LevelSelection.LevelCount[MainMenu.currentWorld]) || ((!world_unlocked) && (MainMenu.currentLevel >= LevelSelection.LevelsUnlocked[MainMenu.currentWorld])))
        {
            if ((!world_unlocked) && MainMenu.currentLevel >= LevelSelection.LevelsUnlocked[MainMenu.currentWorld])
            {
                state = 4;
                last_state = 4;
            }
            else
            {
                state = 3;
                InterstialManager.showInterstitial(InterstialManager.KeyPoint.worldSelection);
                last_state = 3;
                // For the last world, the carousel state set just above is replaced by state 10,
                // which starts the credits.
                if (MainMenu.currentWorld >= LevelSelection.LevelCount.Length - 1)
                {
                    state = 10;
                    last_state = 2;
                }
                else
                {
                    if (LevelSelection.LevelCount[MainMenu.currentWorld + 1] == 0)
                    {
                        state = 3;
                        last_state = 3;
                    }
                    else
                    {
                        MainMenu.currentWorld++;
                        // lastCw and scrollDest now point at the next card while scrollOffset
                        // still holds the old position, so the carousel glides over when it is
                        // shown.
                        lastCw = -MainMenu.currentWorld;
                        scrollDest = lastCw*(bw_w + bm);
                        MainMenu.unlocking_level = MainMenu.currentWorld;
                        MainMenu.time_start = Time.realtimeSinceStartup;
                    }
                }
            }

            Application.LoadLevel("intro_level");
        }
        else
        {
            MainMenu.currentLevel++;
            var numStars = MainMenu.countEarnedStars();
            // LevelStarsNeeded is indexed by the zero-based level, hence currentLevel − 1 after
            // the increment.
            if (LevelSelection.LevelStarsNeeded[MainMenu.currentWorld][MainMenu.currentLevel - 1] > numStars)
                Application.LoadLevel("intro_level");
            else
                MainMenu.loadLevel();
        }
    }

    public static bool checkGenuineVersion()
    {
        return true;
    }

    public static bool checkGenuineVersionAndroid()
    {
        return true;
    }

    /// <summary>
    /// State 7: if the balance already covers the era price, it goes straight back to the level
    /// grid. Otherwise it shows the balance and the price, a free-coins offer in the lite build, an
    /// unlock button and a back button, both of which return to the level grid.
    /// </summary>
    public virtual void drawCoinsPurchase()
    {
        if (LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price)
        {
            state = 4;
            last_state = 3;
        }
        else
        {
            MainMenu.default_anchor = TextAnchor.UpperCenter;
            showLabel(Screen.width*0.22f, Screen.height*0.1f, Screen.width*0.5f, Screen.height*0.1f,
                25*LocaleManager.sizeFactor,
                LocaleManager.getLiteral("YOU_HAVE_STARS", "stars", string.Empty + LevelSelection.coins_manager.GetPoints()));
            rect_star = new Rect((Screen.width*0.6f), (Screen.height*0.1f), (bw*0.2f), (bw*0.2f));
            levelbuttonstyle.normal.background = (Texture2D)tex_coins;
            GUI.Button(rect_star, string.Empty, levelbuttonstyle);

            MainMenu.default_anchor = TextAnchor.UpperCenter;
            showLabel(Screen.width*0.2f, Screen.height*0.2f, Screen.width*0.6f, Screen.height*0.3f,
                20*LocaleManager.sizeFactor,
                LocaleManager.getLiteral("YOU_NEED_COINS", "coins", string.Empty + LevelSelection.era_unlock_price));

            tex_get_free = (Texture)Resources.Load("Buttons/get_free");
            if (GlobalData.isLite)
            {
                levelbuttonstyle.normal.background = (Texture2D)tex_get_free;
                if (
                    GUI.Button(
                        new Rect(Screen.width*0.3f, Screen.height*0.32f, Screen.width*0.4f,
                            ((Screen.width*0.4f)*tex_get_free.height/tex_get_free.width)), string.Empty,
                        levelbuttonstyle))
                {
                    AudioSource.PlayClipAtPoint(click_clip, transform.position);
                    TapjoyPlugin.ShowOffers();
                }

                showLabel(Screen.width*0.3f, Screen.height*0.33f, Screen.width*0.35f,
                    ((Screen.width*0.35f)*tex_get_free.height/tex_get_free.width), 46*LocaleManager.sizeFactor,
                    LocaleManager.getLiteral("GET_FREE"));
            }

            MainMenu.default_anchor = TextAnchor.UpperCenter;
            showLabel(Screen.width*0.2f, Screen.height*0.6f, Screen.width*0.6f, Screen.height*0.3f,
                25*LocaleManager.sizeFactor,
                LocaleManager.getLiteral("UNLOCK_GOOGLE_PLAY"));

            levelbuttonstyle.normal.background = (Texture2D)tex_unlock;
            if (
                GUI.Button(
                    new Rect(Screen.width*0.3f, Screen.height*0.7f, Screen.width*0.4f,
                        ((Screen.width*0.4f)*tex_get_free.height/tex_get_free.width)), string.Empty,
                    levelbuttonstyle))
            {
                // Returns to the level grid of the world last tapped in the carousel.
                MainMenu.currentWorld = world_selected_to_purchase;
                MainMenu.state = 4;
                MainMenu.last_state = 3;
                MainMenu.time_start = Time.realtimeSinceStartup;
                waiting_result = false;
            }

            showLabel(Screen.width*0.3f, Screen.height*0.7f, Screen.width*0.4f,
                ((Screen.width*0.4f)*tex_get_free.height/tex_get_free.width), 46*LocaleManager.sizeFactor,
                LocaleManager.getLiteral("UNLOCK_ERA"));
            buttonstyle.normal.background = (Texture2D)tex_backbutton;
            if (GUI.Button(rect_button_back, string.Empty, buttonstyle))
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                MainMenu.state = 4;
                MainMenu.last_state = 7;
                MainMenu.time_start = Time.realtimeSinceStartup;
            }
        }
    }

    /// <summary>
    /// State 8: shows the balance and the era price with an unlock button; enough coins raise a
    /// yes/no alert, otherwise the coin screen opens. Back returns to the carousel, moving it from
    /// the current card to the next and marking that world for the padlock fade.
    /// </summary>
    public virtual void drawProposeUnlock()
    {
        MainMenu.default_anchor = TextAnchor.UpperCenter;
        showLabel(Screen.width*0.22f, Screen.height*0.2f, Screen.width*0.5f, Screen.height*0.2f,
            30*LocaleManager.sizeFactor,
            LocaleManager.getLiteral("YOU_HAVE_STARS", "stars", string.Empty + LevelSelection.coins_manager.GetPoints()));
        rect_star = new Rect((Screen.width*0.57f), (Screen.height*0.2f), (bw*0.4f), (bw*0.4f));
        levelbuttonstyle.normal.background = (Texture2D)tex_coins;
        GUI.Button(rect_star, string.Empty, levelbuttonstyle);

        MainMenu.default_anchor = TextAnchor.UpperCenter;
        showLabel(Screen.width*0.2f, Screen.height*0.4f, Screen.width*0.6f, Screen.height*0.3f,
            20*LocaleManager.sizeFactor,
            LocaleManager.getLiteral("YOU_CAN_UNLOCK", "price", string.Empty + LevelSelection.era_unlock_price));

        levelbuttonstyle.normal.background = (Texture2D)tex_unlock;
        if (
            GUI.Button(
                new Rect(Screen.width*0.25f, Screen.height*0.56f, Screen.width*0.5f,
                    ((Screen.width*0.5f)*tex_unlock.height/tex_unlock.width)), string.Empty, levelbuttonstyle))
        {
            if (LevelSelection.coins_manager.GetPoints() >= LevelSelection.era_unlock_price)
            {
                alerta_buttons = true;
                alerta_waiting = true;
                createAlerta(
                    LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", string.Empty + LevelSelection.coins_manager.GetPoints(), "price", string.Empty + LevelSelection.era_unlock_price));
            }
            else
            {
                AudioSource.PlayClipAtPoint(click_clip, transform.position);
                MainMenu.last_state = 4;
                MainMenu.state = 7;
                MainMenu.time_start = Time.realtimeSinceStartup;
            }
        }

        showLabel(Screen.width*0.25f, Screen.height*0.56f, Screen.width*0.5f,
            ((Screen.width*0.5f)*tex_unlock.height/tex_unlock.width), 46*LocaleManager.sizeFactor,
            LocaleManager.getLiteral("UNLOCK_ERA"));

        buttonstyle.normal.background = (Texture2D)tex_backbutton;
        if (GUI.Button(rect_button_back, string.Empty, buttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip, transform.position);
            MainMenu.time_start = Time.realtimeSinceStartup;
            MainMenu.state = 3;
            InterstialManager.showInterstitial(InterstialManager.KeyPoint.worldSelection);
            MainMenu.last_state = 3;
            // The offset is set to the current card and the target to the next; from world 2 the
            // carousel starts at -2 pitches and glides to -3.
            scrollOffset = -(MainMenu.currentWorld)*(bw_w + bm);
            scrollCurrent = 0;
            MainMenu.currentWorld++;
            scrollDest = -(MainMenu.currentWorld)*(bw_w + bm);
            MainMenu.unlocking_level = MainMenu.currentWorld;
        }
    }

    /// <summary>
    /// Coroutine that fetches the current world's asset bundle, from a local copy when one exists
    /// for this build number and remotely otherwise; a remote download is saved for next time. On
    /// success the WWW is disposed and download set back to null; on error it stays set so
    /// OnGUIDownload can show the error.
    /// </summary>
    public virtual IEnumerator StartDownload()
    {
        string file = LevelSelection.getEraFilename(MainMenu.currentWorld);

        isAssetCached = mobileIntegration.persistentDownloadExists(file, LevelSelection.buildNumber);

        string url = mobileIntegration.getAssetDownloadURL(file, isAssetCached, LevelSelection.buildNumber);

        download = new WWW(url);

        yield return download;
        if (download.error == null)
        {
            assetBundle = download.assetBundle;

            if (!isAssetCached)
                mobileIntegration.savePersistentAsset(file, download.bytes, LevelSelection.buildNumber);

            download.Dispose();
            download = null;
        }
        else
        {
            Debug.Log(download.error);
        }
    }

    /// <summary>
    /// Starts the download on its first call; afterwards shows progress as a whole percentage, a
    /// loading message for a local copy, or an error message.
    /// </summary>
    public virtual void OnGUIDownload()
    {
        if (download == null)
        {
            StartCoroutine(StartDownload());
        }
        else
        {
            int progress = (int) (download.progress*100);

            if (download.error == null)
            {
                if (!isAssetCached)
                {
                    if (progress < 100)
                        showLabel(Screen.width*0.2f, Screen.height*0.4f, Screen.width*0.6f, Screen.height*0.2f,
                            42*LocaleManager.sizeFactor, "Downloading " + progress + "%");
                    else
                        showLabel(Screen.width*0.2f, Screen.height*0.4f, Screen.width*0.6f, Screen.height*0.2f,
                            42*LocaleManager.sizeFactor, "Done! Wait a moment please...");
                }
                else
                {
                    showLabel(Screen.width*0.2f, Screen.height*0.4f, Screen.width*0.6f, Screen.height*0.2f,
                        42*LocaleManager.sizeFactor, "Loading. Wait a moment please...");
                }
            }
            else
            {
                showLabel(Screen.width*0.2f, Screen.height*0.4f, Screen.width*0.6f, Screen.height*0.2f,
                    42*LocaleManager.sizeFactor, "Some error occurred while downloading.");
            }
        }
    }

    /// <summary>
    /// Draws the coin balance and a buy button over the top-right background, only in the lite
    /// build, outside isChinos and when coins are in use. The buy tile sits 29% of the width right
    /// of the coin icon, 2.3 times its height, raised by 45% of that height, with the tile
    /// texture's aspect.
    /// </summary>
    public virtual void showCoins()
    {
        Rect r;
        r = new Rect();

        var units = 0.62f;

        if (!GlobalData.isLite)
            return;
        if (GlobalData.isChinos)
            return;
        if (!(LevelSelection.usesCoins))
            return;

        showBG3(1);

        r = new Rect(Screen.width*(units - 0.055f), Screen.height*0.005f, Screen.width*0.05f, Screen.width*0.05f);
        GUI.DrawTexture(r, tex_coins, ScaleMode.StretchToFill);

        MainMenu.default_anchor = TextAnchor.UpperLeft;
        // The font size 30 is passed without the locale size factor.
        showLabel(Screen.width*units, 0, Screen.width*0.2f, Screen.height*0.2f, 30,
            formatNumber(string.Empty + LevelSelection.coins_manager.GetPoints()));

        r.x = r.x + Screen.width*0.29f;
        levelbuttonstyle.normal.background = (Texture2D)tex_level_complete;
        r.height = r.height*2.3f;
        r.y = r.y - r.height*0.45f;
        r.width = r.height*tex_level_complete.width/tex_level_complete.height;


        if (GUI.Button(r, string.Empty, levelbuttonstyle))
        {
            AudioSource.PlayClipAtPoint(click_clip, transform.position);

            InAppPayments.is_enabled = true;
        }

        showLabel(r.x, r.y + r.height*0.4f, r.width*0.9f, r.height*0.5f, 28*LocaleManager.sizeFactor, LocaleManager.getLiteral("BUY"));
    }

    /// <summary>
    /// Draws tex_ready3 tinted black at 55% of the given alpha, then leaves GUI.color white at that
    /// alpha for what follows.
    /// </summary>
    public virtual void showBG3(float alpha)
    {
        GUI.color = new Color(0, 0, 0, 0.55f*alpha);
        buttonstyle.normal.background = (Texture2D)tex_ready3;
        GUI.DrawTexture(rect_bg3, tex_ready3, ScaleMode.StretchToFill);
        GUI.color = new Color(1f, 1f, 1f, alpha);
    }

    /// <summary>
    /// When signed in, loads the last saved friends leaderboard first and then the fresh one,
    /// saving the fresh one only if it held a levels entry; if it did not, googleScores keeps the
    /// saved data. setScoreImages then builds the icons.
    /// </summary>
    public virtual void startGoogleScores()
    {
        if (GameServicesBase.isLoggedGames())
        {
            string saved_google_ld = PlayerPrefs.GetString("old_friends_leaderboards", "[]");

            loadLeaderboardFromString(saved_google_ld);

            var ret = GameServicesTrain.getLeaderboardMetaDataFriendsGame();

            if (loadLeaderboardFromString(ret) == true)
                PlayerPrefs.SetString("old_friends_leaderboards", ret);
            setScoreImages();
        }
    }

    /// <summary>
    /// Parses a JSON array of leaderboards and takes the scores of the first entry whose id is the
    /// levels leaderboard, wrapping a single score object into a one-element Array. Returns true
    /// only when scores were found; otherwise googleScores is left as it was.
    /// </summary>
    public virtual bool loadLeaderboardFromString(string ld)
    {
        var res = false;

        var lb_cells = (Array) JSONParse.JSONParse(ld);
        for (var j = 0; j < lb_cells.length; j++)
        {
            Hashtable aux = (Hashtable) lb_cells[j];
            if (RuntimeServices.EqualityOperator(aux["id"], GameServicesTrain.LEADERBOARD_ID_TRAIN_CRISIS_LEVELS))
            {
                if (!(aux["scores"] is Array) && (aux["scores"] != null))
                {
                    googleScores = new Array();
                    googleScores.Add(aux["scores"]);
                    res = true;
                }
                else
                    if (aux["scores"] != null)
                    {
                        googleScores = (Array) aux["scores"];
                        res = true;
                    }
                    else
                    {
                        Debug.Log("ERROR leaderboards");
                    }


                break;
            }
        }

        return res;
    }

    /// <summary>
    /// Turns each score entry with a rank and a name into an icon on the level grid. The score
    /// packs world × 100 + level: 312 gives world 3 and level 12, placed in column 0, row 2. It
    /// recomputes the grid sizes and overwrites bm, which drawLevelSelection, its caller through
    /// startGoogleScores, restores at its end.
    /// </summary>
    public virtual void setScoreImages()
    {
        if (googleScores == null)
            return;
        googleImages = new ArrayList();
        var r = new Rect();
        for (var i = 0; i < googleScores.length; i++)
        {
            var aux = (Hashtable) googleScores[i];
            if ((aux == null) || (aux["score"] == null))
                continue;

            bw = Screen.width*0.15f;
            bh = bw*tex_level_complete.height/tex_level_complete.width;
            bm = Screen.width*0.005f;
            bm2 = (Screen.width - (6*bw) - (5*bm))/2;
            bm3 = (Screen.height - (4*bh) - (3*bm))/2;

            var score = UnityBuiltins.parseInt(aux["score"] + string.Empty);
            if ((aux["rank"] != null) && (aux["name"] != null))
            {
                var world = (int) Mathf.Floor(score/100);
                var level = score%100;
                r = new Rect(
                    (level%6)*(bm + bw) + bm2, ((level/6)*(bh + bm)) + bm3, bh/2.15f, bh/2.15f);

                googleImages.Add(new GamesImage(r, aux["icon"] + string.Empty, world));
            }
        }
    }
}

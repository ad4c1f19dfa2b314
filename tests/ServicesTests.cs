/*
 * Drives the game-services layer end to end: cloud saves passed between simulated devices, pending
 * scores, the editor services class, the player avatar widget, era bundle caching, the mobile ads
 * and tracker bridge, and the HTTP helper. Devices are separate data folders under one test
 * folder, java and cloud activity is read back from the log, and a local HttpListener serves as
 * the remote end for HTTPRequest.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	// The menu scene on the device whose data folder is named; every device shares the test's cloud folder.
	void Device(string name)
	{
		// Resets the host and points DataPath at that device's folder, then re-registers the
		// scenes and starts the menu; the two frames let it start up.
		EngineHost.Reset();
		EngineHost.DataPath = Path.Combine(Dir, name);
		Scenes.Register();
		Start("intro_level");
		Frames(2);
	}

	/// <summary>
	/// Completion result for world 0, level n; 0 when that level was never completed.
	/// </summary>
	static int Level(int n) => PlayerPrefs.GetInt("LevelComplete_0_" + n, 0);

	[Fact]
	public void CloudSaveReachesASignedInDeviceMergesConflictsAndLoadingOnlyRaisesResults()
	{
		// Device a saves 30 points and levels 1=3, 2=1 to slot 0; signing in on b then loads
		// exactly those.
		Device("a");
		GameServicesBase.signInGames();
		Frames(1);
		LevelSelection.coins_manager.AwardPoints(30);
		PlayerPrefs.SetInt("LevelComplete_0_1", 3);
		PlayerPrefs.SetInt("LevelComplete_0_2", 1);
		GameServicesTrain.saveCloudDataGames();
		Assert.True(Logged("cloud: slot 0 saved"));

		Device("b");
		GameServicesBase.signInGames();
		Frames(1);
		Assert.Equal(30, LevelSelection.coins_manager.GetPoints());
		Assert.Equal(new[] { 3, 1 }, new[] { Level(1), Level(2) });
		LevelSelection.coins_manager.AwardPoints(20);
		PlayerPrefs.SetInt("LevelComplete_0_2", 2);
		GameServicesTrain.saveCloudDataGames();

		Device("a");
		PlayerPrefs.SetInt("LevelComplete_0_1", 4);
		// Device a still holds 30 points and now level 1=4, while the cloud holds b's 50 points
		// and level 2=2; the save meets that conflict and merges by keeping the higher of each,
		// giving 50 points and levels 4, 2.
		GameServicesTrain.saveCloudDataGames();
		Frames(1);
		Assert.True(Logged("cloud: conflict on slot 0"));
		Assert.Equal(50, LevelSelection.coins_manager.GetPoints());
		Assert.Equal(new[] { 4, 2 }, new[] { Level(1), Level(2) });

		Device("b");
		PlayerPrefs.SetInt("LevelComplete_0_2", 5);
		// Loading only raises values: b's local level 2 of 5 beats the cloud's 2, and points stay
		// at 50.
		GameServicesTrain.loadCloudDataGames();
		Frames(1);
		Assert.Equal(50, LevelSelection.coins_manager.GetPoints());
		Assert.Equal(new[] { 4, 5 }, new[] { Level(1), Level(2) });

		// A conflict on another slot merges both states and answers on that slot alone.
		string slot0 = File.ReadAllText(Path.Combine(Dir, "cloud", "slot0.txt"));
		// The part before ')' picks the slot; merging raises levels 3 and 4 to 2 and 3 and points
		// from 50 to 57, writes slot 1, and leaves slot 0 exactly as it was.
		com.unity3d.player.UnityPlayer.UnitySendMessage("GameServicesTrain", "resolveConflictCloudSaveGamesSelector", "1)0_3:2|#coins:c>7,|0_4:3|");
		Frames(1);
		Assert.Equal(57, LevelSelection.coins_manager.GetPoints());
		Assert.Equal(new[] { 2, 3 }, new[] { Level(3), Level(4) });
		Assert.Contains("0_4:3|", File.ReadAllText(Path.Combine(Dir, "cloud", "slot1.txt")));
		Assert.Equal(slot0, File.ReadAllText(Path.Combine(Dir, "cloud", "slot0.txt")));
		com.unity3d.player.UnityPlayer.UnitySendMessage("GameServicesTrain", "loadCallbackCloudSaveGamesSelector", "1)0_5:4|");
		Frames(1);
		Assert.Equal(4, Level(5));

		// Device e never signs in, so save and load each log exactly one not-signed-in line and
		// change no levels.
		Device("e");
		Log.Clear();
		GameServicesTrain.saveCloudDataGames();
		GameServicesTrain.loadCloudDataGames();
		Frames(1);
		Assert.Equal(new[] { "games: not signed in", "games: not signed in" }, Log.Where(line => line.StartsWith("games:") || line.StartsWith("cloud:")));
		Assert.Equal(0, Level(1));
	}

	[Fact]
	public void ScoresWhileSignedOutKeepTheBestAsPending()
	{
		Start("intro_level");
		Frames(2);
		// Signed out, only the best score so far is kept, so 200 does not replace 300 and nothing
		// is sent.
		GameServicesBase.sendScore(300, "board");
		GameServicesBase.sendScore(200, "board");
		Assert.Equal(300, PlayerPrefs.GetInt("pendingBestScore", 0));
		Assert.False(Logged("games: best score"));

		GameServicesBase.signInGames();
		// Once signed in, the score is sent at once and the older pending value is left as stored.
		GameServicesBase.sendScore(700, "board");
		Assert.True(Logged("games: best score on board is 700"));
		Assert.Equal(300, PlayerPrefs.GetInt("pendingBestScore", 0));
	}

	[Fact]
	public void EditorServicesDoNothingAndKeepScoresPending()
	{
		// With EditorGameServices in the scene every call does nothing: nobody signs in, the shown
		// name is empty, no java call is made and the score waits as pending.
		new GameObject("services").AddComponent<EditorGameServices>();
		Frames(1);
		GameServicesBase.signInGames();
		GameServicesBase.setAchievement("a");
		GameServicesBase.showLeaderBoard();
		GameServicesBase.sendScore(40, "board");
		Assert.False(GameServicesBase.isLoggedGames());
		Assert.Equal(string.Empty, GameServicesBase.getShowName());
		Assert.Equal(40, PlayerPrefs.GetInt("pendingBestScore", 0));
		Assert.False(Logged("java:"));
	}

	class ImageView : MonoBehaviour
	{
		public GamesImage image;

		void OnGUI()
		{
			if (image.button())
				Debug.Log("image clicked");
		}
	}

	[Fact]
	public void GamesImageShowsThePlaceholderThenTheAvatarInItsFrame()
	{
		Start("intro_level");
		Frames(2);
		ImageView view = new GameObject("view").AddComponent<ImageView>();
		// A null image draws the plus placeholder in the rect; the frame reaches 30 past each
		// side, 43 above and 32 below, so 200,100,200,200 becomes 170,57,260,275.
		view.image = new GamesImage(new Rect(200, 100, 200, 200), null, 0);
		Frames(1);
		Assert.Equal(new Rect(200, 100, 200, 200), RectOf("DrawTexture", "plus"));
		Assert.Equal(new Rect(170, 57, 260, 275), RectOf("DrawTexture", "photo_frame"));

		view.image = new GamesImage(new Rect(200, 100, 200, 200), "avatar:player1", 0);
		Frames(1);
		Assert.False(Drawn("DrawTexture", "plus"));
		Assert.True(Drawn("DrawTexture", "photo_frame"));
		// 300,200 lies inside the image rect, so button() returns true.
		EngineHost.Click(300, 200);
		Assert.True(Logged("image clicked"));
	}

	[Fact]
	public void EraBundleIsReadFromPersistentDataWhenCachedElseDownloaded()
	{
		Start("intro_level");
		Frames(2);
		MainMenu menu = GameObject.Find("Main Camera").GetComponent<MainMenu>();
		string file = LevelSelection.getEraFilename(MainMenu.currentWorld);
		// A bundle saved for the current build counts as cached, so the menu reads it and shows
		// the loading text.
		mobileIntegration.savePersistentAsset(file, new byte[] { 1, 2, 3 }, LevelSelection.buildNumber);
		menu.OnGUIDownload();
		menu.OnGUIDownload();
		Assert.Contains(GUI.DrawList, line => line.Contains("\"Loading. Wait a moment please...\""));

		MainMenu.currentWorld = 1;
		file = LevelSelection.getEraFilename(1);
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		// World 1 has no cached bundle and its download completes on its own time, so the loop
		// steps a frame and redraws until the error text appears or ten seconds pass; the failed
		// download leaves no file behind.
		do
		{
			Frames(1);
			GUI.BeginFrame();
			menu.OnGUIDownload();
		}
		while (!GUI.DrawList.Any(line => line.Contains("\"Some error occurred while downloading.\"")) && clock.ElapsedMilliseconds < 10000);
		Assert.Contains(GUI.DrawList, line => line.Contains("\"Some error occurred while downloading.\""));
		Assert.False(mobileIntegration.persistentDownloadExists(file, LevelSelection.buildNumber));
	}

	[Fact]
	public void MobileIntegrationSetsUpTheTrackerOnceAndShowsBannersOnlyWhenFree()
	{
		Start("intro_level");
		Frames(2);
		// Called again after the scene has started, yet Alerts.initialize and setupAds each appear
		// once; the lite build passes the lite market URL.
		mobileIntegration.inicializar();
		mobileIntegration.trackPageView("page");
		mobileIntegration.showAd();
		Assert.Single(Log, line => line.StartsWith("java: Alerts.initialize(") && line.Contains(", " + LevelSelection.market_url_lite + ", "));
		Assert.Single(Log, line => line.StartsWith("java: GameActivity.setupAds("));
		Assert.True(Logged("java: Alerts.trackPageView(page)"));
		Assert.True(Logged("java: GameActivity.showAd()"));

		Log.Clear();
		// A full Amazon build takes the Amazon market URL and makes no ad calls to GameActivity.
		GlobalData.isLite = false;
		GlobalData.isAmazon = true;
		Start("intro_level");
		Frames(1);
		Assert.Equal(LevelSelection.amazon_url, mobileIntegration.MARKET_URL);
		mobileIntegration.showAd();
		mobileIntegration.hideAd();
		Assert.False(Logged("java: GameActivity."));
	}

	// A server on the loopback address for one test: answers each request with handle(number, request).
	static HttpListener Serve(out string url, System.Func<int, HttpListenerRequest, (int, string, string)> handle)
	{
		// Binding port 0 lets the system pick a free port, which is read and released so the
		// HttpListener can use it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port + "/";
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		Task.Run(() =>
		{
			// n counts requests from 0; GetContext throws once the listener is stopped or
			// disposed, and that ends the loop.
			for (int n = 0; server.IsListening; n++)
			{
				HttpListenerContext context;
				try { context = server.GetContext(); } catch (System.Exception) { return; }
				(int status, string cookie, string body) = handle(n, context.Request);
				context.Response.StatusCode = status;
				if (cookie != null)
					context.Response.Headers.Add("Set-Cookie", cookie);
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
		return server;
	}

	[Fact]
	public void HttpRequestKeepsTheFirstCookieAndRetriesBytesThreeTimes()
	{
		System.Collections.Concurrent.ConcurrentQueue<string> seen = new System.Collections.Concurrent.ConcurrentQueue<string>();
		using (HttpListener server = Serve(out string url, (n, request) =>
		{
			seen.Enqueue(request.Url.AbsolutePath + " " + request.Headers["Cookie"]);
			return request.Url.AbsolutePath == "/fail" ? (500, null, "") : (200, n == 0 ? null : "session=s" + n, "page" + n);
		}))
		{
			// Request 0 sets no cookie, request 1 sets session=s1 and later ones set s2 and s3,
			// yet the client keeps sending s1, the first cookie it received.
			Assert.Equal("page0", HTTPRequest.getResponse(url + "text"));
			Assert.Equal("page1", HTTPRequest.getResponse(url + "text"));
			HTTPRequest.getResponse(url + "text");
			HTTPRequest.getResponse(url + "text");
			Assert.Equal(new[] { "/text ", "/text ", "/text session=s1", "/text session=s1" }, seen.ToArray());

			// The fifth request, numbered 4, answers page4. /fail answers 500 every time;
			// getResponseBytes tries three times, then returns null.
			Assert.Equal("page4", Encoding.UTF8.GetString(HTTPRequest.getResponseBytes(url + "bytes")));
			Assert.Null(HTTPRequest.getResponseBytes(url + "fail"));
			Assert.Equal(3, seen.Count(line => line.StartsWith("/fail")));
		}
	}
}

using UnityEngine;

// The scenes the code loads by name, each built as the engine builds a saved scene: the objects,
// their components, and the values the inspector would hold. Fields are set after AddComponent;
// none of these scripts reads them in Awake.
public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("first", BuildFirst);
		EngineHost.RegisterScene("intro_level", BuildIntro);

		for(int w=0;w<LevelSelection.LevelCount.Length;w++)
		{
			int era = w;

			if(era <= 3) EngineHost.RegisterScene(LevelSelection.LevelPath[era] + "intro", delegate { BuildFilm(era, false); });

			for(int i=0;i<LevelSelection.LevelCount[era];i++)
			{
				int num = LevelSelection.LevelNumbers[era][i];
				EngineHost.RegisterScene(LevelSelection.LevelPath[era] + (num < 10 ? "0" : "") + num, delegate { BuildLevel(era, num); });
			}

			if(era <= 3) EngineHost.RegisterScene(LevelSelection.LevelPath[era] + "final", delegate { BuildFilm(era, true); });
		}
	}

	static Texture Load(string path)
	{
		return (Texture)Resources.Load(path);
	}

	static void BuildFirst()
	{
		GPlayDownloader downloader = new GameObject("Main Camera").AddComponent<GPlayDownloader>();
		downloader.pantalla_texture = Load("Textures/splash");
	}

	static void BuildIntro()
	{
		new GameObject("mobileIntegration").AddComponent<mobileIntegration>();

		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<MainMenu>();
		cam.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Audio/music_menu", typeof(AudioClip));
		cam.AddComponent<InAppPayments>();

		new GameObject("DailyRewards").AddComponent<DailyRewards>();
		new GameObject("GameServicesTrain").AddComponent<GameServicesTrain>();
		new GameObject("InAppsTrain").AddComponent<InAppsTrain>();
	}

	// A level of era w, number n (1 to 12). The targets grow a little with the number and the era.
	static void BuildLevel(int w, int n)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0, 60, -45);
		cam.AddComponent<Camera>();
		WorldUpdater world = cam.AddComponent<WorldUpdater>();
		cam.AddComponent<SolutionRecorder>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<InAppPayments>();

		world.tutorial = string.Empty;
		if(w == 0 && n == 1)
		{
			world.tutorial = "TUTORIAL_1";
			world.tutorial_image = Load("Textures/tutorial_1");
		}

		int trains = n <= 6 ? 2 : 3;

		world.minClicks = 1 + n / 3 + w % 2;
		world.numTNT = n % 4 == 0 ? 1 + w / 3 : 0;
		world.targetMoney = n % 3 == 0 ? 50 * (w + 1) : 0;
		world.targetPassengers = new int[4];
		if(n % 3 == 2) world.targetPassengers[1 + (n + w) % trains] = 1 + w / 2;

		for(int i=1;i<=trains;i++) AddTrain("Train" + i, i, i);

		// A ghost train (colour 0) on some levels, a car crossing on others.
		if((n + w) % 4 == 3) AddTrain("Train" + (trains + 1), 0, trains + 1);

		if((n + w) % 5 == 4)
		{
			GameObject car = new GameObject("Car1");
			car.tag = "car";
			car.transform.position = new Vector3(0, 0, 10);
		}
	}

	static void AddTrain(string name, int color, int slot)
	{
		GameObject train = new GameObject(name);
		train.tag = "Player";
		train.transform.position = new Vector3(-20 + 10 * slot, 0, 0);
		TrainMovement movement = train.AddComponent<TrainMovement>();
		movement.color = color;
	}

	// The cut scene before level 1 (intro) or after the last level (final) of era w.
	static void BuildFilm(int w, bool final)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		FilmFinal film = cam.AddComponent<FilmFinal>();

		film.background = Load("postals/postal_" + (w + 1));
		film.personaje1 = Load("postals/personaje1");
		film.personaje2 = Load("postals/personaje2");
		film.personaje3 = Load("postals/personaje3");
		film.personaje4 = Load("postals/personaje4");
		film.personaje5 = Load("postals/personaje5");
		film.personaje6 = Load("postals/personaje6");

		string key = (final ? "FINAL_" : "INTRO_") + (w + 1);
		film.texto1 = key + "_A";
		film.texto2 = key + "_B";
		film.es_final = final;
		film.alternar_personajes = w % 2 == 1;
	}
}

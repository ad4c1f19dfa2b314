using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the player does: a fresh process state, its own data folders, the
// scenes the player registers, frames run and clicks at the rects the draw list gives.
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Log = new List<string>();
	protected readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Assembly assembly in new[] { typeof(MainMenu).Assembly, typeof(EngineHost).Assembly })
				foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute))))
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsLiteral && !field.IsInitOnly)
							initial[field] = Copy(field.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> field in initial)
			field.Key.SetValue(null, Copy(field.Value));
		EngineHost.Reset();

		EngineHost.DataPath = Path.Combine(Dir, "data");
		EngineHost.StoragePath = Path.Combine(Dir, "storage");
		EngineHost.CloudPath = Path.Combine(Dir, "cloud");
		EngineHost.Output = Log.Add;
		Directory.CreateDirectory(Path.Combine(Dir, "storage", "obb"));
		File.WriteAllText(Path.Combine(Dir, "storage", "obb", "main.1.game.obb"), "data");
		Scenes.Register();
	}

	// The static state of the game and the stand-ins as a new process has it, taken before the first
	// test runs and put back before each one.
	static Dictionary<FieldInfo, object> initial;

	static object Copy(object value) => value is System.Array array ? array.Clone() : value;

	public void Dispose()
	{
		Assert.DoesNotContain(Log, line => line.StartsWith("exception"));
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}

	protected void Start(string scene) => EngineHost.LoadScene(scene);
	protected void Frames(int n) => EngineHost.Frames(n);
	protected void Wait(float seconds) => EngineHost.Frames((int)Math.Ceiling(seconds * 30));
	protected List<string> Gui => EngineHost.LastDrawList;

	protected bool Shows(string text) => Gui.Any(line => line.Contains("\"" + text + "\""));

	protected bool Drawn(string kind, string tex) => Gui.Any(line => line.StartsWith(kind + " ") && line.Contains(" tex=" + tex + " "));

	// The screen rect of the nth draw-list line of that kind with that texture.
	protected Rect RectOf(string kind, string tex, int nth = 0)
	{
		string line = Gui.Where(l => l.StartsWith(kind + " ") && l.Contains(" tex=" + tex + " ")).ElementAtOrDefault(nth);
		Assert.True(line != null, kind + " " + tex + " is not drawn:\n" + string.Join("\n", Gui));
		float[] v = line.Split(' ')[1].Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		return new Rect(v[0], v[1], v[2], v[3]);
	}

	protected void Click(string tex, int nth = 0)
	{
		Rect r = RectOf("Button", tex, nth);
		EngineHost.Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	protected void Key(KeyCode key) => EngineHost.Key(key);

	protected bool Logged(string text) => Log.Any(line => line.Contains(text));

	// From the first scene to the main menu (state 2), past the splash and the daily reward.
	protected void ToMainMenu()
	{
		Start("first");
		Wait(7);
		if (DailyRewards.visible)
			Click("next");
		Frames(2);
	}
}

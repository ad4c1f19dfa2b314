using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// The start: loads a scene (the argument, else "first") and runs frames as typed commands ask.
public static class Program
{
	const string Usage = "commands: frames N | wait SECONDS | click X Y | drag X1 Y1 X2 Y2 | key NAME | gui | set PATH VALUE | get PATH | background | foreground | prefs | scene | quit";

	public static void Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadScene(args.Length > 0 ? args[0] : "first");

		string line;
		while(!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if(line == string.Empty) continue;
			if(line == "quit") break;

			// A command is read whole before it runs, so a mistyped one runs nothing.
			Action command = null;
			try
			{
				command = Read(line);
			}
			catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
			{
			}

			if(command == null) Console.WriteLine(Usage);
			else command();
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Action Read(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(a[0].Length).Trim();

		switch(a[0])
		{
		case "frames":
			int n = int.Parse(a[1]);
			return () => EngineHost.Frames(n);
		case "wait":
			int frames = (int)Math.Round(Number(a[1]) * 30);
			return () => EngineHost.Frames(frames);
		case "click":
			float x = Number(a[1]), y = Number(a[2]);
			return () => EngineHost.Click(x, y);
		case "drag":
			float x1 = Number(a[1]), y1 = Number(a[2]), x2 = Number(a[3]), y2 = Number(a[4]);
			return () => EngineHost.Drag(x1, y1, x2, y2);
		case "key":
			KeyCode key = Enum.Parse<KeyCode>(a[1], true);
			return () => EngineHost.Key(key);
		case "gui":
			return () => { if(EngineHost.LastDrawList != null) foreach(string s in EngineHost.LastDrawList) Console.WriteLine(s); };
		case "background": return EngineHost.Background;
		case "foreground": return EngineHost.Foreground;
		case "scene": return () => Console.WriteLine(Application.loadedLevelName);
		case "prefs":
			return () => {
				string file = Path.Combine(EngineHost.DataPath, "prefs.txt");
				if(File.Exists(file)) Console.Write(File.ReadAllText(file));
			};
		case "get":
			if(rest == string.Empty) return null;
			return () => Member(rest, null);
		case "set":
			// The object name may hold spaces; the path ends at the first space after its first dot.
			int end = rest.IndexOf(' ', rest.IndexOf('.'));
			string path = rest.Substring(0, end), value = rest.Substring(end + 1);
			return () => Member(path, value);
		}
		return null;
	}

	// PATH is Object.Component.field (a member of that component of the named object) or
	// Class.staticField (a static member of a class of the game); VALUE null reads it. As the
	// inspector and the scenes' scripts do, a VALUE is set only on a component or a game script's
	// static field: the other classes, such as the edition in GlobalData, stay as built.
	static void Member(string path, string value)
	{
		string[] p = path.Split('.');
		object target = null;
		Type type = null;

		if(p.Length == 3)
		{
			GameObject go = GameObject.Find(p[0]);
			if(go != null) target = go.GetComponent(p[1]);
			if(target != null) type = target.GetType();
		}
		else if(p.Length == 2) type = typeof(MainMenu).Assembly.GetType(p[0]);

		if(value != null && target == null && type != null && !typeof(MonoBehaviour).IsAssignableFrom(type)) type = null;

		string name = p[p.Length - 1];
		BindingFlags flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (target != null ? BindingFlags.Instance : BindingFlags.Static);
		FieldInfo field = type == null ? null : type.GetField(name, flags);
		PropertyInfo property = type == null || field != null ? null : type.GetProperty(name, flags);

		if(field == null && property == null)
		{
			Console.WriteLine("not found: " + path);
			return;
		}

		Type valueType = field != null ? field.FieldType : property.PropertyType;

		if(value != null)
		{
			object v;
			try
			{
				if(valueType.IsEnum) v = Enum.Parse(valueType, value, true);
				else if(valueType == typeof(bool)) v = bool.Parse(value);
				else v = Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
			}
			catch(Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
			{
				Console.WriteLine("bad value for " + valueType.Name + ": " + value);
				return;
			}

			if(field != null) field.SetValue(target, v);
			else property.SetValue(target, v);
		}
		else
		{
			object v = field != null ? field.GetValue(target) : property.GetValue(target);
			Console.WriteLine(v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture));
		}
	}
}

// Stand-in for the engine itself: the scenes, the frame loop, input injection and the settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static string dataPath;
        private static string storagePath;
        private static string cloudPath;
        private static string resourcesPath;

        public static string DataPath
        {
            get { return dataPath ??= Setting("GAME_DATA_DIR", Path.Combine(Directory.GetCurrentDirectory(), "data")); }
            set { dataPath = value; }
        }

        public static string StoragePath
        {
            get { return storagePath ??= Setting("GAME_STORAGE_DIR", Path.Combine(Directory.GetCurrentDirectory(), "storage")); }
            set { storagePath = value; }
        }

        public static string CloudPath
        {
            get { return cloudPath ??= Setting("GAME_CLOUD_DIR", Path.Combine(DataPath, "cloud")); }
            set { cloudPath = value; }
        }

        public static string ResourcesPath
        {
            get { return resourcesPath ??= Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesPath = value; }
        }

        public static Action<string> Output = Console.WriteLine;
        public static List<string> LastDrawList = new List<string>();
        public static bool QuitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static string pendingLevel;
        internal static string loadedLevelName = string.Empty;
        internal static int loadedLevel;
        internal static int frameCount;

        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static List<string> sceneOrder = new List<string>();
        private static List<MonoBehaviour> awakeLater;
        private static List<Invocation> invocations = new List<Invocation>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Action> mainThreadQueue = new List<Action>();
        private static Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        private static readonly object queueLock = new object();

        private class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        private static string Setting(string variable, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        // env GAME_SCREEN "WxH", default 800x480
        internal static int[] ScreenSize()
        {
            string[] parts = Setting("GAME_SCREEN", "800x480").Split('x');
            return new int[] { int.Parse(parts[0]), int.Parse(parts[1]) };
        }

        public static void Log(string line)
        {
            (Output ?? Console.WriteLine)(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneOrder.Add(name);
            scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Log("scene not found: " + name);
                return;
            }

            foreach (GameObject go in objects.ToList())
                if (!go.Root().keep)
                    Object.Destroy(go);

            Log("scene: " + name);
            loadedLevelName = name;
            loadedLevel = sceneOrder.IndexOf(name);

            // As with the engine's saved scenes, Awake runs once every object of the scene is made.
            awakeLater = new List<MonoBehaviour>();
            scenes[name]();
            List<MonoBehaviour> built = awakeLater;
            awakeLater = null;
            // Awake goes to each script not destroyed, even on an inactive object; the engine
            // holds Awake back until the object is first active.
            foreach (MonoBehaviour script in built)
                if (!script.destroyed)
                    SendTo(script, "Awake", null, false);
        }

        internal static void AddObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Awake(MonoBehaviour script)
        {
            if (awakeLater != null)
                awakeLater.Add(script);
            else
                SendTo(script, "Awake", null, false);
        }

        public static void Frame()
        {
            List<Action> queued;
            lock (queueLock)
            {
                queued = mainThreadQueue;
                mainThreadQueue = new List<Action>();
            }
            foreach (Action action in queued)
                action();

            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started && Running(script))
                {
                    script.started = true;
                    SendTo(script, "Start", null, false);
                }
            }

            foreach (MonoBehaviour script in Scripts())
                if (script.started && Running(script))
                    SendTo(script, "Update", null, false);

            RunInvocations();
            RunCoroutines();
            RunGUI();

            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }

            Time.Advance();
            Input.EndFrame();
            frameCount++;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                Frame();
        }

        private static void RunGUI()
        {
            GUI.BeginFrame();
            List<MonoBehaviour> drawing = Scripts()
                .Where(s => s.started && FindMessage(s.GetType(), "OnGUI", false) != null)
                .OrderByDescending(s => s.guiDepth)
                .ToList();
            foreach (MonoBehaviour script in drawing)
            {
                if (!Running(script))
                    continue;
                GUI.BeginOnGUI();
                GUI.owner = script;
                // OnGUI runs once per frame here; the engine calls it once per GUI event, with at
                // least a layout pass and a repaint pass.
                SendTo(script, "OnGUI", null, false);
                script.guiDepth = GUI.depth;
            }
            LastDrawList = new List<string>(GUI.DrawList);
        }

        public static void Click(float x, float y)
        {
            Vector3 position = new Vector3(x, Screen.height - y, 0);
            Input.Press(position);
            Frame();
            Input.Release(position);
            Frame();
        }

        public static void Drag(float x1, float y1, float x2, float y2)
        {
            const int steps = 10;
            Input.Press(new Vector3(x1, Screen.height - y1, 0));
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                float t = (float)i / steps;
                Input.Move(new Vector3(x1 + (x2 - x1) * t, Screen.height - (y1 + (y2 - y1) * t), 0));
                Frame();
            }
            Input.Release(new Vector3(x2, Screen.height - y2, 0));
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.Hold(key);
            Frame();
        }

        public static void Background()
        {
            SendToAll("OnApplicationPause", true);
            SendToAll("OnApplicationFocus", false);
        }

        public static void Foreground()
        {
            SendToAll("OnApplicationPause", false);
            SendToAll("OnApplicationFocus", true);
        }

        public static void RunOnMainThread(Action a)
        {
            lock (queueLock)
                mainThreadQueue.Add(a);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                Object.Destroy(go);
            objects = new List<GameObject>();
            scenes = new Dictionary<string, Action>();
            sceneOrder = new List<string>();
            awakeLater = null;
            invocations = new List<Invocation>();
            coroutines = new List<Coroutine>();
            lock (queueLock)
                mainThreadQueue = new List<Action>();
            pendingLevel = null;
            loadedLevelName = string.Empty;
            loadedLevel = 0;
            frameCount = 0;
            LastDrawList = new List<string>();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            GUI.BeginFrame();
            GUI.BeginOnGUI();
        }

        // Every script of the live, active objects, in the order they were made.
        private static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    scripts.AddRange(go.Scripts());
            return scripts;
        }

        private static bool Running(MonoBehaviour script)
        {
            return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;
        }

        private static void SendToAll(string method, object arg)
        {
            foreach (MonoBehaviour script in Scripts())
                if (!script.destroyed)
                    SendTo(script, method, arg, true);
        }

        // Calls a message the way the engine does: by name, on a method of any access declared on
        // the script's class or a base class, with the argument only when the method takes one.
        internal static void SendTo(MonoBehaviour script, string method, object arg, bool hasArg)
        {
            MethodInfo m = FindMessage(script.GetType(), method, hasArg);
            if (m == null)
                return;

            object[] args = new object[0];
            if (m.GetParameters().Length == 1)
            {
                Type type = m.GetParameters()[0].ParameterType;
                args = new object[] { hasArg ? arg : (type.IsValueType ? Activator.CreateInstance(type) : null) };
            }

            try
            {
                object result = m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
                // Any message whose method returns an IEnumerator starts a coroutine here, Update
                // included, which the engine does not run as one.
                if (result is IEnumerator routine)
                    StartCoroutine(script, routine);
            }
            catch (Exception e)
            {
                Log("exception in " + script.GetType().Name + "." + method + ": " + e);
            }
        }

        private static MethodInfo FindMessage(Type type, string method, bool hasArg)
        {
            string key = type.FullName + "." + method + "/" + hasArg;
            if (messageCache.TryGetValue(key, out MethodInfo found))
                return found;

            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == method && m.GetParameters().Length <= 1)
                    .ToArray();
                found = methods.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? methods.FirstOrDefault();
            }

            messageCache[key] = found;
            return found;
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invocations.Add(new Invocation { target = target, method = method, due = Time.time + delay });
        }

        private static void RunInvocations()
        {
            foreach (Invocation invocation in invocations.ToList())
            {
                if (invocation.due > Time.time)
                    continue;
                invocations.Remove(invocation);
                if (!invocation.target.destroyed)
                    SendTo(invocation.target, invocation.method, null, false);
            }
        }

        // Runs the routine up to its first yield at once, as the engine does.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = frameCount;
            try
            {
                if (coroutine.routine.MoveNext())
                    coroutine.waitFor = coroutine.routine.Current;
                else
                    coroutine.done = true;
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Log("exception in " + coroutine.owner.GetType().Name + " coroutine: " + e);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.done || coroutine.steppedFrame == frameCount)
                    continue;
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                    coroutine.done = true;
                else if (Ready(coroutine.waitFor))
                    Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(object waitFor)
        {
            if (waitFor is WWW www)
                return www.isDone;
            if (waitFor is Coroutine inner)
                return inner.done;
            // Any other yielded value resumes on the next frame, so a WaitForSeconds does not wait
            // for its time as it would in the engine.
            return true;
        }
    }
}

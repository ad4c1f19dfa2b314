// Stand-in for the engine's immediate-mode GUI: nothing is drawn, each call adds a line to DrawList.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static bool enabled = true;
        public static int depth;
        public static GUISkin skin;

        // The lines of this frame's OnGUI pass: Kind x,y,w,h "text" tex=<name or -> a=<alpha> [disabled]
        public static List<string> DrawList = new List<string>();

        // Open scroll views and windows: where their content's origin lies, and the area they show.
        private static Stack<Vector2> offsets = new Stack<Vector2>();
        private static Stack<Rect> clips = new Stack<Rect>();

        // The scripts whose button was under the press, and the script whose OnGUI runs now: as in
        // the engine, a release only fires a button of a script that took the press.
        private static HashSet<object> pressed = new HashSet<object>();
        internal static object owner;

        public static void BeginFrame()
        {
            if (Input.GetMouseButtonDown(0))
                pressed.Clear();
            DrawList.Clear();
            offsets.Clear();
            clips.Clear();
        }

        public static void BeginOnGUI()
        {
            color = Color.white;
            matrix = Matrix4x4.identity;
            enabled = true;
            depth = 0;
            offsets.Clear();
            clips.Clear();
        }

        public static bool Button(Rect position, string text)
        {
            return Button(position, text, null);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Add("Button", position, text, Background(style));
            return Clicked(position);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Add("Button", position, string.Empty, image != null ? image : Background(style));
            return Clicked(position);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Add("Label", position, text, Background(style));
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Add("Box", position, text, Background(style));
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Add("DrawTexture", position, string.Empty, image);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            Add("DrawTexture", position, string.Empty, image);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            Add("DrawTexture", position, string.Empty, image);
        }

        // The window's function runs at once, with its content placed from the window's corner.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Add("Window", clientRect, text, Background(style));
            Open(clientRect, new Vector2(clientRect.x, clientRect.y));
            try
            {
                func(id);
            }
            finally
            {
                Close();
            }
            return clientRect;
        }

        // The content of viewRect is shown in position, moved up and left by scrollPosition.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            Add("BeginScrollView", position, string.Empty, null);
            Open(position, new Vector2(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y));
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            Close();
        }

        private static void Open(Rect area, Vector2 contentOrigin)
        {
            Rect shown = Offset(area);
            if (clips.Count > 0)
                shown = Intersect(shown, clips.Peek());
            Rect origin = Offset(new Rect(contentOrigin.x, contentOrigin.y, 0, 0));
            clips.Push(shown);
            offsets.Push(new Vector2(origin.x, origin.y));
        }

        private static void Close()
        {
            if (clips.Count > 0)
            {
                clips.Pop();
                offsets.Pop();
            }
            else
            {
                // The engine reports an unbalanced GUI clip stack as an error.
                EngineHost.Log("gui error: a scroll view or window ended that was never begun");
            }
        }

        private static Texture Background(GUIStyle style)
        {
            return style != null ? style.normal.background : null;
        }

        private static void Add(string kind, Rect position, string text, Texture image)
        {
            Rect r = ToScreen(Offset(position));
            string line = string.Format(CultureInfo.InvariantCulture, "{0} {1},{2},{3},{4} \"{5}\" tex={6} a={7:0.00}",
                kind, Pixels(r.x), Pixels(r.y), Pixels(r.width), Pixels(r.height),
                (text ?? string.Empty).Replace("\n", "\\n"), image != null ? image.name : "-", color.a);
            if (!enabled)
                line += " disabled";
            DrawList.Add(line);
        }

        // True when mouse button 0 is released inside the rect as the open views clip it and the matrix places it.
        private static bool Clicked(Rect position)
        {
            if (!enabled || !(Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0)))
                return false;
            Rect r = Offset(position);
            if (clips.Count > 0)
                r = Intersect(r, clips.Peek());
            if (r.width <= 0 || r.height <= 0)
                return false;
            Vector3 mouse = Input.mousePosition;
            bool inside = ToScreen(r).Contains(new Vector2(mouse.x, Screen.height - mouse.y));
            if (Input.GetMouseButtonDown(0))
            {
                if (inside)
                    pressed.Add(owner);
                return false;
            }
            return inside && pressed.Contains(owner);
        }

        // Moves a rect by the content origin of the innermost open scroll view or window.
        private static Rect Offset(Rect r)
        {
            if (offsets.Count == 0)
                return r;
            Vector2 origin = offsets.Peek();
            return new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
        }

        // The screen rect the matrix puts the rect in: the bounds of its four transformed corners.
        private static Rect ToScreen(Rect r)
        {
            Vector3[] corners =
            {
                matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0)),
                matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin, 0)),
                matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax, 0)),
                matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0))
            };
            float left = corners[0].x, right = corners[0].x, top = corners[0].y, bottom = corners[0].y;
            foreach (Vector3 c in corners)
            {
                left = Math.Min(left, c.x);
                right = Math.Max(right, c.x);
                top = Math.Min(top, c.y);
                bottom = Math.Max(bottom, c.y);
            }
            return new Rect(left, top, right - left, bottom - top);
        }

        private static Rect Intersect(Rect a, Rect b)
        {
            float left = Math.Max(a.xMin, b.xMin);
            float top = Math.Max(a.yMin, b.yMin);
            return new Rect(left, top, Math.Min(a.xMax, b.xMax) - left, Math.Min(a.yMax, b.yMax) - top);
        }

        private static int Pixels(float v)
        {
            return (int)Math.Round(v);
        }
    }
}

// Stand-in for the engine's input: the mouse (touch) and keys, set by EngineHost.Click, Drag and Key.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static bool buttonDown;
        private static bool buttonHeld;
        private static bool buttonUp;
        private static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        // From the bottom left of the screen, as in the engine.
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && buttonHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && buttonUp;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        internal static void Press(Vector3 position)
        {
            mousePosition = position;
            buttonDown = true;
            buttonHeld = true;
        }

        internal static void Move(Vector3 position)
        {
            mousePosition = position;
        }

        internal static void Release(Vector3 position)
        {
            mousePosition = position;
            buttonHeld = false;
            buttonUp = true;
        }

        internal static void Hold(KeyCode key)
        {
            keys.Add(key);
        }

        // The "this frame" flags and the keys last one frame.
        internal static void EndFrame()
        {
            buttonDown = false;
            buttonUp = false;
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            buttonHeld = false;
            mousePosition = new Vector3(0, 0, 0);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Home = 278,
        Menu = 319
    }
}

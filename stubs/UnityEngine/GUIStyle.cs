// Stand-in for the engine's GUI style types: GUIStyle, GUIStyleState, GUISkin, RectOffset, TextAnchor, ScaleMode.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public Font font;
        public int fontSize;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool wordWrap;

        private RectOffset paddingOffset = new RectOffset();

        public RectOffset padding
        {
            get { return paddingOffset; }
            set { paddingOffset = value ?? new RectOffset(); }
        }
    }

    public class GUISkin : Object
    {
    }
}

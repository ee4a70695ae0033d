// Stand-in for the Unity engine: immediate-mode GUI and GL calls (values kept, nothing drawn).
namespace UnityEngine
{
    public class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
    }

    public class GUI
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; private set; } = new GUIStyleState();

        private GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            normal.textColor = other.normal.textColor;
        }

        // A style looked up by name ("label"); every name gives a plain default style.
        public static explicit operator GUIStyle(string styleName)
        {
            return new GUIStyle();
        }
    }
}

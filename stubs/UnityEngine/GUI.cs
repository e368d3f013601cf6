// Stand-in for the engine's immediate-mode GUI: nothing is drawn.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public GUIStyle() { }
        /// <summary>
        /// Copies nothing from other, unlike Unity, whose copy constructor takes over every
        /// setting.
        /// </summary>
        public GUIStyle(GUIStyle other) { }
    }
    public class GUIStyleState { public Color textColor; }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public static class GUI
    {
        public static Color color = Color.white;
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static bool Button(Rect r, string text) => false;
        public static void DrawTexture(Rect r, Texture t) { }
    }
}

// Stand-in for Unity's immediate-mode GUI; the stand-in never calls OnGUI, so nothing is drawn.
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    public sealed class Event
    {
        // Set only while an OnGUI call runs, so null here.
        public static Event current { get; set; }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }

    public sealed class GUIStyle { }
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}

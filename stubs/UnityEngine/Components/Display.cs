// Stand-in for UnityEngine.Screen, QualitySettings, GUI and GUILayout (plain replacement of the Unity engine, see README).
// There is no display: the width is settable by the host and immediate-mode GUI draws nothing.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
    }

    public static class GUILayout
    {
        public static void Label(string text)
        {
        }
    }
}

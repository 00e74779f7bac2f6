// Stand-in for UnityEngine.ColorUtility (plain replacement of the Unity engine, see README).
namespace UnityEngine
{
    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            return ToHtmlStringRGB(color) + ToByte(color.a).ToString("X2");
        }

        private static int ToByte(float f) => Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
    }
}

// Stand-in for UnityEngine.ColorUtility (plain replacement of the Unity engine, see README).
using System.Globalization;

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

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            string s = htmlString.Trim().ToLowerInvariant();
            switch (s)
            {
                case "red": color = new Color(1f, 0f, 0f, 1f); return true;
                case "white": color = new Color(1f, 1f, 1f, 1f); return true;
                case "black": color = new Color(0f, 0f, 0f, 1f); return true;
                case "green": color = new Color(0f, 128f / 255f, 0f, 1f); return true;
                case "blue": color = new Color(0f, 0f, 1f, 1f); return true;
                case "yellow": color = new Color(1f, 1f, 0f, 1f); return true;
            }
            if (s[0] != '#' || (s.Length != 7 && s.Length != 9))
            {
                return false;
            }
            uint v;
            if (!uint.TryParse(s.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
            {
                return false;
            }
            if (s.Length == 7)
            {
                v = (v << 8) | 0xFFu;
            }
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }

        private static int ToByte(float f) => Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
    }
}

// Stand-in for UnityEngine.Input (plain replacement of the Unity engine, see README).
// There is no device: the host sets the axes, the accelerometer, the gyroscope and key presses.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; private set; }

        public static Gyroscope gyro { get; } = new Gyroscope();

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // Host side: the values a device would give.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = Mathf.Clamp(value, -1f, 1f);
        }

        public static void SetAcceleration(Vector3 value)
        {
            acceleration = value;
        }

        // Host side: the key is down during the next frame step only.
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
            down.Add(key);
        }

        internal static void EndFrame()
        {
            down.ExceptWith(pressed);
            pressed.Clear();
        }

        internal static void ResetInput()
        {
            axes.Clear();
            pressed.Clear();
            down.Clear();
            acceleration = Vector3.zero;
            gyro.enabled = false;
            gyro.attitude = Quaternion.identity;
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }

        // Settable by the host, as a device would report it.
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public enum KeyCode
    {
        Escape = 27,
        W = 119
    }
}

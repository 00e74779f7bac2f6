// Stand-in for UnityEngine.Camera and Light (plain replacement of the Unity engine, see README). Nothing renders.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The camera rendering right now: never one, since nothing renders here.
        public static Camera current => null;

        // The first enabled camera tagged "MainCamera".
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Light : Behaviour
    {
    }
}

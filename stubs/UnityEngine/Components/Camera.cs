// Stand-in for UnityEngine.Camera and Light (plain replacement of the Unity engine, see README). Nothing renders.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The camera rendering right now: never one, since nothing renders here.
        public static Camera current => null;
    }

    public class Light : Behaviour
    {
    }
}

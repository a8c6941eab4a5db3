// Stand-in for Unity's engine: Input, mouse only (written from the project's calls).
namespace UnityEngine
{
    // Set by the host's pointer calls (Host.Press/MoveTo/Release); Down and Up hold for one frame.
    public static class Input
    {
        internal static bool held, down, up;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }
}

// Stand-in for Unity's Advertisements package: only the namespace, which MainManager imports; nothing in it is called.
namespace UnityEngine.Advertisements
{
    internal static class Advertisement { }
}

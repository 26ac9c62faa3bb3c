// Stand-in for the Unity engine's UI module (UnityEngine.UI): the game imports the namespace and uses
// none of its types.
namespace UnityEngine.UI
{
    internal static class UnusedModule
    {
    }
}

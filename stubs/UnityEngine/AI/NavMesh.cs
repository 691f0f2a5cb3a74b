// Stand-in for the UnityEngine.AI namespace: a script imports it but calls nothing from it.
namespace UnityEngine.AI
{
    internal static class NavMeshNamespace { }
}

// Stand-in for namespaces the game imports without using a member of them. A namespace only exists in a compiled
// assembly when it holds a type, so each gets one internal placeholder type.
namespace UnityEngine.Assertions { internal static class NamespacePlaceholder { } }

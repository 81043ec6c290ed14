// Stand-in for UnityEngine.Purchasing (Unity IAP): src imports the namespace and uses none of its members.
// A namespace only exists in a compiled assembly when it holds a type, hence the internal placeholder.
namespace UnityEngine.Purchasing { internal static class NamespacePlaceholder { } }

// Stand-in for plug-in namespaces the game imports without using a member of them: DOTween, Vectrosity,
// Anti-Cheat Toolkit, MiniJSON and Stores. A namespace only exists in a compiled assembly when it holds a type,
// so each gets one internal placeholder type.
namespace DG.Tweening { internal static class NamespacePlaceholder { } }
namespace Vectrosity { internal static class NamespacePlaceholder { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespacePlaceholder { } }
namespace MiniJSON { internal static class NamespacePlaceholder { } }
namespace Stores { internal static class NamespacePlaceholder { } }

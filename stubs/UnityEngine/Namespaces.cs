// Stands in for UnityEngine.UI and UnityEngine.EventSystems: src imports them but uses none of their types,
// so each holds one internal type to make the namespace exist.
namespace UnityEngine.UI
{
	internal static class NamespaceMarker { }
}

namespace UnityEngine.EventSystems
{
	internal static class NamespaceMarker { }
}

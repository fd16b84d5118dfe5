// Stand-in for namespaces the game imports but takes no type from: TMPro (the text package),
// UnityEngine.Rendering and UnityEngine.U2D. A namespace needs one type to exist.
namespace TMPro { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.U2D { internal static class NamespaceMarker { } }

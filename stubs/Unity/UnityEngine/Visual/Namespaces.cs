// Stand-in for the Unity engine: sub-namespaces the scripts name only in using lines (one placeholder type each).
namespace UnityEngine.UI { internal static class NamespacePlaceholder { } }
namespace UnityEngine.SocialPlatforms { internal static class NamespacePlaceholder { } }
namespace UnityEngine.SocialPlatforms.GameCenter { internal static class NamespacePlaceholder { } }
namespace UnityEngine.CrashLog { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Events { internal static class NamespacePlaceholder { } }
namespace UnityEngine.SceneManagement { internal static class NamespacePlaceholder { } }

// Stand-in for namespaces the scripts only import with `using` and never use a name from: Unity's
// SceneManagement, Advertisements and Monetization, Standard Assets' CrossPlatformInput, DG.DeExtensions,
// RotaryHeart, MiniJSON, ArabicSupport, SELibrary and SampleClassLibrary. An empty namespace emits
// nothing, so each holds one internal placeholder type to exist.
namespace UnityEngine.SceneManagement
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Advertisements
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Monetization
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace DG.DeExtensions
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace RotaryHeart
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace MiniJSON
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace ArabicSupport
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace SELibrary
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace SampleClassLibrary
{
    internal static class NamespacePlaceholder
    {
    }
}

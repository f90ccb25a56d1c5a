// Stands in for Unity's Canvas: the component that marks the root of the screens; it holds nothing.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}

// Stand-in for the Anti-Cheat Toolkit namespaces the scripts only import (CodeStage.AntiCheat.Storage,
// CodeStage.AntiCheat.Utils): nothing from them is used; a placeholder type makes each namespace exist.
namespace CodeStage.AntiCheat.Storage
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace CodeStage.AntiCheat.Utils
{
    internal static class NamespacePlaceholder
    {
    }
}

// Stand-ins for two plug-ins that the game names only in a using line: DOTween (DG.Tweening) and
// ArabicSupport. No member of either is called; each namespace holds one empty type so the line
// compiles.
namespace DG.Tweening
{
    public static class DOTween { }
}

namespace ArabicSupport
{
    public static class ArabicFixer { }
}

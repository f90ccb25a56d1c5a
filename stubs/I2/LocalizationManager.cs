// Stand-in for I2 Localization's I2.Loc.LocalizationManager: the languages asset is missing, so the
// translation of a term is the term itself, and no language reads right to left.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static bool IsRight2Left => false;

        public static string GetTermTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers) => Term;
    }
}

// Stand-in for I2 Localization's LanguageSourceData: the type of the game's ILanguageSource.SourceData; no member is used.
namespace I2.Loc
{
    public class LanguageSourceData
    {
    }
}

/*
 * Lets a component expose its LanguageSourceData for reading and replacing.
 */
namespace I2.Loc
{
	public interface ILanguageSource
	{
		LanguageSourceData SourceData { get; set; }
	}
}

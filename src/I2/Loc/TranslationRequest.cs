/*
 * Bundles a term, its text and language code with target codes and results.
 */
namespace I2.Loc
{
	public struct TranslationRequest
	{
		public string	Term;
		public string	Text;
		public string   LanguageCode;
		public string[] TargetLanguagesCode;

		public string[] Results;
	}
}

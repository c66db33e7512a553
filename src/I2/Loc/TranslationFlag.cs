/*
 * Byte flags in which AutoTranslated_All, at 0xFF, sets every bit and so covers Normal and Touch.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		AutoTranslated_Normal	= 1,
		AutoTranslated_Touch	= 2,
		AutoTranslated_All		= 0xFF,
	}
}

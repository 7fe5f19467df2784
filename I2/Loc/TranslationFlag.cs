/*
 * Byte-backed flags; AutoTranslated_All is 255, which sets every bit of the byte.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte { AutoTranslated_Normal=1, AutoTranslated_Touch=2, AutoTranslated_All=255 }
}

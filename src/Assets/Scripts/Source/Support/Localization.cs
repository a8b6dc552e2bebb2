/*
 * Supported languages; the trailing Count equals 3 and can size per-language tables.
 */
namespace Localization
{
	public enum Language
	{
		English,
		Swedish,
		German,
		Count
	}
}

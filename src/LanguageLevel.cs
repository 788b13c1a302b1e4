/// <summary>
/// The saved language (set_language); the values match LocaleDataModel.LocaleCodeTraits.
/// </summary>
public enum LanguageLevel
{
	Default = 0,
	KO = 1,
	JA = 2,
	EN = 3
}

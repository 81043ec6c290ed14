/// <summary>
/// Languages of LanguageManager.
/// </summary>
public enum Language
{
    English,
    Spanish,
    Portuguese,
    French
}

/// <summary>
/// Supported languages; English is the only member, with value 0.
/// </summary>
public enum Language
{
    English
}

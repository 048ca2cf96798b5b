/// <summary>
/// Three localization regions with default values zero to two.
/// </summary>
public enum LocalizationRegion
{
    English,
    Japanese,
    Polish,
}

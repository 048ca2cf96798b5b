/// <summary>
/// Four locales from zero; Max follows them with value 4.
/// </summary>
public enum Locale {
    City = 0,
    Shrine,
    Outland,
    Bamboo,
    Max
}

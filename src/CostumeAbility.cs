/// <summary>
/// None is zero, followed by eleven costume abilities in declaration order.
/// </summary>
public enum CostumeAbility {
    None,
    ComboHeal,
    ComboItem,
    Speed,
    ChainGauge,
    NightPower,
    ExtraHealth,
    Assassin,
    FastChain,
    SlowPower,
    Defense,
    ChainLine,
}

/// <summary>
/// None is 0, then seven achievement kinds, and Max is 8.
/// </summary>
public enum AchievementType {
    None,
    Chain,
    TotalKill,
    EncounterAll,
    OneLifeKill,
    Collect,
    Life,
    MaxItems,
    Max,
}

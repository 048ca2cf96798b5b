/// <summary>
/// Each member is a separate bit; WorldMap combines them with | and tests them with &amp;.
/// </summary>
[System.Flags]
public enum TutorialFlags {
    None = 1 << 0,
    InGameTutorial = 1 << 1,
    CostumeTutorial = 1 << 2,
    DifficultyTutorial = 1 << 3,
    WorldMapTutorial = 1 << 4,
}

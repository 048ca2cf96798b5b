/// <summary>
/// Easy is set to 0, so Medium and Hard follow as 1 and 2.
/// </summary>
public enum Difficulty {
    Easy = 0,
    Medium,
    Hard,
}

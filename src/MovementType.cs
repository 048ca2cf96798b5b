/// <summary>
/// Six movement patterns from zero; Max follows them with value 6.
/// </summary>
public enum MovementType {
    Line,
    Sine,
    StraightPath,
    ZigZag,
    RotateAndRandomZigZag,
    JumpAndDiagonal,
    Max
}

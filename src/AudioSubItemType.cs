/// <summary>
/// Define the type of sub items
/// </summary>
public enum AudioSubItemType
{
  /// <summary>
  /// Clip is 0, so an unset field reads as Clip.
  /// </summary>
  Clip,
  Item,
}

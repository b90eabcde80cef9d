/// <summary>
/// Represents storage scope - place where we store files, organized logically
/// </summary>
public enum StorageScope
{
  /// <summary>
  /// Values are set explicitly, so a stored or cast number keeps naming the same scope even if
  /// members are reordered; Active, at 0, is the default of an unset field.
  /// </summary>
  Active = 0,      // Active game. State of the game is saved every time game state changes
  Backup = 1,      // Backup copy of Active game folder. Creates during major game state change (win board or beginning of the level). Loading from backup clears backup
  Temp = 2,        // Temporary folder. Has the same structure as active game folder.  
}

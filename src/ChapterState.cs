/// Changed by drawing manager when all objects are drawn
/// To Replace With Native: <> Lots and lots
/// Determines player gameplay status
public enum ChapterState
{
    ///<summary>The state that defines player input is ignored while a movie plays</summary>
    PlayingCutScene = 0,
    /// <summary>
    /// Numbers are explicit, so moving lines keeps values; changing a number alters every
    /// serialized use.
    /// </summary>
    ClampedZoneFreeMovement = 1,
    StandardFreeMovement = 2,
    PlayerRestricted = 3,
    ReDrawItem = 4,
    DrawingItem = 5,
    SadMoodMode = 6,
    AIControlledPlayer = 7,
    DrivingMode = 8,
    PanAtStart = 9
}

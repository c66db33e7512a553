/// Set value
/// Determines the order in which scenes cycle. By convention, this controls walking from Right To Left
public enum MoveDirection
{
    /// <summary>
    /// Left is 0, so the default direction is Left.
    /// </summary>
    Left,
    Right
}

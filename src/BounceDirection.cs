/// To Replace With Native: None - Just use a simple side and up bool value
/// Set value
/// Determines which direction the bot will hop in Windy Willows
public enum BounceDirection
{
    /// <summary>
    /// Left is 0, the default when no direction has been assigned.
    /// </summary>
    Left,
    Right,
    Up,
    Down
}

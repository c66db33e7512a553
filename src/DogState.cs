/// <summary>
/// Four dog states: following, idle, playing a tap animation, or restricted.
/// </summary>
public enum DogState { 
    Following,
    Idle,
    PlayingTapAnim,
    Restricted
}

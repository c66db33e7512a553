/// Set value
/// Current state of theBackgroundMusicController. It is used to determine which song should be playing in the BGM track
/// It is set when the background music has faded into silence and a new song needs to be played
/// Done by SoundManager
public enum AudioState {
  /// <summary>
  /// Awake is the default 0; City comes after None, so City is 6.
  /// </summary>
  Awake,
  Start,
  Road,
  Sky,
  Finale,
  City,
  None, // This state is special; it should never be "played"
}

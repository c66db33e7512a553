/// Set value
/// Determines the name of the AK_Event to play when theStreamingAudioPlayer.PlayMusic() call is 
/// made in BackgroundMusicController. The BackgroundMusicController is used to play background 
/// music in all levels that legitimately require it (simple).
public enum AudioTrackType {
  Start,
  Road,
  Sky,
  Finale,
  Drawing,
  Pause,
  PencilIntro,
  MonsterIntro,
  None, // This state is special; it should never be "played"
  /// <summary>
  /// City is 9, placed after None; adding members before it renumbers City.
  /// </summary>
  City,
}

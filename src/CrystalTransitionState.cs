/// Set Value
/// Determines how crystal object and its animations play from chapter complete movie until chapter unlock appears
public enum CrystalTransitionState { 
  /// <summary>
  /// Off is 0, so a new field holds Off until Start is assigned.
  /// </summary>
  Off,
  Start,
  MoveToArtie,
  MoveToMap,
  End
};

/// Set Absolute Value
/// Determines the destiantion of app, store to store
/// Done by BuildModeManager on each build type
/// Determines an app as free, paid, or android freemium
public enum BuildType { 
  /// <summary>
  /// Paid is 0, so an unset build type counts as Paid.
  /// </summary>
  Paid,
  Freemium_Android_v1,
  Freemium_Android_v2,
  Freemium_iOS,
  FullAd,
  Premium
};

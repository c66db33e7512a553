/*
 * Two feature levels, Simple or Advanced, with Simple as value 0.
 */
namespace LineWorks {
  public enum FeatureMode {
    Simple, Advanced
  }
}

/*
 * Anti-aliasing switch as an enum, where Off is 0 and On is 1.
 */
namespace LineWorks {
  public enum AntiAliasingMode {
    Off, On
  }
}

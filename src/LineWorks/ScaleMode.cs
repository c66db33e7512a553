/*
 * Five scaling choices, from NativeSize to NineSlice, with NativeSize as zero.
 */
namespace LineWorks {
  public enum ScaleMode {
    NativeSize, ScaleToFit, ScaleToFill, StretchToFill, NineSlice
  }
}

/// Type: Value
enum ColorPalettes
{
    /// <summary>
    /// The enum has no access modifier, so it is internal; Default is 0.
    /// </summary>
    Default,
    Blue,
    Green,
    Pink,
    Crazy,
}

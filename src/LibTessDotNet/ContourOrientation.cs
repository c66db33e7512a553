/*
 * Three orientation choices valued 0 to 2: Original, Clockwise or CounterClockwise.
 */
namespace LibTessDotNet
{
    public enum ContourOrientation
    {
        Original,
        Clockwise,
        CounterClockwise
    }
}

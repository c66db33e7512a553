/*
 * Five winding rules, EvenOdd through AbsGeqTwo, in the same order as the LineWorks FillRule.
 */
namespace LibTessDotNet
{
    public enum WindingRule
    {
        EvenOdd,
        NonZero,
        Positive,
        Negative,
        AbsGeqTwo,
    }
}

/*
 * Internal tween contract: apply a percentage, report duration and the time-scale flag, and check
 * target validity.
 */
namespace TMPro
{
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }

        bool ValidTarget();
    }

}

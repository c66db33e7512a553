/*
 * Two event types, Processing or Completed, valued 0 and 1.
 */
namespace TMPro
{
    public enum Compute_DistanceTransform_EventTypes
    {
        Processing,
        Completed
    }
}

public enum CarouselState
{
    /// <summary>
    /// StartUp is 0, the value a new field starts with.
    /// </summary>
    StartUp,
    Waiting,
    Transitioning
}

/// <summary>
/// Six upper-body states: plain Idle and Walk, then four pencil variants.
/// </summary>
public enum ArtieUpperBodyState
{
    Idle,
    Walk,
    PencilIdle,
    PencilWalk,
    PencilOut,
    PencilIn
}

/// <summary>
/// Names two input states, Walk and Run, as plain enum values.
/// </summary>
public enum ArtieInputState
{
    Walk,
    Run
}

/// <summary>
/// Four particle lifecycle states, declared in order from Waking through Inactive.
/// </summary>
public enum ParticleState
{
    Waking,
    Alive,
    Dying,
    Inactive
};

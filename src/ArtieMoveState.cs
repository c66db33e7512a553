/// <summary>
/// Lists four movement states: walking, idle, running and restricted, in that order.
/// </summary>
public enum ArtieMoveState
{
    Walking,
    Idle,
    Running,
    Restricted
}

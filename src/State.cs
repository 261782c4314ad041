/// <summary>
/// What an enemy is doing. A new enemy starts IDLE.
/// </summary>
public enum State
{
    IDLE,
    MOVING,
    ATTACKING,
    DAMAGED,
    DEAD,
    COOLDOWN
}

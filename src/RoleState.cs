/// <summary>
/// Names five role states, NORMAL through DEAD, numbered from zero in order.
/// </summary>
public enum RoleState
{
    NORMAL,
    MOVE,
    ATTACK,
    HIT,
    DEAD,
}

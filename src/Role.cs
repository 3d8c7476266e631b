using UnityEngine;

/// <summary>
/// 角色
/// </summary>
public abstract class Role : MonoBehaviour
{
    /// <summary>
    /// 移动方向
    /// </summary>
    Direction direction = Direction.DOWN;
    /// <summary>
    /// 角色状态
    /// </summary>
    RoleState currentState;

    /// <summary>
    /// Private and empty, so subclasses declaring their own Start are unaffected.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 转身
    /// </summary>
    public void Turn(Direction direction)
    {
        // Keeps the current state and changes only the facing direction.
        ChangeState(currentState, direction);
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Die()
    {
    }
    /// <summary>
    /// 转换状态
    /// </summary>
    /// <param name="roleState">Role state.</param>
    public void ChangeState(RoleState roleState)
    {
        ChangeState(roleState, direction);
    }

    /// <summary>
    /// 转换状态
    /// </summary>
    /// <param name="roleState">Role state.</param>
    /// <param name="direction">Direction.</param>
    public void ChangeState(RoleState roleState, Direction direction)
    {
        // The direction is always applied, even when the state is unchanged.
        if (currentState != roleState)
        {
            currentState = roleState;
        }
        ChangeDirection(direction);
    }
    /// <summary>
    /// 转变方向
    /// </summary>
    /// <param name="direction">Direction.</param>
    public void ChangeDirection(Direction direction)
    {
        this.direction = direction;
    }
}

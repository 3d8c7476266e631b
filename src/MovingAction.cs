/// <summary>
/// Describes one player move. One form holds a direction with start and end cells, and the other
/// holds a direction with a backward flag. Further flags mark portal travel and ignoring the
/// current cell. MovingRecordStack builds the cell form to record and reverse moves, and
/// MovingActionPortal builds on the flag form.
/// </summary>
public class MovingAction
{
    public MovingAction(Direction direction, int[] startPosition, int[] endPosition)
    {
        this.Direction = direction;
        StartPosition = startPosition;
        EndPosition = endPosition;
    }

    /// <summary>
    /// This form leaves StartPosition and EndPosition null.
    /// </summary>
    public MovingAction(Direction direction, bool isBackward)
    {
        this.Direction = direction;
        IsBackward = isBackward;
    }

    /// <summary>
    /// 移动方向
    /// </summary>
    public Direction Direction { get; set; }

    /// <summary>
    /// 起始位置
    /// </summary>
    public int[] StartPosition { get; set; }

    /// <summary>
    /// 结束位置
    /// </summary>
    public int[] EndPosition { get; set; }

    /// <summary>
    /// 是否后退
    /// </summary>
    public bool IsBackward { get; set; }

    /// <summary>
    /// 是否传送
    /// </summary>
    public bool IsPortal { get; set; }

    /// <summary>
    /// 是否忽略当前格子
    /// </summary>
    public bool IsIgnoreCurrent { get; set; }

    /// <summary>
    /// Returns the same instance, so the flag can be set inline, as in new
    /// MovingAction(...).SetIgnoreCurrent().
    /// </summary>
    public MovingAction SetIgnoreCurrent()
    {
        IsIgnoreCurrent = true;
        return this;
    }
}

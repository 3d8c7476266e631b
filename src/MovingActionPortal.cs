/// <summary>
/// A move whose end cell is the portal's target, with IsPortal set.
/// </summary>
public class MovingActionPortal : MovingAction
{
    public MovingActionPortal(Direction direction, bool isBackward, int[] targetPosition) : base(direction, isBackward)
    {
        EndPosition = targetPosition;
        IsPortal = true;
    }
}

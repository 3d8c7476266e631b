/*
 * Maps each of the four directions to its opposite and anything else to NONE;
 * MovingRecordStack.Backward calls it to turn a recorded move into its reverse.
 */
using UnityEngine;

public class DirectionsUtil
{
    public DirectionsUtil()
    {
    }

    /// <summary>
    /// 获取反方向
    /// </summary>
    /// <returns>The opposite direction.</returns>
    /// <param name="direction">Direction.</param>
    public static Direction GetOppositeDirection(Direction direction)
    {
        // The pairs are symmetric: a RIGHT move recorded for undo comes back as LEFT, and a NONE
        // direction gives a backward move that is still NONE.
        switch (direction)
        {
            case Direction.UP:
                {
                    return Direction.DOWN;
                }
            case Direction.DOWN:
                {
                    return Direction.UP;
                }
            case Direction.LEFT:
                {
                    return Direction.RIGHT;
                }
            case Direction.RIGHT:
                {
                    return Direction.LEFT;
                }
            default:
                {
                    return Direction.NONE;
                }
        }
    }
}

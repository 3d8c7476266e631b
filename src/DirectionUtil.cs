/*
 * Maps each of the four directions to its opposite, UP with DOWN and LEFT with RIGHT, and maps
 * NONE or any other value to NONE.
 */
using UnityEngine;

public class DirectionUtil
{
    public DirectionUtil()
    {
    }

    /// <summary>
    /// 获取反方向
    /// </summary>
    /// <returns>The opposite direction.</returns>
    /// <param name="direction">Direction.</param>
    public static Direction GetOppositeDirection(Direction direction)
    {
        // Each case returns its mirror, so calling this twice gives back UP, DOWN, LEFT or RIGHT
        // unchanged, while NONE stays NONE.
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

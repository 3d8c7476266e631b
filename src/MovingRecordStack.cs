/*
 * Keeps the history of moves for undo. Forward pushes a move only when the position changed, and
 * Backward pops the latest move and returns it reversed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MovingRecordStack
{
    private Stack<MovingAction> recordStack = new Stack<MovingAction>();

    public MovingRecordStack()
    {
    }

    private bool PushAction(MovingAction action)
    {
        try
        {
            recordStack.Push(action);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    private MovingAction PopAction()
    {
        try
        {
            return recordStack.Pop();
        }
        catch (Exception)
        {
        }

        return null;
    }

    public bool IsEmpty()
    {
        return recordStack.Count == 0;
    }

    public MovingAction Backward()
    {
        MovingAction action = PopAction();

        if (action == null)
        {
            return null;
        }

        // Example: a recorded RIGHT from [2,3] to [2,5] comes back as LEFT from [2,5] to [2,3].
        // The arrays are the same instances, not copies.
        Direction oppositeDir = DirectionsUtil.GetOppositeDirection(action.Direction);

        MovingAction backwardAction = new MovingAction(oppositeDir, action.EndPosition, action.StartPosition);
        return backwardAction;
    }

    public void Forward(Direction direction, int[] startPosition, int[] endPosition)
    {
        // SequenceEqual compares array contents, not references, so a move that ended on its
        // starting cell leaves no history entry.
        if (startPosition.SequenceEqual(endPosition))
        {
            return;
        }
        PushAction(new MovingAction(direction, startPosition, endPosition));
    }
}

/*
 * A first-in, first-out queue of moves. On an empty queue, Dequeue returns null where
 * Queue<T>.Dequeue would throw.
 */
using System;
using System.Collections.Generic;

public class MovingQueue
{
    private Queue<MovingAction> queue = new Queue<MovingAction>();

    public MovingQueue()
    {
    }

    public void Enqueue(MovingAction action)
    {
        try
        {
            queue.Enqueue(action);
        }
        catch (Exception)
        {
        }
    }

    public MovingAction Dequeue()
    {
        try
        {
            return queue.Dequeue();
        }
        catch (Exception)
        {
        }

        return null;
    }
}

/*
 * Moves the hint hand toward the swipe direction for 0.6 seconds, waits 0.3 seconds, then jumps
 * back and repeats forever; the loop is killed when the object is destroyed.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The hint hand: it repeats a short move in the direction to swipe.
/// </summary>
public class GuideHandSwipe : MonoBehaviour
{
    public float distance = 1.5f;

    private Sequence sequence;

    public void Swipe(Direction direction)
    {
        // A direction outside the four cases keeps a zero offset, so the hand loops in place.
        Vector3 offset = Vector3.zero;
        switch (direction)
        {
            case Direction.UP:
                offset = new Vector3(0, distance);
                break;
            case Direction.DOWN:
                offset = new Vector3(0, -distance);
                break;
            case Direction.LEFT:
                offset = new Vector3(-distance, 0);
                break;
            case Direction.RIGHT:
                offset = new Vector3(distance, 0);
                break;
        }
        sequence = DOTween.Sequence();
        // The target is fixed at this call: with distance 1.5, UP from (2, 0) goes to (2, 1.5).
        sequence.Append(transform.DOMove(transform.position + offset, 0.6f));
        sequence.AppendInterval(0.3f);
        sequence.SetLoops(-1);
    }

    private void OnDestroy()
    {
        if (sequence != null)
        {
            sequence.Kill();
        }
    }
}

using UnityEngine.Events;

/// <summary>
/// Events of the collection screen: a card piece was unlocked (card id), and the chest tab is wanted.
/// </summary>
public static class CollectionEvents
{
    public static readonly UnityEvent<int> CardPieceUnlockedEvent = new UnityEvent<int>();
    public static readonly UnityEvent SwitchToChestEvent = new UnityEvent();
}

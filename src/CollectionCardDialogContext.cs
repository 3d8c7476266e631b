/*
 * Carries the card to show and the world position its dialog animates from and back to.
 */
using UnityEngine;

public class CollectionCardDialogContext : DialogContext {
  public CollectionCardDialogContext(CollectionCard card, Vector3 fromPos) : base(null) {
    CardData = card;
    FromPosition = fromPos;
  }

  public CollectionCard CardData { get; private set; }
  public Vector3 FromPosition { get; private set; }
}

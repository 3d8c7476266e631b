/// <summary>
/// Carries the card, the piece index and how many more normal chests follow. The two-argument
/// constructor leaves RemainingOpenTimes at zero, so no chest follows.
/// </summary>
public class OpenChestDialogContext : DialogContext {
  public OpenChestDialogContext(CollectionCard card, int pieceIndex) : base(null) {
    CardData = card;
    PieceIndex = pieceIndex;
  }

  public OpenChestDialogContext(CollectionCard card, int pieceIndex, int remainingOpenTimes) : base(null) {
    CardData = card;
    PieceIndex = pieceIndex;
    RemainingOpenTimes = remainingOpenTimes;
  }

  public CollectionCard CardData { get; private set; }
  public int PieceIndex { get; private set; }
  public int RemainingOpenTimes { get; private set; }
}

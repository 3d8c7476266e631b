/*
 * Lazily created singleton that loads the card config from Resources on first access and splits it
 * into normal, special and rare lists. Opening a chest rolls 0–99 to pick a list, then picks a
 * random card and a random piece, unlocks that piece and shows the open-chest dialog. A normal
 * chest can land on a piece already collected. A rare chest searches for a locked piece instead,
 * and falls back to normal card 0, piece 0 when every piece is collected.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class CollectionManager {
  private static CollectionManager instance;
  private CollectionManager() {
    TextAsset config = Resources.Load<TextAsset>("Configs/cards");
    // Because parsing happens here, each card reads its saved pieces from PlayerPrefs once, when
    // Instance is first used.
    ParseConfig(config.text);
  }
  public static CollectionManager Instance {
    get {
      if(instance == null) {
        instance = new CollectionManager();
      }
      return instance;
    }
  }

  public List<CollectionCard> NormalCards { get; private set; }
  public List<CollectionCard> SpecialCards { get; private set; }
  public List<CollectionCard> RareCards { get; private set; }

  private void ParseConfig(string config) {
    JSONNode json = JSON.Parse(config);
    JSONArray jsonNormal = json["normal"].AsArray;
    JSONArray jsonSpecial = json["special"].AsArray;
    JSONArray jsonRare = json["rare"].AsArray;
    NormalCards = ParseCards(jsonNormal);
    SpecialCards = ParseCards(jsonSpecial);
    RareCards = ParseCards(jsonRare);
  }

  private List<CollectionCard> ParseCards(JSONArray array) {
    List<CollectionCard> list = new List<CollectionCard>();
    foreach(JSONNode node in array) {
      list.Add(CollectionCard.CreateCard(node));
    }
    return list;
  }

  public void UnlockCardPiece(CollectionCard card, int pieceIndex) {
    card.UnlockPiece(pieceIndex);
  }

  public void OpenNormalChest() {
    // This overload passes zero, so the dialog it opens offers no follow-up chest.
    OnNormalChestOpen(0);
  }

  public void OpenNormalChest(int remainingOpenTimes) {
    OnNormalChestOpen(remainingOpenTimes);
  }

  private void OnNormalChestOpen(int remainingOpenTimes) {
    List<CollectionCard> result = null;
    int rand = Random.Range(0, 100);
    // Rolls 0–45 pick normal (46%), 46–82 special (37%) and 83–99 rare (17%).
    if(rand < 46) {
      result = NormalCards;
    } else if(rand < 83) {
      result = SpecialCards;
    } else {
      result = RareCards;
    }
    CollectionCard card = result[Random.Range(0, result.Count)];
    // An index already collected is passed on as is; UnlockPiece then returns without saving or
    // raising the event, but the dialog still shows.
    int pieceIndex = Random.Range(0, card.NumberOfPieces);
    UnlockCardPiece(card, pieceIndex);
    DialogUtil.ShowDialogWithContext<OpenChestDialogContext>("OpenChestDialog", new OpenChestDialogContext(card, pieceIndex, remainingOpenTimes));
  }

  public void OpenRareChest() {
    List<CollectionCard> result = null;
    int rand = Random.Range(0, 100);
    // Rare chest odds: 0–29 normal (30%), 30–79 special (50%), 80–99 rare (20%).
    if(rand < 30) {
      result = NormalCards;
    } else if(rand < 80) {
      result = SpecialCards;
    } else {
      result = RareCards;
    }
    CollectionCard card = result[Random.Range(0, result.Count)];
    int pieceIndex = Random.Range(0, card.NumberOfPieces);
    // The search for a locked piece goes through the drawn card first, then the first card in the
    // same list that has one, then the normal, special and rare lists in turn.
    if(card.IsPieceUnlocked(pieceIndex)) {
      pieceIndex = GetAnyLockedPiece(card);
      if(pieceIndex < 0) {
        pieceIndex = GetAnyLockedPieceFromSection(result, out card);
      }
      if(pieceIndex < 0) {
        pieceIndex = GetAnyLockedPieceFromAll(out card);
      }
      if(pieceIndex < 0) {
        card = NormalCards[0];
        pieceIndex = 0;
      }
    }
    UnlockCardPiece(card, pieceIndex);
    DialogUtil.ShowDialogWithContext<OpenChestDialogContext>("OpenChestDialog", new OpenChestDialogContext(card, pieceIndex));
  }

  private int GetAnyLockedPiece(CollectionCard card) {
    for(int i = 0; i < card.NumberOfPieces; ++i) {
      if(!card.IsPieceUnlocked(i)) {
        return i;
      }
    }
    return -1;
  }

  private int GetAnyLockedPieceFromSection(List<CollectionCard> cards, out CollectionCard matchedCard) {
    foreach(CollectionCard card in cards) {
      int index = GetAnyLockedPiece(card);
      if(index >= 0) {
        matchedCard = card;
        return index;
      }
    }
    matchedCard = null;
    return -1;
  }

  private int GetAnyLockedPieceFromAll(out CollectionCard matchedCard) {
    int index = GetAnyLockedPieceFromSection(NormalCards, out matchedCard);
    if(index < 0) {
      index = GetAnyLockedPieceFromSection(SpecialCards, out matchedCard);
    }
    if(index < 0) {
      index = GetAnyLockedPieceFromSection(RareCards, out matchedCard);
    }
    return index;
  }
}

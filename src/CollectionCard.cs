/*
 * Holds one collectible card read from a JSON node and stores which of its pieces the player has
 * collected in PlayerPrefs, under a key built from the card ID. CreateCard fills the fields and
 * then loads any saved pieces. UnlockPiece appends a new index, writes the list back and raises
 * the piece-unlocked event with the card ID.
 */
using System;
using UnityEngine;
using System.Linq;
using SimpleJSON;

public class CollectionCard {
  public int ID { get; private set; }
  public string Name { get; private set; }
  public string Image { get; private set; }
  public string Intro { get; private set; }
  public int NumberOfPieces { get; private set; }
  public int[] CollectedPieces { get; private set; }

  public static CollectionCard CreateCard(JSONNode node) {
    CollectionCard card = new CollectionCard();
    card.ID = node["id"].AsInt;
    card.Name = node["name"];
    card.Image = node["image"];
    card.Intro = node["intro"];
    card.NumberOfPieces = node["pieces"].AsInt;
    // The ID must be set before this call, because the storage key is built from it.
    card.ReadCollectedPieces();
    return card;
  }

  public void ReadCollectedPieces() {
    string data = PlayerPrefs.GetString(GetStorageKey());
    // With no saved value, CollectedPieces stays null, and the other methods treat that as nothing
    // collected.
    if(string.IsNullOrEmpty(data)) return;
    string[] numberStrs = data.Split(',');
    // A stored "0,3" becomes [0, 3].
    CollectedPieces = Array.ConvertAll(numberStrs, int.Parse);
  }

  public void SaveCollectedPieces() {
    // An empty or null list deletes the key instead of storing an empty string.
    if(CollectedPieces == null || CollectedPieces.Length == 0) {
      PlayerPrefs.DeleteKey(GetStorageKey());
      return;
    }
    string numberStr = string.Join(",", Array.ConvertAll(CollectedPieces, x => x.ToString()));
    PlayerPrefs.SetString(GetStorageKey(), numberStr);
    PlayerPrefs.Save();
  }

  public void UnlockPiece(int pieceIndex) {
    if(IsPieceUnlocked(pieceIndex)) return;
    if(CollectedPieces == null) {
      CollectedPieces = new int[]{pieceIndex};
    } else {
      CollectedPieces = CollectedPieces.Concat(new int[]{pieceIndex}).ToArray();
    }
    SaveCollectedPieces();
    CollectionEvents.CardPieceUnlockedEvent.Invoke(ID);
  }

  public bool IsPieceUnlocked(int pieceIndex) {
    return CollectedPieces != null && CollectedPieces.Contains(pieceIndex);
  }

  private string GetStorageKey() {
    return string.Format("cmcc_{0}", ID);
  }
}

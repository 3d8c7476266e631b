/*
 * Builds one titled section and creates a card tile under the container for each card, in list
 * order. A null list leaves the section untouched, title included.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionSectionUI : MonoBehaviour {
  public Text titleText;
  public CollectionCardUI cardPrefab;
  public Transform containerTransform;

  public void LoadCards(List<CollectionCard> cards, string title) {
    if(cards == null) return;
    titleText.text = title;
    foreach(CollectionCard card in cards) {
      CollectionCardUI ui = Instantiate(cardPrefab, containerTransform);
      ui.SetCardData(card);
    }
  }
}

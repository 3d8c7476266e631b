/*
 * Draws one card tile. It shows a lock sprite when no piece is collected, otherwise the card art
 * with a mask over each piece index not yet collected. The tile listens for the piece-unlocked
 * event and redraws itself when the ID matches. Clicking opens the card dialog once enough pieces
 * are collected, or switches to the chest tab.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CollectionCardUI : MonoBehaviour {
  public Image cardImage;
  public Image[] pieceMasks;
  public Image pieceLightImage;
  public Sprite lockSprite;

  private CollectionCard cardData;

  private void Start() {
    CollectionEvents.CardPieceUnlockedEvent.AddListener(OnCardPieceUnlocked);
  }

  private void OnDestroy() {
    CollectionEvents.CardPieceUnlockedEvent.RemoveListener(OnCardPieceUnlocked);
  }

  public void SetCardData(CollectionCard cardData) {
    this.cardData = cardData;
    bool isNotCollected = cardData.CollectedPieces == null || cardData.CollectedPieces.Length == 0;
    cardImage.sprite = isNotCollected ? lockSprite : Resources.Load<Sprite>("Cards/" + cardData.Image);
    for(int i = 0; i < pieceMasks.Length; ++i) {
      Image mask = pieceMasks[i];
      // With nothing collected every mask is hidden, since the lock sprite covers the card; with
      // collected [1], mask 1 is hidden and the rest are shown.
      bool isPieceShow = !isNotCollected && !cardData.CollectedPieces.Contains(i);
      mask.gameObject.SetActive(isPieceShow);
    }
  }

  public void ShineLightImage(int pieceIndex) {
    if(pieceLightImage == null) return;
    pieceLightImage.gameObject.SetActive(true);
    // The light copies the scale of the mask at pieceIndex, so the index has to lie within
    // pieceMasks.
    pieceLightImage.transform.localScale = pieceMasks[pieceIndex].transform.localScale;
    Sequence seq = DOTween.Sequence();
    seq.AppendInterval(0.2f);
    seq.Append(pieceLightImage.DOFade(0, 0.75f));
    seq.Append(pieceLightImage.DOFade(1, 0.75f));
    seq.SetLoops(-1);
  }

  public void OnClicked() {
    if(cardData.CollectedPieces != null && cardData.CollectedPieces.Length >= cardData.NumberOfPieces) {
      DialogUtil.ShowDialogWithContext<CollectionCardDialogContext>("CollectionCardDialog", new CollectionCardDialogContext(cardData, transform.position));
    } else {
      // 没集齐碎片，切换到抽卡
      CollectionEvents.SwitchToChestEvent.Invoke();
    }
  }

  private void OnCardPieceUnlocked(int cardID) {
    if(cardData.ID != cardID) return;
    SetCardData(cardData);
  }
}

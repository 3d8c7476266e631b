/*
 * Dialog that shows a fully collected card enlarged. Show places the card at the tapped tile's
 * position and tweens it to its laid-out position and scale with a full spin while the mask and
 * light fade in. After that it fades in the name and intro. Close reverses the motion and fades,
 * and calls the base Close only when the scale tween ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CollectionCardDialog : Dialog<CollectionCardDialogContext> {
  public Image maskImage;
  public Image lightImage;
  public Image cardImage;
  public CanvasGroup nameCanvasGroup;
  public Text nameText;
  public Text descText;

  private bool isClosing = false;

  public override void Show() {
    base.Show();
    maskImage.SetAlpha(0);
    lightImage.SetAlpha(0);
    nameCanvasGroup.alpha = 0;
    descText.SetAlpha(0);
    // The layout position and scale are read before the card is moved, so the tweens have targets
    // to go back to.
    Vector2 anchoredPos = cardImage.rectTransform.anchoredPosition;
    Vector3 localScale = cardImage.transform.localScale;
    cardImage.transform.position = dialogContext.FromPosition;
    cardImage.transform.localScale = Vector3.one;
    float duration = 0.5f;
    cardImage.rectTransform.DOAnchorPos(anchoredPos, duration);
    cardImage.transform.DOScale(localScale, duration);
    cardImage.transform.DORotate(new Vector3(0, 360), duration, RotateMode.LocalAxisAdd).OnComplete(() => {
      float fadeDuration = 0.25f;
      nameCanvasGroup.DOFade(1, fadeDuration);
      descText.DOFade(1, fadeDuration);
    });
    maskImage.DOFade(1, duration);
    lightImage.DOFade(1, duration);
    cardImage.sprite = Resources.Load<Sprite>("Cards/" + dialogContext.CardData.Image);
    nameText.text = dialogContext.CardData.Name.ToUpper();
    descText.text = dialogContext.CardData.Intro.ToUpper();
  }

  public override void Close() {
    // Stops repeated taps from starting a second set of close tweens and a second base Close.
    if(isClosing) return;
    isClosing = true;
    float duration = 0.3f;
    maskImage.DOFade(0, duration);
    lightImage.DOFade(0, duration);
    nameCanvasGroup.DOFade(0, duration);
    descText.DOFade(0, duration);
    cardImage.transform.DOMove(dialogContext.FromPosition, duration);
    cardImage.transform.DOScale(Vector3.one, duration).OnComplete(() => {
      base.Close();
    });
  }

  public void OnBackgroundTap() {
    SoundManager.ClickSound();
    Close();
  }
}

/*
 * Animates a UI heart on start: it pops in over 0.1 s, rises 900 to 999 units over 3 s, drifts up
 * to 200 units sideways, and from 1 s in fades out while growing to 1.3, then destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddHeartAmin : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        var riseHeight = Random.Range(900, 1000);
        var popInTime = 0.1f;
        var riseTime = 3f;
        var driftDelay = 0.2f;
        var fadeDelay = 1f;
        var fadeTime = 2f;
        var image = GetComponent<Image>();
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(rectTransform.DOScale(1f, popInTime));
        sequence.Append(rectTransform.DOAnchorPosY(rectTransform.anchoredPosition.y + riseHeight, riseTime));
        // Insert times are absolute, so the drift begins at 0.2 s, during the pop-in, and ends at
        // 3 s.
        sequence.Insert(driftDelay, rectTransform.DOAnchorPosX(rectTransform.anchoredPosition.x + Random.RandomRange(-200, 200), riseTime - driftDelay));
        sequence.Insert(fadeDelay, image.DOFade(0, fadeTime));
        sequence.Insert(fadeDelay, rectTransform.DOScale(1.3f, fadeTime));
        sequence.OnComplete((() =>
            {
                Destroy(gameObject);
            }
            ));
        // Runs on unscaled time, so it also plays while the game is paused.
        sequence.SetUpdate(true);
    }
}

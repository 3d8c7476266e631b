using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddHeartAmin : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        var range = Random.Range(900, 1000);
        var animTime_1 = 0.1f;
        var animTime_2 = 3f;
        var animTime_3 = 0.2f;
        var animTime_4 = 1f;
        var animTime_5 = 2f;
        var image = GetComponent<Image>();
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(rectTransform.DOScale(1f, animTime_1));
        // Rises 900 to 999 units over three seconds after a 0.1 second pop-in.
        sequence.Append(rectTransform.DOAnchorPosY(rectTransform.anchoredPosition.y + range, animTime_2));
        // Inserted at 0.2 seconds, the sideways drift of up to 200 units ends at 3.0 seconds, just
        // before the rise finishes at 3.1.
        sequence.Insert(animTime_3, rectTransform.DOAnchorPosX(rectTransform.anchoredPosition.x + Random.RandomRange(-200, 200), animTime_2 - animTime_3));
        // From one second on, the heart fades out and grows to 1.3 over two seconds, so it is
        // transparent by 3.0 seconds, before the object is destroyed.
        sequence.Insert(animTime_4, image.DOFade(0, animTime_5));
        sequence.Insert(animTime_4, rectTransform.DOScale(1.3f, animTime_5));
        sequence.OnComplete((() =>
            {
                Destroy(gameObject);
            }
            ));
        sequence.SetUpdate(true);
    }
}

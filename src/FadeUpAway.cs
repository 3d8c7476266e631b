/*
 * Shows a text that drifts up and fades out, then removes itself. ShowText loads the
 * "Prefabs/FloatText" prefab, instantiates it under the parent and sets its text right away.
 * Start, which runs later, starts the tweens.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(RectTransform))]
public class FadeUpAway : MonoBehaviour {
    [SerializeField]
    private Text infoText;

	void Start () {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        // The fade waits 0.2s and lasts 1s, ending at 1.2s, the same moment the rise finishes and
        // the object is destroyed.
        canvasGroup.DOFade(0, 1).SetDelay(0.2f);

        RectTransform rectTransform = GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            // SetUpdate(true) makes the rise ignore timeScale, but the fade does not. If the game
            // is paused, the object keeps rising while its alpha holds.
            rectTransform.DOAnchorPosY(rectTransform.anchoredPosition.y + 100, 1.2f).SetUpdate(true).OnComplete(
                () => {
                    Destroy(gameObject);
                });
        }
	}

    public void SetText(string text)
    {
        if (infoText == null)
        {
            // Without an assigned infoText, the code uses a Text on the same object.
            infoText = GetComponent<Text>();
        }
        infoText.text = text;
    }

    public static void ShowText(Transform parent, string text)
    {
        var obj = Resources.Load<FadeUpAway>("Prefabs/FloatText");
        FadeUpAway fadeUpAwayObj = Instantiate(obj, parent);
        fadeUpAwayObj.SetText(text);
    }

}

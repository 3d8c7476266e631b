/*
 * Shows a tutorial toast: the static overloads pick the text for a level, instantiate the prefab
 * under the given canvas, and hand the text to the instance, which fades the toast in after a
 * one-second delay; Hide fades it out and destroys the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// 操作引导提示消息

public class UserGuideMsg : MonoBehaviour
{
    public const string LEVEL_GUIDE_MSG_1 = "Swipe anywhere to move!";
    public const string LEVEL_GUIDE_MSG_2 = "Fill all the tiles to get the key!";

    [SerializeField]
    private GameObject toast;
    [SerializeField]
    private Text msgText;

    /// <summary>
    /// Only levels 1 and 2 have a message; any other level shows nothing.
    /// </summary>
    public static void Show(Canvas canvas, int level)
    {
        string msg = string.Empty;
        switch (level)
        {
            case 1:
                msg = LEVEL_GUIDE_MSG_1;
                break;
            case 2:
                msg = LEVEL_GUIDE_MSG_2;
                break;
        }

        if (!string.IsNullOrEmpty(msg))
        {
            Show(canvas, msg);
        }
    }

    public static void Show(Canvas canvas, string msg)
    {
        var res = Resources.Load<GameObject>("Toast/UserGuideMsg");
        GameObject panel = Instantiate(res, canvas.transform);
        if (panel != null)
        {
            var guideMsg = panel.GetComponent<UserGuideMsg>();
            guideMsg.Show(msg);
        }
    }

    public void Show(string msg)
    {
        msgText.text = msg;

        // A zero-duration fade hides the toast at once, so it can fade in over 0.35 seconds once
        // the delay has passed.
        toast.GetComponent<CanvasGroup>().DOFade(0.0f, 0.0f);
        Timer.Schedule(1.0f, () =>
        {
            toast.GetComponent<CanvasGroup>().DOFade(1.0f, 0.35f);
        }, this);
    }

    public void Hide()
    {
        toast.GetComponent<CanvasGroup>().DOFade(0.0f, 0.35f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}

/*
 * Drains countDownImage.fillAmount from 1 to 0 over CountDownTime seconds (6 by default), then
 * invokes the action passed to StartAnim. StartAnim passes Timer.Schedule a 0.2s callback that
 * starts the clock. Update then recomputes the fill each frame from real time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FloatHintProgressAnim : MonoBehaviour
{

    [SerializeField]
    private Image countDownImage;

    bool countDownActive;
    float CountDownTime = 6f;
    float startTime;
    Sequence sequence;
    System.Action callback;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (countDownActive == true)
        {
            var current = Time.realtimeSinceStartup - startTime;
            // Example: with CountDownTime 6, after 1.5s rate is (6 - 1.5) / 6 = 0.75.
            var rate = (CountDownTime - current) / CountDownTime;
            if (rate > 0)
            {
                countDownImage.fillAmount = rate;
            }
            else
            {
                countDownImage.fillAmount = 0;
                // The flag is cleared before StopAnim, so the callback runs once.
                countDownActive = false;
                StopAnim();
            }
        }
    }

    public void SetCountDownTime(float time)
    {
        // The rate is recomputed every frame, so a new time also takes effect mid-countdown.
        this.CountDownTime = time;
    }

    public void StopAnim()
    {
        // StopAnim only invokes the callback; it does not clear countDownActive.
        if (callback != null)
        {
            callback();
        }
    }

    public void StartAnim(System.Action action)
    {
        this.callback = action;
        Timer.Schedule(0.2f, () => {
            startTime = Time.realtimeSinceStartup;
            countDownActive = true;
        }, this);
    }
}

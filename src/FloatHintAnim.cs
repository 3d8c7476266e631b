/*
 * Plays a floating hint. StartAnim flies the object, together with a cloned particle, along a path
 * to target. Then it fades in the countdown ring and either the free text or the coin-cost text,
 * chosen by isHintFree. After a scheduled 0.3s delay, a 10-second countdown fill and a looping
 * heartbeat scale begin. The countdown running out, a click with a registered callback, or the
 * video closing each call StopAnim. StopAnim kills the stored tweens, and HideAnim fades and
 * shrinks every part before destroying the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FloatHintAnim : MonoBehaviour {

    [SerializeField]
    private GameObject container;
    [SerializeField]
    private Image countDownImage;
    [SerializeField]
    private Image innerImage;
    [SerializeField]
    private Image lightBgImage;
    [SerializeField]
    private Image hintImage;
    [SerializeField]
    private Text text;
    [SerializeField]
    private Text cointText;
    [SerializeField]
    private Image coinImage;
    [SerializeField]
    private RectTransform target;
    [SerializeField]
    private Button clickArea;
    [SerializeField]
    private GameObject particle;
    [SerializeField]
    private GameObject hintButton;
    [SerializeField]
    private Sprite videoSprite;
    [SerializeField]
    private Sprite coinSprite;

    bool countDownActive;
    const float CountDownTime = 10f;
    float startTime;
    Sequence sequence, heartSequence;

    System.Action clickCallback;

    bool isHintFree;

    HintButtonAnim hintButtonAnim;

    bool isBackToTopAnimStart = false;
    private bool isRegisterAd;
    bool isClickVideoBtn = false;

    void Start () {
        hintButtonAnim = hintButton.GetComponent<HintButtonAnim>();
    }

    private void OnDestroy()
    {
        // Listeners are removed only when isRegisterAd is set.
        if (isRegisterAd)
        {
            Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("THVideoRewarded", OnVideoReward);
            Reg.EventDispatcher.RemoveEventListener<AppEvent>("THVideoClosed", OnVideoClosed);
        }
    }

    private bool shownWatchADLoading;
    bool isRewarded;
    // Update is called once per frame
    void Update()
    {
        if (countDownActive == true)
        {
            // realtimeSinceStartup ignores timeScale, which matches the unscaled tweens. Example:
            // 4s after the start, rate is (10 - 4) / 10 = 0.6, so the ring is 60% full.
            var current = Time.realtimeSinceStartup - startTime;
            var rate = (CountDownTime - current) / CountDownTime;
            if (rate > 0)
            {
                countDownImage.fillAmount = rate;
            }
            else
            {
                countDownImage.fillAmount = 0;
                // The flag is cleared before StopAnim so the hide runs only once from the
                // countdown.
                countDownActive = false;
                StopAnim();
            }
        }
    }

    public void StopAnim()
    {
        // The null checks let StopAnim run before either sequence exists. heartSequence is created
        // only once the countdown has started.
        if (sequence != null) {
            sequence.Kill();
        }
        if (heartSequence != null)
        {
            heartSequence.Kill();
        }
        HideAnim();
    }

    public void StartAnim(bool isFree)
    {
        isHintFree = isFree;
        container.SetActive(true);
        // The fly sequence is stored so StopAnim can kill it. A killed sequence skips its
        // OnComplete, so the countdown then never starts.
        sequence = DOTween.Sequence();
        var particlePath = GetMovePath.GetDiamondMovePath(this.gameObject.transform.position, target.position, ParticleMoveType.Circle).ToArray();
        // The object follows the path linearly over 1s, with a path resolution of 10.
        sequence.Append(gameObject.transform.DOPath(particlePath, 1.0f, PathType.Linear, PathMode.Full3D, 10));
        var particleStar = GetParticle(particlePath);
        sequence.Join(particleStar.transform.DOPath(particlePath, 1.0f, PathType.Linear, PathMode.Full3D, 10))
        .OnComplete(() =>
        {
            particleStar.SetActive(false);
            Destroy(particleStar);
            StartCountDown();
        });
        // The sequence runs on unscaled time, so it plays even when timeScale is 0.
        sequence.SetUpdate(true);
    }

    GameObject GetParticle(Vector3[] partPath)
    {
        // The clone is first made a child of the template with a zero local position, which places
        // it at the template's spot. It is then moved to the template's parent, and SetParent
        // keeps its world position by default.
        GameObject particleObj =  Instantiate(particle, particle.transform);
        particleObj.transform.localPosition = Vector3.zero;
        particleObj.transform.SetParent(particle.transform.parent);
        particleObj.SetActive(true);
        return particleObj;
    }

    void StartCountDown()
    {
        countDownImage.gameObject.SetActive(true);
        text.gameObject.SetActive(isHintFree);
        cointText.gameObject.SetActive(!isHintFree);
        innerImage.gameObject.SetActive(true);
        // The alphas are set to 0 first, so the 0.6s fades start from transparent.
        countDownImage.SetAlpha(0);
        if (isHintFree)
        {
            text.SetAlpha(0);
        }
        else
        {
            cointText.SetAlpha(0);
        }
        innerImage.SetAlpha(0);
        var anim = DOTween.Sequence();
        anim.Append(countDownImage.DOFade(1, 0.6f));
        if (isHintFree)
        {
            anim.Join(text.DOFade(1, 0.6f));
        }
        else
        {
            anim.Join(cointText.DOFade(1, 0.6f));
        }
        anim.Join(innerImage.DOFade(1, 0.6f));
        anim.OnComplete(() => {
            Timer.Schedule(0.3f, ()=> {
                // The countdown is measured from here, after the fade-in and the scheduled delay,
                // not from StartAnim.
                startTime = Time.realtimeSinceStartup;
                countDownActive = true;
                this.StartHeartAnim();
            }, this);
        });
        anim.SetUpdate(true);
    }

    // 泛起心跳生效
    void StartHeartAnim()
    {
        // The scale is reset so every loop starts from 1.
        container.gameObject.transform.localScale = Vector3.one;
        heartSequence = DOTween.Sequence();
        heartSequence.AppendInterval(0.4f);
        heartSequence.Append(container.gameObject.transform.DOScale(1.1f, 0.2f));
        heartSequence.Append(container.gameObject.transform.DOScale(1, 0.2f));
        heartSequence.AppendInterval(0.1f);
        heartSequence.Append(container.gameObject.transform.DOScale(1.1f, 0.2f));
        heartSequence.Append(container.gameObject.transform.DOScale(1, 0.2f));
        heartSequence.AppendInterval(0.1f);
        // One loop lasts 0.4 + 0.2 + 0.2 + 0.1 + 0.2 + 0.2 + 0.1 = 1.4s and holds two beats. With
        // SetLoops(-1) it repeats until StopAnim kills it.
        heartSequence.SetLoops(-1);
    }
    /// <summary>
    /// 停止动画表现形式
    /// </summary>
    void HideAnim()
    {
        // All the Joined tweens run in parallel for 0.4s on scaled time, and the object is then
        // destroyed. The coin icon fades only in the paid case, matching what StartCountDown
        // showed.
        var anim = DOTween.Sequence();
        anim.Append(countDownImage.DOFade(0, 0.4f));
        anim.Join(countDownImage.transform.DOScale(0.5f,0.4f));
        anim.Join(innerImage.DOFade(0, 0.4f));
        anim.Join(innerImage.transform.DOScale(0.5f, 0.4f));
        anim.Join(lightBgImage.DOFade(0, 0.4f));
        anim.Join(lightBgImage.transform.DOScale(0.5f, 0.4f));
        if (isHintFree)
        {
            anim.Join(text.DOFade(0, 0.4f));
            anim.Join(text.transform.DOScale(0.5f, 0.4f));
        }
        else
        {
            anim.Join(cointText.DOFade(0, 0.4f));
            anim.Join(cointText.transform.DOScale(0.5f, 0.4f));
            anim.Join(coinImage.DOFade(0, 0.4f));
            anim.Join(coinImage.transform.DOScale(0.5f, 0.4f));
        }

        anim.Join(hintImage.DOFade(0, 0.4f));
        anim.Join(hintImage.transform.DOScale(0.5f, 0.4f));

        anim.OnComplete(() => {
            Destroy(this.gameObject);
        });
    }

    public void RegisterClickListener(System.Action callback)
    {
        this.clickCallback = callback;
    }

    public void OnButtonClicked()
    {
        // A click only stops the animation when a callback is registered.
        if (this.clickCallback != null)
        {
            this.clickCallback();
            this.StopAnim();
        }
    }

    void StartLightAnim()
    {
        var anim = DOTween.Sequence();
        lightBgImage.gameObject.SetActive(true);
        // The light pulses between alpha 0.2 and 1. One cycle takes 0.6 + 0.1 + 0.85 + 0.1 + 0.6 +
        // 0.1 + 0.85 + 0.1 + 0.6 = 3.9s and repeats forever.
        anim.Append(lightBgImage.DOFade(0.2f, 0.6f));
        anim.AppendInterval(0.1f);
        anim.Append(lightBgImage.DOFade(1f, 0.85f));
        anim.AppendInterval(0.1f);
        anim.Append(lightBgImage.DOFade(0.2f, 0.6f));
        anim.AppendInterval(0.1f);
        anim.Append(lightBgImage.DOFade(1f, 0.85f));
        anim.AppendInterval(0.1f);
        anim.Append(lightBgImage.DOFade(0.2f, 0.6f));
        anim.SetLoops(-1);
    }

    private void OnVideoClicked()
    {

    }

    private void OnVideoClosed(AppEvent evt)
    {
        // Reg.OnHintCost runs only if OnVideoReward fired before the close, and the flag is reset
        // for the next video.
        if (isRewarded)
        {
            isRewarded = false;
            Reg.OnHintCost();
        }
        StopAnim();
    }

    private void OnVideoReward(AppEvent<string> evt)
    {
        isRewarded = true;
    }
}

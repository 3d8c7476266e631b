/*
 * Shows a floating video ad for another app, picked at random from a JSON offer list supplied by
 * the Android bridge, skipping offers whose package is already installed. Awake picks the offer,
 * and Start begins caching its video. The download callback only sets flags, and Update then loads
 * the cached file into the player. The ad appears once the video is prepared and
 * ShowAtRandomPosition has been called, in either order. It then pops in and shakes in a loop, and
 * a click opens the store page and reports it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Root of the offer JSON read by JsonUtility, so field names must match the JSON keys.
/// </summary>
[Serializable]
public class TransferFlowAd
{
    public AdContent[] offers;
}

[Serializable]
public class AdContent
{
    public int priority;
    public int appId;
    public int adType;
    public string pkg;
    public string iconUrl;
    public string videoUrl;
    public string imgUrl;
    public string indexImgUrl;
    public string title;
    public string desc;
    public string callToAction;
    public string link;
}

public class FloatVideoAd : MonoBehaviour
{
    /// <summary>
    /// Category and action names for the events reported through PlatformUtils.
    /// </summary>
    public static string CATE = "ig_float_ads";
    public static string ACT_DOWNLOAD_VIDEO = "download_video";
    public static string ACT_DOWNLOAD_VIDEO_SUCCESS = "download_video_success";
    public static string ACT_SHOW = "need_show";
    public static string ACT_PLAY = "play_video";
    public static string ACT_CLICK = "click";

    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private RawImage videoView;
    [SerializeField] private Button callToAction;
    [SerializeField] private Text callToActionTxt;
    [SerializeField] private Text title;

    private bool isShowAd = false;
    /// <summary>
    /// Offers already drawn by randomAdContent; once it holds as many entries as the offer array,
    /// the search stops.
    /// </summary>
    private List<AdContent> randomedList = new List<AdContent>();
    private AdContent adContent;
    private bool isPrepared;
    private GameObject[] floatVideoAdPositions;
    /// <summary>
    /// Set by the download callback and read in Update; isDownloadCurrently tells whether the file
    /// was just downloaded rather than found in the cache.
    /// </summary>
    private bool isLocalFileDownloaded = false;
    private bool isLoadedVideoOnPlayer = false;
    private bool isDownloadCurrently = false;
    private float rotation;
    private Sequence shakeSequence;

    /// <summary>
    /// Returns null when UserStrategy rules the ad out or the prefab is missing, so callers must
    /// check before calling ShowAtRandomPosition.
    /// </summary>
    public static GameObject createObject(GameObject container)
    {
        if (UserStrategy.IsShowFloatAd())
        {
            var prefab = Resources.Load<GameObject>("Prefabs/Ads/FloatVideoAd");
            if (prefab != null)
            {
                var instance = Instantiate(prefab, container.transform);
                return instance;
            }
        }
        return null;
    }

    // Use this for initialization
    void Awake()
    {
        gameObject.SetActive(true);
        // Kept at zero scale until ShowWithAnim, so nothing is visible while the video downloads
        // and prepares.
        gameObject.transform.localScale = Vector3.zero;

        var transferFlowAds = AndroidAdBridge.Instance.GetTransferFlowAds();

        if (!string.IsNullOrEmpty(transferFlowAds))
        {
            var ad = JsonUtility.FromJson<TransferFlowAd>(transferFlowAds);
            if (ad != null && ad.offers != null && ad.offers.Length > 0)
            {
                adContent = randomAdContent(ad.offers);
            }
        }
    }

    void Start()
    {
        // Without a usable offer the object hides itself and no download starts.
        if (adContent == null)
        {
            gameObject.SetActive(false);
            return;
        }
        new DownloadManager().DownloadFile(adContent.videoUrl, OnDownloadCompleted);
        title.text = adContent.title;
        callToActionTxt.text = adContent.callToAction;
    }

    void Update()
    {
        if (isLocalFileDownloaded && !isLoadedVideoOnPlayer)
        {
            // Set before loading so the player is configured only once.
            isLoadedVideoOnPlayer = true;
            LoadVideoOnPlayer();

            // The success event is reported only for a fresh download, not for a cache hit.
            if (isDownloadCurrently)
            {
                isDownloadCurrently = false;
                PlatformUtils.ReportEvent(CATE, ACT_DOWNLOAD_VIDEO_SUCCESS, string.Empty);
            }
        }
    }

    private void LoadVideoOnPlayer()
    {
        // A 360x360 render texture with a 16-bit depth buffer receives the video frames and is
        // shown through the RawImage.
        videoPlayer.targetTexture = new RenderTexture(360, 360, 16);
        videoView.texture = videoPlayer.targetTexture;

        videoPlayer.url = DownloadManager.GetLocalFile(adContent.videoUrl);
        videoPlayer.prepareCompleted += OnVideoPrepared;
        videoPlayer.loopPointReached += OnEndReached;
        videoPlayer.isLooping = true;
        videoPlayer.Prepare();
    }

    void OnDestroy()
    {
        videoPlayer.prepareCompleted -= OnVideoPrepared;
        videoPlayer.loopPointReached -= OnEndReached;
        // The render texture and the endless shake are this ad's own, so they go with it.
        if (isLoadedVideoOnPlayer) Destroy(videoPlayer.targetTexture);
        if (shakeSequence != null) shakeSequence.Kill();
    }

    private void OnDownloadCompleted(bool isDownload)
    {
        isLocalFileDownloaded = true;
        isDownloadCurrently = isDownload;
    }

    private void OnVideoPrepared(VideoPlayer player)
    {
        isPrepared = true;
        // If no positions have been given yet, showing waits until ShowAtRandomPosition is called.
        if (floatVideoAdPositions != null)
        {
            ShowWithAnim();
        }
    }

    public void ShowAtRandomPosition(GameObject[] floatVideoAdPositions)
    {
        this.floatVideoAdPositions = floatVideoAdPositions;

        // floatVideoAdPositions must be non-empty; integer Random.Range excludes the upper bound,
        // so the index is always in range.
        int randomIndex = UnityEngine.Random.Range(0, floatVideoAdPositions.Length);
        GameObject currentFloatAdPosition = floatVideoAdPositions[randomIndex];
        transform.position = currentFloatAdPosition.transform.position;

        // If the video is not prepared yet, OnVideoPrepared shows the ad later; otherwise it is
        // shown after a 0.1 s Timer delay tied to this component.
        if (isPrepared)
        {
            Timer.Schedule(0.1f, () =>
            {
                ShowWithAnim();
            }, this);
        }
        PlatformUtils.ReportEvent(CATE, ACT_SHOW, string.Empty);
    }

    void OnEndReached(VideoPlayer player)
    {
    }

    void ResumePlaying()
    {
        videoPlayer.Play();
    }

    void ShowWithAnim()
    {
        // Starts at 0.002 scale with zero alpha and grows to 0.01, with OutBack overshooting
        // slightly before it settles.
        gameObject.transform.localScale = (Vector3.one / 5) / 100;
        var group = gameObject.GetComponent<CanvasGroup>();
        group.alpha = 0;

        var dur = 0.35f;
        // The tilt is +8 or -8 degrees at random and is kept in rotation for the shake.
        rotation = UnityEngine.Random.Range(0, 2) == 0 ? 8 : -8;
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(0.01f, dur).SetEase(Ease.OutBack));
        sequence.Join(group.DOFade(1, dur).SetEase(Ease.OutBack));
        sequence.Join(transform.DOLocalRotate(new Vector3(0, 0, rotation), dur).SetEase(Ease.OutBack));
        sequence.OnComplete(() =>
        {
            ResumePlaying();
            ShakeAnim();
        });
        sequence.SetUpdate(true);
        PlatformUtils.ReportEvent(CATE, ACT_PLAY, string.Empty);
    }

    void ShakeAnim()
    {
        var origin = rotation;
        // With rotation 8 the target is 11.2, so each loop waits 1 s, then swings to -11.2, 8.96,
        // -6.72 and 5.6 and back to 8 over 0.76 s.
        var target = origin * 1.4f;
        var sequence = DOTween.Sequence();
        sequence.AppendInterval(1);
        sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, -target), 0.1f));
        sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, target * 0.8f), 0.12f));
        sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, -target * 0.6f), 0.16f));
        sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, target * 0.5f), 0.18f));
        sequence.Append(transform.DOLocalRotate(new Vector3(0, 0, origin), 0.2f));
        // Loops with no end; OnDestroy kills it through shakeSequence.
        sequence.SetLoops(-1);
        sequence.SetUpdate(true);
        shakeSequence = sequence;
    }

    private AdContent randomAdContent(AdContent[] adContents)
    {
        // Returns null once every offer has been drawn, which ends the recursion when all offered
        // apps are installed.
        if (randomedList.Count == adContents.Length) return null;

        int rand = UnityEngine.Random.RandomRange(0, adContents.Length);
        var adContent = adContents[rand];
        if (!randomedList.Contains(adContent))
        {
            randomedList.Add(adContent);
        }

        // An installed app is skipped by drawing again; draws are with replacement, so an offer
        // can come up more than once before every offer has been seen.
        if (PlatformUtils.IsAppInstalled(adContent.pkg))
        {
            return randomAdContent(adContents);
        }

        return adContent;
    }

    public void OnAdClick()
    {
        PlatformUtils.OpenInMarket(adContent.pkg);
        PlatformUtils.ReportEvent(CATE, ACT_CLICK, string.Empty);
        // The app id is passed as text.
        PlatformUtils.TrackTrVideoAdClickLog(string.Format("{0}", adContent.appId),
            adContent.pkg);
    }

    private string GetTestAds()
    {
        return "{\"offers\":[{\"priority\":1,\"appId\":172,\"adType\":2,\"pkg\":\"com.example.game\",\"iconUrl\":\"http:\\/\\/ads.example\\/img\\/172_icon.png\",\"videoUrl\":\"http:\\/\\/ads.example\\/video\\/36949049_192933011374435_6835209510403308741_n.mp4\",\"imgUrl\":\"\",\"indexImgUrl\":\"\",\"title\":\"Hello Cats\",\"desc\":\"Free Funny Puzzle Game for Android\",\"callToAction\":\"Play Now\",\"link\":\"market:\\/\\/details?id=com.example.game&referrer=utm_source%3Dtrans%26utm_medium%3Dcpa%26utm_term%3DCats%26utm_content%3Dlogolink%26utm_campaign%3D172-ALL-ALL-0831-online-v1\"}]}";
    }
}

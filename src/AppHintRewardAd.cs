/// <summary>
/// A rewarded video slot. The ad network's reports become the events "&lt;prefix&gt;VideoLoaded",
/// "&lt;prefix&gt;VideoRewarded" and "&lt;prefix&gt;VideoClosed".
/// </summary>
public class AppHintRewardAd
{
    public static readonly AppHintRewardAd Hint = new AppHintRewardAd(AdViewIDConstants.Hint, "hint");
    public static readonly AppHintRewardAd Double = new AppHintRewardAd(AdViewIDConstants.Double, "double");
    public static readonly AppHintRewardAd BoxShop = new AppHintRewardAd(AdViewIDConstants.BoxShop, "boxShop");

    private readonly int viewId;
    private readonly string prefix;

    private AppHintRewardAd(int viewId, string prefix)
    {
        this.viewId = viewId;
        this.prefix = prefix;
        AndroidAdBridge.Instance.OnAdEvent += OnAdEvent;
    }

    public void LoadAd()
    {
        AndroidAdBridge.Instance.LoadAd(viewId);
    }

    public void ShowAd()
    {
        AndroidAdBridge.Instance.ShowAd(viewId);
    }

    public bool IsLoaded()
    {
        return AndroidAdBridge.Instance.IsAdLoaded(viewId);
    }

    /// <summary>
    /// When no ad is ready, one is asked for and false is returned.
    /// </summary>
    public bool IsLoadedWhenShow()
    {
        if (IsLoaded())
        {
            return true;
        }
        LoadAd();
        return false;
    }

    private void OnAdEvent(int adViewId, string report)
    {
        if (adViewId != viewId)
        {
            return;
        }
        switch (report)
        {
            case AndroidAdBridge.Loaded:
                Reg.EventDispatcher.DispatchEvent(new AppEvent(prefix + "VideoLoaded"));
                break;
            case AndroidAdBridge.Rewarded:
                Reg.EventDispatcher.DispatchEvent(new AppEvent<string>(prefix + "VideoRewarded", prefix));
                break;
            case AndroidAdBridge.Closed:
                Reg.EventDispatcher.DispatchEvent(new AppEvent(prefix + "VideoClosed"));
                break;
        }
    }
}

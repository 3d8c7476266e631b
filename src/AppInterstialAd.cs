/// <summary>
/// Blocks interstitial ad loading and showing for a numeric view id when PlatformUtils reports an
/// ad-free user or an unlocked superior bundle, and otherwise forwards each call to the shared
/// AndroidAdBridge instance.
/// </summary>
public class AppInterstialAd
{
    public static void LoadAd(int viewId)
    {
        if (PlatformUtils.IsAdFreeUser() || PlatformUtils.IsSuperiorBundleUnlocked())
            return;
        AndroidAdBridge.Instance.LoadAd(viewId);
    }

    public static void ShowAd(int viewId)
    {
        if (PlatformUtils.IsAdFreeUser() || PlatformUtils.IsSuperiorBundleUnlocked())
            return;
        AndroidAdBridge.Instance.ShowAd(viewId);
    }

    public static bool isAdLoaded(int viewId)
    {
        if (PlatformUtils.IsAdFreeUser() || PlatformUtils.IsSuperiorBundleUnlocked())
            return false;
        return AndroidAdBridge.Instance.IsAdLoaded(viewId);
    }
}

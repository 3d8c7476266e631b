// Stand-in for the ad network. Loading an ad makes it ready at once; showing a ready ad reports it
// rewarded and then closed, and uses it up; an ad that is not loaded shows nothing. The offers of
// the float video ad are read from the file that the setting AD_OFFERS_FILE (environment) names.
using System;
using System.Collections.Generic;
using System.IO;

public class AndroidAdBridge
{
    public const string Loaded = "loaded";
    public const string Rewarded = "rewarded";
    public const string Closed = "closed";

    public static AndroidAdBridge Instance { get; } = new AndroidAdBridge();

    private readonly HashSet<int> loaded = new HashSet<int>();

    /// <summary>Reports to the game: the view id and one of loaded, rewarded, closed.</summary>
    public event Action<int, string> OnAdEvent;

    /// <summary>The offers file; empty when unset.</summary>
    public string OffersFile { get; set; } = Environment.GetEnvironmentVariable("AD_OFFERS_FILE") ?? "";

    private void Report(int viewId, string kind)
    {
        Console.WriteLine($"[ads] view {viewId} {kind}");
        OnAdEvent?.Invoke(viewId, kind);
    }

    /// <summary>The network has no ad to give (a test sets it): loads report nothing.</summary>
    internal bool NoFill { get; set; }

    public void LoadAd(int viewId)
    {
        if (NoFill) return;
        loaded.Add(viewId);
        Report(viewId, Loaded);
    }

    public bool IsAdLoaded(int viewId) => loaded.Contains(viewId);

    public void ShowAd(int viewId)
    {
        if (!loaded.Remove(viewId)) return;
        Report(viewId, Rewarded);
        Report(viewId, Closed);
    }

    public string GetTransferFlowAds() => File.Exists(OffersFile) ? File.ReadAllText(OffersFile) : "";
}

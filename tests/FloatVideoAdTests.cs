/*
 * Tests FloatVideoAd with offers read from a JSON file whose path is set on
 * AndroidAdBridge.Instance.OffersFile. Each offer points at a local video file through a file URI.
 * Each instance gets its own temp folder and deletes cached files that start with
 * DownloadManager.PREFIX, so the first Show in each test has to download again. Dispose clears
 * OffersFile for the next test. Show creates the ad, places it and pumps frames until its
 * VideoPlayer plays, and it returns the captured log, which the assertions search for download and
 * play events.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

/// <summary>The float video ad: offers from the ad stand-in, the video cached by DownloadManager.</summary>
public class FloatVideoAdTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "ads-" + Guid.NewGuid().ToString("N"));
    readonly GameObject container;

    public FloatVideoAdTests()
    {
        Play.Start();
        Host.Errors.Clear();
        Directory.CreateDirectory(folder);
        foreach (var old in Directory.GetFiles(Application.persistentDataPath, DownloadManager.PREFIX + "*")) File.Delete(old);
        container = Scenes.Node("AdContainer");
    }

    public void Dispose() => AndroidAdBridge.Instance.OffersFile = "";

    /// <summary>
    /// Writes a small text file as the video and a one-offer JSON that points at it, then selects
    /// that JSON. The returned URL includes the query, because that URL is what GetLocalFile turns
    /// into a cache path.
    /// </summary>
    string Offer(string name, string query = "")
    {
        var video = Path.Combine(folder, name + ".mp4");
        File.WriteAllText(video, "video " + name);
        var offers = Path.Combine(folder, name + ".json");
        File.WriteAllText(offers, "{\"offers\": [{\"appId\": 172, \"pkg\": \"com.example.puzzle\", \"videoUrl\": \"" + new Uri(video).AbsoluteUri + query
            + "\", \"title\": \"Try it\", \"callToAction\": \"Play Now\"}]}");
        AndroidAdBridge.Instance.OffersFile = offers;
        return new Uri(video).AbsoluteUri + query;
    }

    /// <summary>
    /// Allows up to 1000 frames with 5 ms of real time after each, about five seconds in all. It
    /// returns whatever was captured, even if the condition never became true.
    /// </summary>
    static string RunUntil(Func<bool> done) => TestGame.Capture(() =>
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Host.Frame();
            Thread.Sleep(5);
        }
    });

    FloatVideoAd Show(out string log)
    {
        var ad = FloatVideoAd.createObject(container).GetComponent<FloatVideoAd>();
        ad.ShowAtRandomPosition(new[] { Scenes.Node("Position", container.transform, 3, 4) });
        log = RunUntil(() => ad.GetComponent<VideoPlayer>().isPlaying);
        return ad;
    }

    [Fact]
    public void TheVideoIsDownloadedOnceAndShownWithItsAnimation()
    {
        // The first Show downloads the video and plays the cached copy. The ad shows a scale of
        // 0.01, an alpha of 1, a position of (3, 4) and the offer's title.
        var url = Offer("first");
        var ad = Show(out var log);
        Assert.Contains("download_video_success", log);
        Assert.True(File.Exists(DownloadManager.GetLocalFile(url)));
        Assert.Equal(DownloadManager.GetLocalFile(url), ad.GetComponent<VideoPlayer>().url);
        Assert.Equal(0.01f, ad.transform.localScale.x, 4);
        Assert.Equal(1f, ad.GetComponent<CanvasGroup>().alpha, 2);
        Assert.Equal(new Vector3(3, 4), ad.transform.position);
        Assert.Equal("Try it", ad.transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text);

        // A second Show of the same offer logs play_video without any download, so it uses the
        // cached file.
        Show(out log);
        Assert.DoesNotContain("download_video", log);
        Assert.Contains("play_video", log);

        // A '?' that ends a group of three bytes makes a '/' in the url's Base64 form.
        var name = "query";
        while (!Convert.ToBase64String(Encoding.UTF8.GetBytes(new Uri(Path.Combine(folder, name + ".mp4")).AbsoluteUri + "?v=1")).Contains('/')) name += "s";
        // The name grows one 's' at a time until the Base64 of the full URL with "?v=1" contains a
        // '/'. That URL must still download and land at the path GetLocalFile gives.
        url = Offer(name, "?v=1");
        Show(out log);
        Assert.Contains("download_video_success", log);
        Assert.True(File.Exists(DownloadManager.GetLocalFile(url)));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCacheKeepsTheNewestTwentyVideos()
    {
        // Writes 22 old cache files whose write times run from 30 hours ago (i = 0) to 9 hours ago
        // (i = 21).
        for (int i = 0; i < 22; i++)
        {
            var file = Path.Combine(Application.persistentDataPath, DownloadManager.PREFIX + "old" + i + ".mp4");
            File.WriteAllText(file, "old");
            File.SetLastWriteTime(file, DateTime.Now.AddHours(i - 30));
        }
        Offer("second");
        Show(out _);
        // With 22 old files plus one new download there are 23 files. 21 remain: the two oldest
        // are gone and old2 is kept.
        var kept = Directory.GetFiles(Application.persistentDataPath, DownloadManager.PREFIX + "*").Select(Path.GetFileName).ToList();
        Assert.Equal(21, kept.Count);
        Assert.DoesNotContain(DownloadManager.PREFIX + "old0.mp4", kept);
        Assert.DoesNotContain(DownloadManager.PREFIX + "old1.mp4", kept);
        Assert.Contains(DownloadManager.PREFIX + "old2.mp4", kept);
    }

    [Fact]
    public void AClickOpensTheMarketAndReportsIt()
    {
        Offer("third");
        Show(out _);
        // Tapping CallToAction must open the market for the offer's package and report a click
        // with appId 172.
        var output = TestGame.Capture(() => Assert.True(Host.Tap("CallToAction")));
        Assert.Contains("open market com.example.puzzle", output);
        Assert.Contains("video ad click 172 com.example.puzzle", output);
    }

    [Fact]
    public void NoOffersHideItAndAnAdFreePlayerGetsNone()
    {
        // An empty offers file means no offer, so the created ad is inactive after one frame.
        File.WriteAllText(Path.Combine(folder, "none.json"), "");
        AndroidAdBridge.Instance.OffersFile = Path.Combine(folder, "none.json");
        var ad = FloatVideoAd.createObject(container);
        Host.Frame();
        Assert.False(ad.activeSelf);

        PlatformUtils.adFreeUser = true;
        // An ad-free player gets no ad object at all. The static flag is restored even if the
        // assertion fails.
        try { Assert.Null(FloatVideoAd.createObject(container)); }
        finally { PlatformUtils.adFreeUser = false; }
    }
}

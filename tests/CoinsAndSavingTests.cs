/*
 * Tests how coins, candies and energy are credited and stored in GameRecord and PlayerPrefs. They
 * also cover saving core data on pause, reporting activity time, and keeping a won level across
 * two separate processes of the example program. Coin tests move time forward with Host.Frame and
 * Host.Run, and they check that a credit lands only once its animation is over, and only once.
 * Totals are read before each action and the assertions compare against them, because the stored
 * totals carry over from test to test. Most tests end by asserting that Host.Errors stayed empty.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Coins with their fly-in animations, and what is kept across pauses and runs.</summary>
public class CoinsAndSavingTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so this runs before every test. Clearing
    /// Host.Errors here means each final Assert.Empty sees only the errors logged during that test.
    /// </summary>
    public CoinsAndSavingTests()
    {
        Play.Start();
        Host.Errors.Clear();
    }

    /// <summary>
    /// Reads the on-screen counter label. It is compared with the integer part of the float
    /// CoinsVolume, because the label shows whole coins.
    /// </summary>
    static string CoinText => Host.Find("CoinText").GetComponent<Text>().text;

    [Fact]
    public void AddCoinsFliesTheIconsToTheCounterAndCreditsOnce()
    {
        float coins = GameRecord.CoinsVolume;
        // Adding 25 coins from the origin spawns the animation clone. After one frame its
        // Container holds two icons, and the total has not changed yet.
        AddCoinsAnimation.AddCoins(25, Vector3.zero);
        Host.Frame();
        Assert.Equal(2, Host.Find("AddCoinsAnimation(Clone)").transform.Find("Container").childCount);
        Assert.Equal(coins, GameRecord.CoinsVolume);
        // Two simulated seconds let the icons arrive. For a starting total of 100, the total
        // becomes 125, the label reads "125", the container is empty again and the pref holds the
        // int 125.
        Host.Run(2f);
        Assert.Equal(coins + 25, GameRecord.CoinsVolume);
        Assert.Equal(((int)coins + 25).ToString(), CoinText);
        Assert.Equal(0, Host.Find("AddCoinsAnimation(Clone)").transform.Find("Container").childCount);
        Assert.Equal((int)coins + 25, PlayerPrefs.GetInt(GameRecord.PREF_COINS_VOLUME));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Builds the AddCoinAnimation prefab in code. Scenes.Set writes its serialized fields by name.
    /// AddCoins is 30, which sets the 30-coin step the next test checks. rightTarget sits at (3,
    /// 5), and the coin image is inactive when it is handed over as coinAnimObj.
    /// </summary>
    static GameObject CoinAnimationPrefab() => Host.BuildPrefab("AddCoinAnimation", root =>
    {
        root.AddComponent<Canvas>();
        var animation = root.AddComponent<AddCoinAnimation>();
        animation.AddCoins = 30;
        Scenes.Set(animation, "centerTarget", Scenes.Node("Center", root.transform));
        Scenes.Set(animation, "rightTarget", Scenes.Node("Right", root.transform, 3, 5));
        var coin = Scenes.Node<Image>("Coin", root.transform).gameObject;
        coin.SetActive(false);
        Scenes.Set(animation, "coinAnimObj", coin);
        Scenes.Set(animation, "coinAnimContainer", Scenes.Node("Container", root.transform));
    });

    [Fact]
    public void AddCoinAnimationCreditsOnceWhetherItEndsOrIsDestroyedEarly()
    {
        var prefab = CoinAnimationPrefab();
        float coins = GameRecord.CoinsVolume;
        int ends = 0;
        Action<AppEvent> onEnd = e => ends++;
        // The listener counts add_coins_anim_end events, so the test can show each instance raises
        // it exactly once.
        Reg.EventDispatcher.AddEventListener("add_coins_anim_end", onEnd);
        var animation = UnityEngine.Object.Instantiate(prefab);
        // After three seconds the first instance has destroyed itself, so Unity's bool conversion
        // of the destroyed object is false. It has credited 30 and raised the end event once.
        Host.Run(3f);
        Assert.False(animation);
        Assert.Equal(coins + 30, GameRecord.CoinsVolume);
        Assert.Equal(1, ends);

        animation = UnityEngine.Object.Instantiate(prefab);
        Host.Run(0.2f);
        // This instance is destroyed after 0.2 s, before its animation ends. It must still credit
        // its 30 and raise one end event, giving coins + 60 and two events in all.
        UnityEngine.Object.Destroy(animation);
        Host.Run(3f);
        Assert.Equal(coins + 60, GameRecord.CoinsVolume);
        Assert.Equal(2, ends);
        // The dispatcher outlives this test, so the listener is removed to stop later tests
        // counting into this closure.
        Reg.EventDispatcher.RemoveEventListener("add_coins_anim_end", onEnd);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CoinsGainTurnsItsParticlesIntoFlyingCoins()
    {
        float coins = GameRecord.CoinsVolume;
        var gain = Scenes.Node<CoinsGainAnim>("Gain");
        gain.flyCoinPrefab = Host.BuildPrefab("FlyCoin", root => root.AddComponent<Image>());
        var particles = Scenes.Node<ParticleSystem>("CoinGain", gain.transform);
        // A burst of three particles is what should turn into three flying coins, so the gain at
        // the end is exactly 3.
        particles.burstCount = 3;
        gain.Fly();
        // At 2.9 s only the particle child exists. By 3.1 s three coins have joined it, giving
        // four children, and the particle object has been switched off.
        Host.Run(2.9f);
        Assert.Equal(1, gain.transform.childCount);
        Host.Run(0.2f);
        Assert.Equal(4, gain.transform.childCount);
        Assert.False(particles.gameObject.activeSelf);
        Host.Run(2f);
        Assert.Equal(coins + 3, GameRecord.CoinsVolume);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CandiesAndEnergyKeepTheirRules()
    {
        float candies = GameRecord.CandysVolume;
        // Adding 50 and spending 20 nets 30. The stored pref holds that total as an int.
        GameRecord.AddCandys(50);
        GameRecord.CostCandys(20);
        Assert.Equal(candies + 30, GameRecord.CandysVolume);
        Assert.Equal((int)candies + 30, PlayerPrefs.GetInt(GameRecord.PREF_CANDYS_VOLUME));

        // These prefs set full energy with no restore pending, and InitEnergies reads them.
        // AddEnergy then returns false because energy is already at the maximum.
        PlayerPrefs.SetInt("energy_volume", GameRecord.ENERGY_VOLUME_MAX);
        PlayerPrefs.SetInt("energy_restore_next_time", 0);
        GameRecord.InitEnergies();
        Assert.False(GameRecord.AddEnergy(1));
        // Spending one energy starts a restore countdown of about a minute. The pattern accepts
        // 00:59 as well, since a second may pass before the text is read.
        Assert.True(GameRecord.UseEnergy());
        Assert.Equal(GameRecord.ENERGY_VOLUME_MAX - 1, GameRecord.EnergyVolume);
        Assert.Matches("^(01:00|00:59)$", GameRecord.GetNextEnergyRestoreTimeLeft());
        Assert.False(GameRecord.IsEnergyNeedRestored());

        int now = Utils.TimeUtil.GetCurentUnixTimeStamp();
        // A restore time one second in the past gives "00:00" and makes a restore due.
        // SetEnergyRestored clears that state, and AddEnergy(1) now succeeds because energy is one
        // below the maximum.
        PlayerPrefs.SetInt("energy_restore_next_time", now - 1);
        Assert.Equal("00:00", GameRecord.GetNextEnergyRestoreTimeLeft());
        Assert.True(GameRecord.IsEnergyNeedRestored());
        GameRecord.SetEnergyRestored();
        Assert.False(GameRecord.IsEnergyNeedRestored());
        Assert.True(GameRecord.AddEnergy(1));

        // With zero energy stored and reloaded, UseEnergy refuses and returns false.
        PlayerPrefs.SetInt("energy_volume", 0);
        GameRecord.InitEnergies();
        Assert.False(GameRecord.UseEnergy());
    }

    [Fact]
    public void PauseSavesTheCoreDataThatTheNextStartRestores()
    {
        GameCoreData.Instance.AddCoins(7);
        GameCoreData.Instance.UpgradeIslandLevel();
        int coins = GameCoreData.Instance.Coins;
        int island = GameCoreData.Instance.IslandLevel;
        // A pause followed by a resume must write gcd.dt under persistentDataPath.
        Host.Pause(true);
        Host.Pause(false);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "gcd.dt")));

        // A new GameCoreData object takes over Instance and holds the coins and island level from
        // before the pause, so its values come from what was saved. It is destroyed at the end so
        // it does not linger into other tests.
        var restored = Scenes.Node<GameCoreData>("GameCoreData");
        Assert.Same(restored, GameCoreData.Instance);
        Assert.Equal(coins, restored.Coins);
        Assert.Equal(island, restored.IslandLevel);
        UnityEngine.Object.Destroy(restored.gameObject);
    }

    [Fact]
    public void ActivityIsReportedOnceItPassesTenSeconds()
    {
        // This first session's output is thrown away. After it, the 4-second session stays under
        // ten seconds and reports nothing. The 7-second session brings the total to 4 + 7 = 11,
        // which is the reported value.
        TestGame.Capture(() =>
        {
            Host.Pause(false);
            Host.Run(11f);
            Host.Pause(true);
        });
        var shortSession = TestGame.Capture(() =>
        {
            Host.Pause(false);
            Host.Run(4f);
            Host.Pause(true);
        });
        Assert.DoesNotContain("activity_time", shortSession);
        var longer = TestGame.Capture(() =>
        {
            Host.Pause(false);
            Host.Run(7f);
            Host.Pause(true);
        });
        Assert.Contains("realtime event activity_time 11", longer);
        // The game is resumed so later tests do not start in a paused state.
        Host.Pause(false);
    }

    /// <summary>
    /// Runs Example.dll as a separate dotnet process. GAME_DATA_DIR points every run at the same
    /// folder, and the script goes in on standard input.
    /// </summary>
    static string RunExample(string folder, string input)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["GAME_DATA_DIR"] = folder;
        using (var process = Process.Start(start))
        {
            process.StandardInput.Write(input);
            // Closing stdin marks the end of the script. Output is read to the end before
            // WaitForExit, so a full output pipe cannot leave both processes waiting on each
            // other.
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void ALevelWonInOneRunIsStillWonInTheNext()
    {
        // A fresh folder for each run of the test means the first process starts with no saved
        // progress.
        var folder = Path.Combine(Path.GetTempPath(), "game-runs-" + Guid.NewGuid().ToString("N"));
        // The script taps Play and then swipes right, down and left with waits between. This wins
        // level 1, which the process reports as "max passed level 1".
        var first = RunExample(folder, "tap Play\nwait 2\nswipe right\nwait 1.5\nswipe down\nwait 1.5\nswipe left\nwait 4\n");
        Assert.Contains("max passed level 1", first);
        // The second process reuses the folder, taps Play and prints the screen. It must show the
        // guide text, and neither run may print an exception.
        var second = RunExample(folder, "tap Play\nwait 2\nscreen\n");
        Assert.Contains("Fill all the tiles to get the key!", second);
        Assert.DoesNotContain("Exception", first + second);
    }
}

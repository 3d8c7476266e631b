/*
 * Drives the game the way a player would: start, home, level map, settings, collection, winning
 * each level with its stored answer, the win sequence, undo and restart, portals and hints.
 * TestGame.Init resets the game, and retryCount is cleared because the win test sets it and checks
 * it. Scene state is checked through Host.Find, Host.Tap results and Count, which counts matching
 * objects in Host.Dump. Positions are compared as the tuples Play.Player returns.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The jobs from the start to playing a level, through the scenes as the example builds them.</summary>
public class GameFlowTests
{
    public GameFlowTests()
    {
        TestGame.Init();
        Host.Errors.Clear();
        GameRecord.retryCount = 0;
    }

    /// <summary>
    /// Counts dump lines that start, after any indentation, with the name followed by a space.
    /// Escaping covers the parentheses in "(Clone)". The trailing space stops a longer name with
    /// the same start from counting.
    /// </summary>
    static int Count(string name) => Regex.Matches(Host.Dump(), "^\\s*" + Regex.Escape(name) + " ", RegexOptions.Multiline).Count;

    [Fact]
    public void StartReachesHomeWithTheGlobalObjectsOnce()
    {
        Play.Start();
        Assert.NotNull(Host.Find("HomeController"));
        Assert.NotNull(GameCoreData.Instance);
        GameRecord.CurrentLevel = 1;
        // Going to the level map and tapping Home twice must not duplicate the objects kept across
        // scenes. Each one is counted exactly once.
        for (int i = 0; i < 2; i++)
        {
            SceneNavigator.GotoLevelList();
            Host.Run(0.5f);
            Assert.True(Host.Tap("Home"));
            Host.Run(0.5f);
        }
        Assert.NotNull(Host.Find("HomeController"));
        Assert.Equal(1, Count("SoundManager(Clone)"));
        Assert.Equal(1, Count("GameCoreData(Clone)"));
        Assert.Equal(1, Count("ActivityLog(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HomeOpensTheGameTheSettingsAndTheCollection()
    {
        // Sound and music are switched on before start, so the home music is playing.
        CPlayerPrefs.SetBool(PrefKeys.IS_QUIET_MUSIC, false);
        CPlayerPrefs.SetBool(PrefKeys.IS_QUIET_SOUND, false);
        Play.Start();
        Assert.True(SoundManager.Instance.homeBGM.isPlaying);

        Assert.True(Host.Tap("Settings"));
        // Sound sets the quiet flag and Music stops the home music. After Close and
        // PlayerPrefs.Reload, both flags read back as true.
        Assert.True(Host.Tap("Sound"));
        Assert.True(SoundManager.isQuiet);
        Assert.True(Host.Tap("Music"));
        Assert.False(SoundManager.Instance.homeBGM.isPlaying);
        Assert.True(Host.Tap("Close"));
        Host.Frame();
        Assert.Null(Host.Find("SettingDialog(Clone)"));
        PlayerPrefs.Reload();
        Assert.True(CPlayerPrefs.GetBool(PrefKeys.IS_QUIET_SOUND, false));
        Assert.True(CPlayerPrefs.GetBool(PrefKeys.IS_QUIET_MUSIC, false));

        GameRecord.CurrentLevel = 4;
        // Play opens the level set as current, which is 4. The level music stays off while music
        // is muted.
        Assert.True(Host.Tap("Play"));
        Host.Run(1f);
        Assert.Equal(4, TestGame.Field<Level>(Host.Find("GameController").GetComponent<GameController>(), "level").LevelID);
        Assert.False(SoundManager.Instance.levelBGM.isPlaying);

        SceneNavigator.GoHome();
        Host.Run(0.2f);
        Assert.False(SoundManager.Instance.homeBGM.isPlaying);
        Host.Tap("Settings");
        // Turning Music and Sound back on restarts the home music and clears isQuiet.
        Host.Tap("Music");
        Host.Tap("Sound");
        Assert.True(SoundManager.Instance.homeBGM.isPlaying);
        Assert.False(SoundManager.isQuiet);
        Host.Tap("Close");

        Assert.True(Host.Tap("Collection"));
        Host.Frame();
        Assert.NotNull(Host.Find("CollectionController"));
        // Opening the collection must also leave the box shop ad loaded.
        Assert.True(AppHintRewardAd.BoxShop.IsLoaded());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelMapLightsPlayableLevelsAndOpensOne()
    {
        GameRecord.MaxPassedLevel = 2;
        GameRecord.CurrentLevel = 2;
        SceneNavigator.GotoLevelList();
        Host.Run(0.5f);
        // With level 2 passed and current: two levels are lit, one is marked as current with the
        // player on it, and two are locked. Tapping the locked level 4 fails, while level 3 opens
        // as a normal level, not a challenge.
        Assert.Equal(2, Count("LevelLight(Clone)"));
        Assert.Equal(1, Count("CurrentLevel"));
        Assert.Equal(2, Count("LevelLock(Clone)"));
        Assert.NotNull(Host.Find("CurrentLevel").transform.Find("Player(Clone)"));
        Assert.False(Host.Tap("4"));

        Assert.True(Host.Tap("3"));
        Host.Run(0.5f);
        Assert.Equal(3, GameRecord.CurrentLevel);
        Assert.False(SceneNavigator.mIsChallenge);
        Assert.NotNull(Host.Find("GameBoard"));

        // The last level won: Back shows it as the current one and a lit level still opens.
        int last = GameRecord.MaxLevelCount;
        // After the last level is won, Back shows the last level in the marker with the player on
        // it, and lit level 3 still opens.
        var board = Play.Open(last, last - 1);
        Play.Answer(last);
        Assert.True(Play.RunUntilWon(board));
        Assert.True(Host.Tap("Back"));
        Host.Run(1.5f);
        Assert.Equal(last.ToString(), Host.Find("CurrentLevel").transform.Find("Button/LevelText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(Host.Find("CurrentLevel").transform.Find("Player(Clone)"));
        Assert.True(Host.Tap("3"));
        Host.Run(0.5f);
        Assert.Equal(3, GameRecord.CurrentLevel);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EveryLevelIsWonByItsAnswer()
    {
        // Each level is won with its answer. Afterwards no tiles are left, the target can be stood
        // on, MaxPassedLevel equals the level, the current level moves to the next number and the
        // label reads "LEVEL n".
        for (int order = 1; order <= GameRecord.MaxLevelCount; order++)
        {
            var board = Play.Open(order, order - 1);
            Play.Answer(order);
            Assert.True(Play.RunUntilWon(board), "level " + order);
            Host.Run(1.5f);
            Assert.Equal(0, Play.Left(board));
            Assert.True(TestGame.Field<Target>(board, "target").CanStandingOn());
            Assert.Equal(order, GameRecord.MaxPassedLevel);
            Assert.Equal(order + 1, GameRecord.CurrentLevel);
            Assert.Equal("LEVEL " + order, Host.Find("LevelText").GetComponent<UnityEngine.UI.Text>().text);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AWinShowsTheInterstitialThenTheDialogWhoseNextOpensTheNextLevel()
    {
        // A last-shown time of 0 and one retry set up the win so that the interstitial runs before
        // the dialog.
        PlayerPrefs.SetInt(PrefKeys.LAST_SHOW_INTERSTIAL_AD_TIME, 0);
        GameRecord.retryCount = 1;
        var board = Play.Open(1, 2);
        Play.Answer(1, 0);
        Assert.True(Play.RunUntilWon(board));
        Assert.True(AppInterstialAd.isAdLoaded(2));
        Host.Run(1.1f);
        Assert.Null(Host.Find("AttackWinDialog(Clone)"));
        // This holds if either the ad is no longer loaded or the show time has been written.
        // Either way the interstitial ran, and retryCount went back to 0.
        Assert.False(AppInterstialAd.isAdLoaded(2) && PlayerPrefs.GetInt(PrefKeys.LAST_SHOW_INTERSTIAL_AD_TIME) == 0);
        Assert.Equal(0, GameRecord.retryCount);
        // The win dialog appears only after the interstitial, between 1.1 s and 1.3 s. Its Next
        // button opens level 2.
        Host.Run(0.2f);
        Assert.NotNull(Host.Find("AttackWinDialog(Clone)"));
        Assert.Equal(2, GameRecord.MaxPassedLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("new_current_level"));

        Assert.True(Host.Tap("Next"));
        Host.Run(0.5f);
        Assert.Equal(2, TestGame.Field<Level>(Host.Find("GameController").GetComponent<GameController>(), "level").LevelID);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UndoPutsBackEachMoveAndRestartRebuilds()
    {
        var board = Play.Open(4, 3);
        int total = Play.Left(board);
        // A swipe right and a swipe down cover four tiles and leave the player at (2, 2).
        Play.Swipe(Direction.RIGHT);
        Play.Swipe(Direction.DOWN);
        Assert.Equal((2, 2), Play.Player(board));
        Assert.Equal(total - 4, Play.Left(board));

        // Each Undo takes back one swipe. The first takes the player to (0, 2) and uncovers two
        // tiles. The second takes the player back to (0, 0) with every tile uncovered.
        Assert.True(Host.Tap("Undo"));
        Host.Run(1.5f);
        Assert.Equal((0, 2), Play.Player(board));
        Assert.Equal(total - 2, Play.Left(board));
        Assert.True(Play.Covered(board, 0, 1));
        Assert.False(Play.Covered(board, 0, 2));
        Assert.False(Play.Covered(board, 1, 2));
        Assert.False(Play.Covered(board, 2, 2));
        // A sunk tile shades the side of a neighbour that rose again; a raised tile has no shadow.
        var tiles = TestGame.Field<BaseTile[,]>(board, "tiles");
        Assert.Equal(1f, TestGame.Field<SpriteRenderer>(tiles[0, 1], "shadowRight").color.a);
        Assert.Equal(0f, TestGame.Field<SpriteRenderer>(tiles[2, 2], "shadowUp").color.a);

        Host.Tap("Undo");
        Host.Run(1.5f);
        Assert.Equal((0, 0), Play.Player(board));
        Assert.Equal(total, Play.Left(board));
        Assert.False(Play.Covered(board, 0, 0));

        Play.Swipe(Direction.RIGHT);
        // Restart after a swipe rebuilds the start state with a single player object, and the
        // level can still be won.
        Assert.True(Host.Tap("Restart"));
        Host.Run(0.5f);
        Assert.Equal((0, 0), Play.Player(board));
        Assert.Equal(total, Play.Left(board));
        Assert.False(Play.Covered(board, 0, 0));
        Assert.Equal(1, Count("Player(Clone)"));
        Play.Answer(4);
        Assert.True(Play.RunUntilWon(board));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UndoThroughAPortalGoesBackBeforeIt()
    {
        var board = Play.Open(3, 2);
        int total = Play.Left(board);
        Play.Swipe(Direction.UP);
        // The swipe right is given 2.5 s to finish the trip through the portal, ending at (0, 3).
        Play.Swipe(Direction.RIGHT, 2.5f);
        Assert.Equal((0, 3), Play.Player(board));
        // One Undo returns the player to (0, 0). Two tiles stay covered, including (1, 0) but not
        // (0, 0).
        Host.Tap("Undo");
        Host.Run(2f);
        Assert.Equal((0, 0), Play.Player(board));
        Assert.Equal(total - 2, Play.Left(board));
        Assert.False(Play.Covered(board, 0, 0));
        Assert.True(Play.Covered(board, 1, 0));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HintPlaysAVideoThenTakesOnlyTheShownSwipe()
    {
        var board = Play.Open(3, 2);
        Assert.Null(Host.Find("HintHand(Clone)"));
        // After the hint video, about 3.5 s, the board shows the answer with UseHint and the hand.
        Assert.True(Host.Tap("Hint"));
        Host.Run(3.5f);
        Assert.True(board.IsShowingAnswer());
        Assert.NotNull(Host.Find("UseHint(Clone)"));
        Assert.NotNull(Host.Find("HintHand(Clone)"));

        // The test expects (2, 0) after the swipe right and (0, 0) after the swipe up, with the
        // hand still shown.
        Play.Swipe(Direction.RIGHT);
        Assert.Equal((2, 0), Play.Player(board));
        Play.Swipe(Direction.UP);
        Assert.Equal((0, 0), Play.Player(board));
        Assert.NotNull(Host.Find("HintHand(Clone)"));

        // The hint ad has been used up. Tapping Hint again loads a new one.
        Assert.False(AppHintRewardAd.Hint.IsLoaded());
        Host.Tap("Hint");
        Assert.True(AppHintRewardAd.Hint.IsLoaded());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheFirstTwoLevelsShowTheirAnswerWithAGuideMessage()
    {
        var board = Play.Open(2, 1);
        // On level 2 the answer plays by itself after 1.5 s, with the Hint button hidden and the
        // guide text and hand shown.
        Host.Run(1.5f);
        Assert.True(board.IsShowingAnswer());
        Assert.False(Host.Find("Canvas").transform.Find("Hint").gameObject.activeSelf);
        Assert.Equal("Fill all the tiles to get the key!", Host.Find("MsgText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(Host.Find("HintHand(Clone)"));
        // A swipe down moves the player to (2, 0), and the rest of the answer still wins.
        Play.Swipe(Direction.DOWN);
        Assert.Equal((2, 0), Play.Player(board));
        Play.Answer(2);
        Assert.True(Play.RunUntilWon(board));
        Assert.Empty(Host.Errors);
    }
}

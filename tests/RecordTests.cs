/*
 * Checks the saved-progress, level-config, gift, ink-colour, option and level-parsing rules
 * against fixed expected values. Every test instance first touches TestGame, so the engine and its
 * data folder are ready before any assertion. GameRecord and PlayerPrefs are static and shared
 * across tests, and test parallelization is disabled, so tests set the values they depend on at
 * the start. Most objects are built directly, or through TestGame.Create, which calls their
 * non-public constructors so each one reads the stored prefs again.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class RecordTests
{
    /// <summary>
    /// Constructing each test instance calls Init, which triggers TestGame's static constructor
    /// once before the first test body runs.
    /// </summary>
    public RecordTests() => TestGame.Init();

    [Fact]
    public void LevelConfigMapsOrdersToIdsAndNames()
    {
        Assert.Equal(5, GameRecord.MaxLevelCount);
        // Orders up to the five-level count map to ids, and order 6 gives 0. Unknown id 99 maps
        // back to order 1, id 0 is named "Unknown", and id 9 has no info.
        Assert.Equal(3, GameRecord.GetRealLevelId(3));
        Assert.Equal(0, GameRecord.GetRealLevelId(6));
        Assert.Equal(4, GameRecord.GetOrderById(4));
        Assert.Equal(1, GameRecord.GetOrderById(99));
        Assert.Equal("L002_002", GameRecord.GetLevelName(2));
        Assert.Equal("Unknown", GameRecord.GetLevelName(0));
        Assert.Equal("Lanes only let you through along their teeth.", GameRecord.GetLevelInfo(4).TitleTip);
        Assert.Null(GameRecord.GetLevelInfo(9));
    }

    [Fact]
    public void WinKeepsTheBestLevelAndMovesToTheNextOne()
    {
        // Reset first because GameRecord is shared. Winning order 2 from 0 raises the best to 2,
        // unlocks 3, moves CurrentLevel to 3 and clears retryCount.
        GameRecord.MaxPassedLevel = 0;
        GameRecord.retryCount = 3;
        GameRecord.Win(2);
        Assert.Equal(2, GameRecord.MaxPassedLevel);
        Assert.Equal(3, GameRecord.MaxAvailableLevel);
        Assert.Equal(3, GameRecord.CurrentLevel);
        Assert.Equal(0, GameRecord.retryCount);
        // Winning an earlier level keeps the best at 2 but still moves CurrentLevel to 2, and both
        // values are saved under the prefs keys read below.
        GameRecord.Win(1);
        Assert.Equal(2, GameRecord.MaxPassedLevel);
        Assert.Equal(2, GameRecord.CurrentLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("new_current_level"));
        Assert.Equal(2, PlayerPrefs.GetInt("new_max_passed_level"));
    }

    [Fact]
    public void StageLevelsStopAtTheirCap()
    {
        // Expects the mic level to start at 1 with a cap of 2, so the second AddMicLevel returns
        // false and the value stays at 2.
        Assert.Equal(1, StageRecord.Instance.GetMicLevel);
        Assert.True(StageRecord.Instance.AddMicLevel());
        Assert.False(StageRecord.Instance.AddMicLevel());
        Assert.Equal(2, StageRecord.Instance.GetMicLevel);
    }

    [Fact]
    public void UserBehaviourCountsPerLevelAndResetsOnAnother()
    {
        var behaviour = new UserBehaviour();
        // Trace: fails with 10 and 5 ink plus a win with 7 give 22 consumed ink, 2 fails and 3
        // retries. An untouched level 4 reads 1 retry.
        behaviour.RecordFailLevel(3, 10);
        behaviour.RecordFailLevel(3, 5);
        behaviour.RecordUseHint(3);
        behaviour.RecordWinLevel(3, 7);
        Assert.Equal(2, behaviour.GetFailCount(3));
        Assert.Equal(3, behaviour.GetRetryCount(3));
        Assert.Equal(22, behaviour.GetTotalConsumedInk(3));
        Assert.Equal(1, behaviour.GetUseHintCount(3));
        Assert.Equal(7, behaviour.GetPassTotalInk(3));
        Assert.Equal(1, behaviour.GetRetryCount(4));
        Assert.Equal(4, behaviour.GetRandomRetryIntervalForShowHint(3));

        // Recording an attempt on a different level clears level 3's counters, so its fail count
        // drops to 0.
        behaviour.RecordUnfinishedLevel(4, 1);
        Assert.Equal(0, behaviour.GetFailCount(3));
        Assert.Equal(1, behaviour.GetRetryCountForShowHint(4));

        // Challenge fails are kept only for the latest chapter: two in chapter 1 read 2, then a
        // fail in chapter 2 reads 1 and chapter 1 reads 0.
        behaviour.RecoredChallengeFailInCurrentChapter(7, 1);
        behaviour.RecoredChallengeFailInCurrentChapter(7, 1);
        Assert.Equal(2, behaviour.GetChallengeFailCountInCurrentChapter(7, 1));
        behaviour.RecoredChallengeFailInCurrentChapter(7, 2);
        Assert.Equal(1, behaviour.GetChallengeFailCountInCurrentChapter(7, 2));
        Assert.Equal(0, behaviour.GetChallengeFailCountInCurrentChapter(7, 1));
    }

    [Fact]
    public void GiftRulesFollowTheLevel()
    {
        var gifts = GiftManager.Instance;
        // The win-page video button shows for levels 9 and 14 but not for 13 or 4.
        Assert.True(gifts.IsShowWinpageVideoButton(9));
        Assert.True(gifts.IsShowWinpageVideoButton(14));
        Assert.False(gifts.IsShowWinpageVideoButton(13));
        Assert.False(gifts.IsShowWinpageVideoButton(4));

        // With current level 12 and best 11, level 12 gives SpinReward and level 5 gives
        // SpinReward_Box. Later, at current 47 with 60 passed, level 12's gift is one of three
        // types.
        GameRecord.CurrentLevel = 12;
        GameRecord.MaxPassedLevel = 11;
        Assert.Equal(GiftType.SpinReward, gifts.GetWinpageGiftType(12));
        Assert.Equal(GiftType.SpinReward_Box, gifts.GetWinpageGiftType(5));
        GameRecord.CurrentLevel = 17;
        Assert.True(gifts.IsShowScratchCard());
        GameRecord.CurrentLevel = 47;
        GameRecord.MaxPassedLevel = 60;
        Assert.True(gifts.IsShowScratchCard());
        var random = gifts.GetWinpageGiftType(12);
        Assert.Contains(random, new[] { GiftType.RandomAttack, GiftType.Oil, GiftType.Coin_240 });

        // Slot 0 of the scratch list is always None here, and slot 1 is one of the box or coin
        // gifts.
        var scratch = gifts.GetScatcherGiftTypeList();
        Assert.Equal(GiftType.None, scratch[0]);
        Assert.Contains(scratch[1], new[] { GiftType.Box1, GiftType.Box3, GiftType.RareBox, GiftType.Coin_150_250, GiftType.Coin_250_400 });
    }

    [Fact]
    public void GiftColourLapsesAfterADayAndPaidColoursStay()
    {
        // A Red gift colour used an hour ago still overrides the selected Blue when a new manager
        // reads the prefs.
        int now = Utils.TimeUtil.GetCurentUnixTimeStamp();
        PlayerPrefs.SetInt(InkColorManager.PREF_CURRENT_COLOR_TYPE, (int)InkColorType.Blue);
        PlayerPrefs.SetInt(InkColorManager.PREF_CURRENT_GIFT_COLOR_TYPE, (int)InkColorType.Red);
        PlayerPrefs.SetInt(InkColorManager.PREF_LAST_USE_COLOR_TIME, now - 3600);
        var colors = TestGame.Create<InkColorManager>();
        Assert.Equal(InkColorType.Red, colors.CurrentColorType);
        // The selection is stored, so a freshly created manager reads Blue.
        colors.SelectColor(InkColorType.Blue);
        Assert.Equal(InkColorType.Blue, TestGame.Create<InkColorManager>().CurrentColorType);

        PlayerPrefs.SetInt(InkColorManager.PREF_CURRENT_GIFT_COLOR_TYPE, (int)InkColorType.Red);
        // At 25 hours old the gift colour lapses: the manager falls back to Blue and writes 0 to
        // the gift key.
        PlayerPrefs.SetInt(InkColorManager.PREF_LAST_USE_COLOR_TIME, now - 25 * 3600);
        colors = TestGame.Create<InkColorManager>();
        Assert.Equal(InkColorType.Blue, colors.CurrentColorType);
        Assert.Equal(0, PlayerPrefs.GetInt(InkColorManager.PREF_CURRENT_GIFT_COLOR_TYPE));
        // Random picks exclude the current colour, and Black never appears in the random list.
        Assert.NotEqual(InkColorType.Blue, colors.GetRandomInkColorType());
        Assert.DoesNotContain(InkColorType.Black, colors.GetRandomInkColorTypeList());

        // Paying marks Green as paid. Black reads as paid without payment, and unpaid Red costs
        // 500 coins.
        colors.PaidForColor(InkColorType.Green);
        var bottles = colors.GetBottleInfos();
        Assert.True(bottles.Single(b => b.ColorType == InkColorType.Green).IsPaid);
        Assert.True(bottles.Single(b => b.ColorType == InkColorType.Black).IsPaid);
        Assert.False(bottles.Single(b => b.ColorType == InkColorType.Red).IsPaid);
        Assert.Equal(500, bottles.Single(b => b.ColorType == InkColorType.Red).CostCoin);
    }

    [Fact]
    public void SoundOptionReadsTheSetting()
    {
        // Sound starts off from pref 0, and the toggle turns it on and stores 1 under the same
        // key.
        PlayerPrefs.SetInt("game_option_sound_on", 0);
        var options = TestGame.Create<GameOptions>();
        Assert.False(options.IsSoundOn);
        options.ToggleSound();
        Assert.True(options.IsSoundOn);
        Assert.Equal(1, PlayerPrefs.GetInt("game_option_sound_on"));
    }

    [Fact]
    public void LevelsAndLevelInfoReadMissingKeysAsEmpty()
    {
        // The board has two rows of two cells, so cell [1,1] is 10. The pair [1,0] in h_barriers
        // sets only a horizontal barrier, and a missing answer leaves AnswerSteps null.
        var level = new Level(@"{""id"": 9, ""board"": [[2, 0], [1, 10]], ""h_barriers"": [[1, 0]]}");
        Assert.Equal(9, level.LevelID);
        Assert.Equal(2, level.Board.TotalRow);
        Assert.Equal(2, level.Board.TotalCol);
        Assert.Equal(10, level.Board.Cells[1, 1]);
        Assert.True(level.Board.HasHBarrier(1, 0));
        Assert.False(level.Board.HasVBarrier(1, 0));
        Assert.Null(level.Board.AnswerSteps);
        // The answer string is read digit by digit, so "41" gives Right then Up.
        Assert.Equal(new[] { BoardMoveStep.Right, BoardMoveStep.Up }, new Level(@"{""board"": [[2]], ""answer"": ""41""}").Board.AnswerSteps);

        // With only an id, TwoStarInk defaults to 2000, PassRate to 0 and TitleTip to empty.
        var info = LevelInfo.ParseLevelInfo(JSON.Parse(@"{""id"": 4}"));
        Assert.Equal(4, info.Id);
        Assert.Equal(2000, info.TwoStarInk);
        Assert.Equal(0, info.PassRate);
        Assert.Equal("", info.TitleTip);
        // star_config indices 1 and 2 set the two- and three-star ink, and the title_tip key is
        // looked up to its display text.
        info = LevelInfo.ParseLevelInfo(JSON.Parse(@"{""id"": 5, ""star_config"": [0, 30, 20], ""pass_rate"": 0.5, ""title_tip"": ""tip_swipe""}"));
        Assert.Equal(30, info.TwoStarInk);
        Assert.Equal(20, info.ThreeStarInk);
        Assert.Equal(0.5f, info.PassRate);
        Assert.Equal("Swipe anywhere to move!", info.TitleTip);
    }
}

/*
 * Checks ChallengeInfos built from a two-challenge config parsed with SimpleJSON. The tests cover
 * sorting by order, defaults for missing keys, level and chapter arithmetic, wins and continue
 * counts, and progress that a second instance reads back. The constructor deletes ch_progress.dat
 * in persistentDataPath, so every test starts with no saved progress.
 */
using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    const string Config = @"[
        {""id"": 7, ""order"": 2, ""name"": ""Sea World"", ""level_count_per_chapter"": 5, ""max_revive_count_per_chapter"": 2,
         ""levels"": [101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112]},
        {""id"": 3, ""order"": 1, ""name_key"": ""tip_portal"", ""level_count_per_chapter"": 2, ""levels"": [201, 202]}]";

    public ChallengeTests()
    {
        TestGame.Init();
        File.Delete(Path.Combine(Application.persistentDataPath, "ch_progress.dat"));
    }

    [Fact]
    public void ConfigsAreSortedByOrderAndReadWithDefaults()
    {
        var infos = new ChallengeInfos(JSON.Parse(Config));
        Assert.Same(infos, ChallengeInfos.Instance);
        Assert.Equal(new[] { 3, 7 }, infos.Challenges.ConvertAll(c => c.id));
        Assert.Equal("Portals carry you to their twin.", infos.Challenges[0].DisplayName);
        Assert.Equal("Sea World", infos.Challenges[1].DisplayName);
        Assert.Equal(0, infos.Challenges[0].maxReviveCountPerChapter);
        // Order 13, one past the 12 listed levels, is expected to give the first level, 101. The
        // 12 levels at 5 per chapter are expected to give 2 chapters, so the 2 levels left over
        // are not counted as a chapter.
        Assert.Equal(101, infos.Challenges[1].GetLevelId(13));
        Assert.Equal(2, infos.Challenges[1].GetChapterCount());
    }

    [Fact]
    public void ChaptersAndWinsFollowTheOrder()
    {
        var infos = new ChallengeInfos(JSON.Parse(Config));
        Assert.Equal(1, infos.GetCurrentChapter());
        infos.StartChallenge(7);
        Assert.Equal(1, infos.currentLevelOrder);
        Assert.Equal(101, infos.currentLevelId);
        Assert.True(infos.IsCurrentLevelChapterStart());
        Assert.False(infos.IsShowContinue());

        infos.Win();
        infos.RecordContinueCount();
        // The config's revive limit of 2, minus the one continue just recorded, leaves 1.
        Assert.Equal(1, infos.GetLeftContinueCount());
        for (int i = 0; i < 4; i++) infos.Win();
        Assert.Equal(6, infos.currentLevelOrder);
        // After five wins the order is 6, the first level of chapter 2, and the continue count is
        // expected to be back at 0.
        Assert.Equal(0, infos.continueCount);
        Assert.Equal(2, infos.GetCurrentChapter());
        Assert.Equal(1, infos.GetCurrentLevelInChapter());
        Assert.Equal(5, infos.GetMaxPassedLevel(7));

        for (int i = 0; i < 4; i++) infos.Win();
        Assert.Equal(10, infos.currentLevelOrder);
        Assert.Equal(5, infos.GetCurrentLevelInChapter());
        Assert.True(infos.IsCurrentLevelChapterLast());
    }

    [Fact]
    public void ProgressIsSavedAndReadBackByANewInstance()
    {
        var infos = new ChallengeInfos(JSON.Parse(Config));
        infos.StartChallenge(7);
        for (int i = 0; i < 7; i++) infos.Win();

        var again = new ChallengeInfos(JSON.Parse(Config));
        Assert.Equal(7, again.GetMaxPassedLevel(7));
        Assert.Equal(2, again.GetPlayingChapter(7));
        again.StartChallenge(7);
        // Seven wins reached order 8 in chapter 2, yet the new instance resumes at 6, the first
        // level of that chapter, (2 - 1) × 5 + 1. Restart from order 9 returns there too.
        Assert.Equal(6, again.currentLevelOrder);
        Assert.Equal(106, again.currentLevelId);
        again.currentLevelOrder = 9;
        again.Restart();
        Assert.Equal(6, again.currentLevelOrder);
    }

    [Fact]
    public void AFinishedChallengeStartsAgainFromTheFirstLevel()
    {
        var infos = new ChallengeInfos(JSON.Parse(Config));
        infos.StartChallenge(3);
        infos.Win();
        Assert.False(infos.IsPassAllChallengeLevel());
        infos.Win();
        // Winning the second and last level of challenge 3 is expected to return the order to 1
        // and mark the challenge as finished.
        Assert.Equal(1, infos.currentLevelOrder);
        Assert.True(infos.IsEverChallengeFinished(3));
        Assert.Equal(1, infos.GetPlayingChapter(3));
        infos.Restart();
        Assert.Equal(1, infos.currentLevelOrder);
        Assert.Equal(201, infos.currentLevelId);
    }
}

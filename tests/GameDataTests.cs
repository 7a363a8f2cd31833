/*
 * Tests GameData's answer counters, question picking, draw levels, video and cash rewards,
 * withdraw records, sign-in and the daily reset against the shipped tables and the save folder.
 * Fresh gives each test new statics and a new save folder, and Init loads the tables before the
 * save. Several tests write PlayerPrefs keys directly to put a counter just below a threshold, and
 * the same-named properties then read those keys.
 */
using System;
using System.Linq;
using BayatGames.SaveGamePro;
using UnityEngine;
using Xunit;

public class GameDataTests : Fresh
{
    [Fact]
    public void AnswerCountersChainToTheDayCounts()
    {
        GameData data = Init();
        // Puts the day count one below addUpAnswer, so this single answer reaches it:
        // TotalAnswerDays becomes 1 while ContinuousAnswerDays stays 0.
        PlayerPrefs.SetInt("DayHaveAnswer", data.addUpAnswer - 1);
        data.HaveAnswer1 += 1;
        Assert.Equal((1, 1, data.addUpAnswer, 1, 0), (data.HaveAnswer1, data.AllHaveAnswer, data.DayHaveAnswer, data.TotalAnswerDays, data.ContinuousAnswerDays));
        Assert.Equal(1, data.GameAnswer.Value);
        // Now the count is one below continuousAnswer. An IdiomAnswers increment also feeds
        // AllHaveAnswer and, here, ContinuousAnswerDays, while TotalAnswerDays stays 1.
        PlayerPrefs.SetInt("DayHaveAnswer", data.continuousAnswer - 1);
        data.IdiomAnswers += 1;
        Assert.Equal((2, 1, 1), (data.AllHaveAnswer, data.TotalAnswerDays, data.ContinuousAnswerDays));
    }

    [Fact]
    public void ContinuousRightSpendsAndRefillsLuckyChances()
    {
        GameData data = Init();
        data.LuckyWard = 5;
        // With chances left, two increments leave ContinuousRight at 1 and LuckySurplus at 4. With
        // no chances, it keeps counting to 2. Setting it to 0 refills LuckySurplus to LuckyWard
        // (5).
        data.ContinuousRight += 1;
        data.ContinuousRight += 1;
        Assert.Equal((1, 4), (data.ContinuousRight, data.LuckySurplus));
        data.LuckySurplus = 0;
        data.ContinuousRight += 1;
        Assert.Equal((2, 0), (data.ContinuousRight, data.LuckySurplus));
        data.ContinuousRight = 0;
        Assert.Equal(5, data.LuckySurplus);
        Assert.Equal(0, data.ContinuousRightAnswer.Value);
    }

    [Fact]
    public void QuestionsKeepLowIdsFirstThenNearestAgeAndPickAtRandomPastTheEnd()
    {
        GameData data = Init();
        data.UserAge = 20;
        data.UpdateAnswerConfig();
        // Each id is read with HaveAnswer1 preset to the answer's number.
        var ids = Enumerable.Range(1, 8).Select(i => { PlayerPrefs.SetInt("HaveAnswer1", i); return data.GetAnswerConfig().id; });
        // Ids 1 to 3 come first in order, then the rows ordered by nearness to age 20. From the
        // ninth answer on, any of these eight ids may come.
        Assert.Equal(new[] { 1, 2, 3, 53, 52, 51, 54, 55 }, ids.ToArray());
        PlayerPrefs.SetInt("HaveAnswer1", 9);
        Assert.Contains(data.GetAnswerConfig().id, new[] { 1, 2, 3, 51, 52, 53, 54, 55 });
    }

    [Fact]
    public void DrawConfigRefillsOnlyWhenSpentAndReusesTheLastRow()
    {
        GameData data = Init();
        // New data starts at level 3 with 3 chances. While chances remain (2), GetDrawConfig moves
        // only the level. With none left after LuckyTimes 7, it refills LuckySurplus and LuckyWard
        // from the level-8 row.
        Assert.Equal((3, 3, 3), (data.currDrawConfig.Level, data.LuckySurplus, data.LuckyWard));
        data.LuckyTimes = 1;
        data.LuckySurplus = 2;
        data.GetDrawConfig();
        Assert.Equal((5, 2, 3), (data.currDrawConfig.Level, data.LuckySurplus, data.LuckyWard));
        data.LuckyTimes = 7;
        data.LuckySurplus = 0;
        data.GetDrawConfig();
        Assert.Equal((8, 8, 8), (data.currDrawConfig.Level, data.LuckySurplus, data.LuckyWard));
    }

    [Fact]
    public void VideoRewardAndReturnCashFollowTheShippedTables()
    {
        GameData data = Init();
        Assert.Equal(0.1f, data.GetVideoReward(), 5);
        Assert.Equal(0.1f, data.GetReturnCash(), 5);
        ConfigMgr.Instance.ecpm = 60;
        PlayerPrefs.SetInt("AllVideos", 10);
        PlayerPrefs.SetFloat("RMB", 100);
        // 60 × 35 × 0.8 × 0.6 / 10000 = 0.1008. With RMB at 100, return cash doubles from 0.1 to
        // 0.2.
        Assert.Equal(60 * 35 * 0.8f * 0.6f / 10000, data.GetVideoReward(), 5);
        Assert.Equal(2 * 0.1f, data.GetReturnCash(), 5);
        ConfigMgr.Instance.ecpm = 5;
        data.localData.withdrawRmb = 0.1f;
        PlayerPrefs.SetFloat("FakeLuckyPro", 0.02f);
        // At ecpm 5 with 0.1 already withdrawn, return cash equals FakeLuckyPro (0.02).
        Assert.Equal(0.02f, data.GetReturnCash(), 5);
    }

    [Fact]
    public void FakeLuckyProStepsOnEachVideoUpToItsCapAndResets()
    {
        GameData data = Init();
        ConfigMgr.Instance.ltv = 0;
        data.AllVideos += 1;
        data.AllVideos += 1;
        // With ltv 0, each video adds 0.003, so two give 0.006. From 0.296, the next step stops at
        // 0.297. Once ltv is 10, a video sets it back to 0.
        Assert.Equal(0.006f, data.FakeLuckyPro, 5);
        data.FakeLuckyPro = 0.296f;
        data.AllVideos += 1;
        Assert.Equal(0.297f, data.FakeLuckyPro, 5);
        ConfigMgr.Instance.ltv = 10;
        data.AllVideos += 1;
        Assert.Equal(0f, data.FakeLuckyPro);
    }

    [Fact]
    public void WithdrawRecordsIgnoreAnEqualRecord()
    {
        GameData data = Init();
        data.AddWDRecord("k", "t", 0.3f, 1);
        data.AddWDRecord("k", "t", 0.3f, 1);
        data.AddWDRecord("k", "t", 0.3f, 2);
        // The repeated call is dropped, but the third differs in its last argument and counts, so
        // two records, times 2 and 0.6 are also in the saved localData.
        Assert.Equal((2, 2f, 0.6f), (data.localData.records.Count, data.localData.withdrawTimes, data.localData.withdrawRmb));
        Assert.Equal(2, SaveGame.Load<GameData.LocalData>("localData").records.Count);
    }

    [Fact]
    public void TemporaryWithdrawAmountsJoinTheListUntilTheyExpire()
    {
        GameData data = Init();
        data.AddTemporary(0.5f);
        data.AddTemporary(0.3f);
        // Temporary amounts join the fixed list in ascending order, and the duplicate 0.3 is kept.
        Assert.Equal(new[] { 0.3f, 0.3f, 0.5f, 1, 50, 300 }, data.withdrawList);
        // Backdating an entry by luckyTime seconds makes CheckTemporaryWD drop it. UpdateWDList
        // then rebuilds the list without it.
        data.localData.temporaryWD[0.5f] = DateTime.Now.AddSeconds(-data.luckyTime);
        data.CheckTemporaryWD();
        data.UpdateWDList();
        Assert.Equal(new[] { 0.3f, 0.3f, 1, 50, 300 }, data.withdrawList);
    }

    [Fact]
    public void RepetitionKeyFollowsTheLuckyWithdrawCount()
    {
        GameData data = Init();
        Assert.Equal("wd_0.3_1", data.GetRepetitionKey(0.3f));
        data.OnLuckyWD("wd_0.3_1", 0.3f);
        Assert.Equal("wd_0.3_2", data.GetRepetitionKey(0.3f));
        // The count in the key rises after a lucky withdraw of that amount. An amount not in the
        // list, such as 7, gives an empty key.
        Assert.Equal("", data.GetRepetitionKey(7));
    }

    [Fact]
    public void SignInCountFallsBackFrom14To8OnlyOnAnUnsignedDay()
    {
        // Fields are set on Instance before Init, so OnInit reads them. A count of 14 survives a
        // day already signed, but drops to 8 when the last sign-in was yesterday.
        GameData data = GameData.Instance;
        data.SiginTimes = 14;
        data.SiginDataTime = DateTime.Now.ToString();
        Init();
        Assert.True(data.IsDaySigin());
        Assert.Equal(14, data.SiginTimes);
        data.SiginDataTime = DateTime.Now.AddDays(-1).ToString();
        data.OnInit();
        Assert.False(data.IsDaySigin());
        Assert.Equal(8, data.SiginTimes);
    }

    [Fact]
    public void OnInitStartsWithoutASaveAndReadsTheOneItWrote()
    {
        GameData first = Init();
        Assert.Empty(first.localData.records);
        Assert.Equal(new[] { 0.3f, 1, 50, 300 }, first.withdrawList);
        first.AddWDRecord("k", "t", 1, 1);
        first.AddTemporary(0.5f);
        first.localData.startLuckyTime = DateTime.Now.AddSeconds(-1);
        first.SaveData();
        // Clearing the private singleton field makes Instance build a new object, which must take
        // everything from the save. The start time saved one second in the past comes back as
        // MinValue.
        typeof(GameData).GetField("mInstace", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        GameData second = GameData.Instance;
        second.OnInit();
        Assert.Single(second.localData.records);
        Assert.Equal(DateTime.MinValue, second.localData.startLuckyTime);
        Assert.Contains(0.5f, second.withdrawList);
    }

    [Fact]
    public void TheFirstLoginOfALaterDayResetsTheDaysCountsAndASecondOneDoesNot()
    {
        // Moves the game clock through its private offset, first to yesterday noon and then to
        // today noon. Only the first OnInit on the later day resets DayHaveAnswer.
        var offset = typeof(Tool.Utils.Time.GameClock2.GameClock).GetField("offset", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        DateTime noon = DateTime.Today.AddHours(12);
        offset.SetValue(null, noon.AddDays(-1) - DateTime.Now);
        GameData data = Init();
        Assert.Equal(data.loginTime, SaveGame.Load<GameData.LocalData>("localData").lastLoginTime);
        data.DayHaveAnswer = 5;
        offset.SetValue(null, noon - DateTime.Now);
        data.OnInit();
        Assert.Equal(0, data.DayHaveAnswer);
        data.DayHaveAnswer = 5;
        data.OnInit();
        Assert.Equal(5, data.DayHaveAnswer);
    }
}

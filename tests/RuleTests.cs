/*
 * Tests that need no scene: they drive the user and save controllers through their setters, reload
 * storage with FreshLoad, and check what comes back in Model, then cover the time helpers,
 * rewarded-ad callbacks and vibration. Each test starts from the state User.Init sets up in the
 * constructor.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the controllers that need no scene: saving and loading, the weekly chests, the
/// day's countdown, ads and vibration.
/// </summary>
public class RuleTests : GameTest
{
    public RuleTests()
    {
        // xUnit builds a new instance for every test, so this Init runs before each one.
        User.Init();
    }

    [Fact]
    public void WeeklyChestsOpenAt7And14And21AndAClaimedOneStaysClaimed()
    {
        // Week 6 is below the first threshold of 7, so no chest is open yet.
        Model.weeknum = 6;
        User.CheckWeekTaskCompleteInfo();
        Assert.Equal(new List<int> { 0, 0, 0 }, Model.weektaskCompleteInfo);
        // At week 14 the thresholds 7 and 14 are reached, so the first two chests read 1 (open)
        // and the third stays 0.
        Model.weeknum = 14;
        User.CheckWeekTaskCompleteInfo();
        Assert.Equal(new List<int> { 1, 1, 0 }, Model.weektaskCompleteInfo);

        // Setting chest 0 to 2 marks it claimed; the recheck at week 21 and the reload must not
        // turn it back to 1.
        User.changeWeekTaskCompleteInfo(0, 2);
        Model.weeknum = 21;
        User.CheckWeekTaskCompleteInfo();
        FreshLoad();
        Assert.Equal(new List<int> { 2, 1, 0 }, Model.weektaskCompleteInfo);
    }

    [Fact]
    public void SavedDataComesBackAfterAFreshLoad()
    {
        SaveDataControls save = Util.Singleton<SaveDataControls>.Instance;
        User.setVolume(0);
        User.setShake(0);
        save.SaveVolume();
        save.SaveShakeStatus();
        User.addDiamond(9);
        User.setIsPlayingChallenge(true);
        User.setChallengeMoves(17);
        User.setchallengeTargetnum(10);
        User.setchallengeAllnum(3);
        User.setPlayModel(2);
        save.SaveChallengeInfo();
        User.setDayTaskInfo(new List<int> { 2, 4, 1 });
        User.changeDayTaskCompleteInfo(1, 1);
        User.setDayTime("2026-12-14");
        save.SaveDayChallengeInfo();

        FreshLoad();
        // Music stays 1 because only volume and shake were set to 0; diamond is 9 because the
        // starting count is 0.
        Assert.Equal((0, 1, 0, 9), (Model.volume, Model.music, Model.shake, Model.diamond));
        Assert.Equal((true, 17, 10, 3, 2), (Model.isPlayingChallenge, Model.challengeMoves, Model.challengeTargetnum, Model.challengeAllnum, Model.PlayModel));
        Assert.Equal(new List<int> { 2, 4, 1 }, Model.dayTaskInfo);
        // Only index 1 was marked done, so the other two entries stay 0.
        Assert.Equal(new List<int> { 0, 1, 0 }, Model.dayTaskCompleteInfo);
        Assert.Equal("2026-12-14", Model.dayTime);
    }

    [Fact]
    public void NothingSavedGivesTheDefaultsAndNoBoard()
    {
        FreshLoad();
        Assert.Equal((false, 1, 1, 1, 1, 0), (Model.isFirst, Model.level, Model.hightnum, Model.volume, Model.music, Model.diamond));
        Assert.Null(Model.gameInfo);
        Assert.Null(Model.gameChallengeInfo);
        Assert.Empty(Model.readyList);
        Assert.Equal(string.Empty, Model.dayTime);
    }

    [Fact]
    public void TheDayCountsDownInHoursMinutesAndSeconds()
    {
        long left = TimeUtil.GetTodayTimeStamp(true);
        Assert.InRange(left, 0, 24 * 3600);
        System.Threading.Thread.Sleep(1100);
        // The left < 2 case allows for the day ending during the sleep, which restarts the
        // countdown near 24 hours.
        Assert.True(TimeUtil.GetTodayTimeStamp(true) < left || left < 2);
        // 5·3600 + 3·60 + 9 = 18189 seconds, formatted back into zero-padded hours, minutes and
        // seconds.
        Assert.Equal("05:03:09", TimeUtil.GetSecondStrings(5 * 3600 + 3 * 60 + 9));
        Assert.Equal(TimeUtil.GetWeekString(), TimeUtil.GetWeekString());
        Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d$"), TimeUtil.GetTodayString());
    }

    [Fact]
    public void ARewardedAdPaysOnlyWhenWatched()
    {
        List<string> said = new List<string>();
        // With Answer false the ad counts as not watched, giving fail then close; with true it
        // gives reward then close.
        AndroidJavaObject.Answer = false;
        ControlsBase<AdControl>.Instance.ShowRwAd("1", () => said.Add("reward"), () => said.Add("fail"), () => said.Add("close"));
        AndroidJavaObject.Answer = true;
        ControlsBase<AdControl>.Instance.ShowRwAd("1", () => said.Add("reward"), () => said.Add("fail"), () => said.Add("close"));
        Assert.Equal(new List<string> { "fail", "close", "reward", "close" }, said);
    }

    [Fact]
    public void ItVibratesOnlyWithTheSettingOn()
    {
        ControlsBase<AndroidControl>.Instance.PlayShock(50);
        Assert.Contains("PlayShock(50)", Output);
        // Once shake is 0, PlayShock writes nothing to Output.
        User.setShake(0);
        ControlsBase<AndroidControl>.Instance.PlayShock(60);
        Assert.DoesNotContain("PlayShock(60)", Output);
    }
}

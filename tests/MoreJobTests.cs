/*
 * Covers pause, the hammer and rainbow tools, the idle hint, free diamonds, challenges with their
 * daily and weekly rewards, winning at the top number, and a full restart from a prefs file. It
 * also covers the camera, buttons, random ads, effects, the pool and sprite animation. Each fact
 * reaches Home through Launch, then usually seeds a board with PlayClassic or enters challenge
 * task 1 through StartChallenge before driving clicks, taps and Wait calls.
 * AndroidJavaObject.Answer is set false where an ad must count as not watched, and back to true to
 * let it through.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 9 to 16, played through the scenes as example/ builds them, and the rules they rest on.
/// </summary>
public class MoreJobTests : GameTest
{
    /// <summary>
    /// Reads the button's interactable flag, which the tool facts use to tell when hammer and
    /// rainbow can be pressed.
    /// </summary>
    static bool Interactable(string button) => Program.Find<Button>(button).interactable;

    [Fact]
    public void PauseContinuesReplaysOrGoesHome()
    {
        Launch();
        PlayClassic(Board(), 1, 2);
        Model.score = 500;
        Click("pause");
        Assert.True(Shown("Pause"));
        // proptipStop follows the Pause panel: it is set on open and cleared by continue.
        Assert.True(Main.proptipStop);
        Click("continue");
        Assert.False(Shown("Pause"));
        Assert.False(Main.proptipStop);

        Click("pause");
        Click("pauseReplay");
        Assert.False(Shown("Pause"));
        Assert.Equal(0, Model.score);
        Assert.Equal(5, Main.readyList.Count);
        // After replay the board no longer equals the seeded Board(), so a new board is dealt
        // along with score 0 and five queued numbers.
        Assert.NotEqual(Board(), Nums());

        Click("pause");
        Click("pauseHome");
        Assert.True(Shown("Home"));
    }

    [Fact]
    public void HammerAndRainbowWaitForAnAdThenSmashOrClear()
    {
        Launch();
        PlayClassic(Board((0, 0, 2), (2, 2, 2), (4, 4, 2)), 1, 2);
        // The tools start disabled and become usable after two seconds while an ad is available.
        Assert.False(Interactable("hammer"));
        Wait(2);
        Assert.True(Interactable("hammer"));
        Click("hammer");
        Assert.True(Shown("ToolPanel"));
        Item smashed = Tiles[1, 1];
        // An ad not watched leaves the hammer chosen and the board free for another try.
        AndroidJavaObject.Answer = false;
        Do("tap 1 1");
        Assert.True(smashed.gameObject.activeSelf);
        AndroidJavaObject.Answer = true;
        // The same tap with the ad watched uses the hammer and closes the panel.
        Do("tap 1 1");
        Assert.False(Shown("ToolPanel"));
        // Rainbow is off right after the hammer, so it is clicked only after a further 10 seconds.
        Assert.False(Interactable("rainbow"));
        Wait(2);
        Assert.False(smashed.gameObject.activeSelf);
        Assert.NotSame(smashed, Tiles[1, 1]);

        Wait(10);
        Click("rainbow");
        // The 2s are collected before the tap. Board() fills only 11 to 15, so the three seeded 2s
        // are expected.
        List<Item> twos = Tiles.Cast<Item>().Where(t => t.num == 2).ToList();
        Do("tap 0 0");
        Wait(2);
        Assert.Equal(3, twos.Count);
        Assert.All(twos, t => Assert.False(t.gameObject.activeSelf));
        // propState goes back to 0, and the queue is untouched because tool taps do not spend its
        // head.
        Assert.Equal(0, User.getPropState());
        Assert.Equal(new List<int> { 1, 2 }, Queue());
    }

    [Fact]
    public void WithNoAdReadyTheToolsStayOff()
    {
        AndroidJavaObject.Answer = false;
        Launch();
        PlayClassic(Board(), 1);
        Wait(12);
        Assert.False(Interactable("hammer"));
        Assert.False(Interactable("rainbow"));
    }

    [Fact]
    public void TheHintOpensAfter15IdleSecondsAndCloseOrTryFollow()
    {
        Launch();
        PlayClassic(Board(), 1, 2, 2);
        Do("tap 2 2");
        // The tap plus half a second lets the move finish. From there, 14 seconds are too few and
        // a further 1.2 pass the 15 second idle mark.
        Wait(0.5f);
        Wait(14);
        Assert.False(Shown("Hint"));
        Wait(1.2f);
        Assert.True(Shown("Hint"));

        // Closing the hint restarts the wait, so another 14 seconds still show nothing.
        Click("hintClose");
        Assert.False(Shown("Hint"));
        Wait(14);
        Assert.False(Shown("Hint"));
        Wait(1.5f);
        Click("hintTry");
        Assert.True(Shown("ToolPanel"));
        // hintTry opens the tool panel with propState 1.
        Assert.Equal(1, User.getPropState());
    }

    [Fact]
    public void TheHintWaitsWhileAPanelIsOpen()
    {
        Launch();
        PlayClassic(Board(), 1, 2);
        Click("pause");
        // Twenty seconds with Pause open add no idle time: after continue, 14.5 seconds still show
        // nothing and a further 1 shows the hint.
        Wait(20);
        Assert.False(Shown("Hint"));
        Click("continue");
        Wait(14.5f);
        Assert.False(Shown("Hint"));
        Wait(1);
        Assert.True(Shown("Hint"));
    }

    [Fact]
    public void FreeDiamondsPayTwoForTheAd()
    {
        Launch();
        PlayClassic(Board(), 1);
        Click("freeDiamonds");
        Assert.Equal("2", TextOf("Game/diamonds"));
        Assert.Equal(2, PlayerPrefs.GetInt("diamond"));
    }

    // Starts task 1 (a 10, three times, in 25 moves) from Home.
    static void StartChallenge()
    {
        Launch();
        Click("challenge");
        Assert.True(Shown("Challenge"));
        Click("task1/startBtn");
        Assert.True(Shown("Game"));
        Assert.Equal("25steps", TextOf("moves"));
    }

    // Taps a tile that the queue's head turns into the target number.
    static void TapToTarget()
    {
        // Setting the tile to the target minus mergeNum makes one tap land on the target. For
        // example, a target of 10 with mergeNum 1 needs a 9.
        Tiles[2, 2].SetNumSprite(Model.challengeTargetnum - GameController.instance.mergeNum);
        Do("tap 2 2");
    }

    [Fact]
    public void AChallengeIsWonPaidAndResumedFromHome()
    {
        StartChallenge();
        TapToTarget();
        // One hit counts 1/3 and spends one of the 25 moves.
        Assert.Equal("1/3", TextOf("challengeTarget/Text"));
        Assert.Equal("24steps", TextOf("moves"));
        Wait(3);
        Click("pause");
        Click("pauseHome");
        // After FreshLoad, the challenge button resumes the game in progress rather than opening
        // the task list.
        FreshLoad();
        Click("challenge");
        Assert.True(Shown("Game"));
        Assert.Equal("1/3", TextOf("challengeTarget/Text"));

        // With two hits already counted, this tap is the third of three and wins.
        Model.challengenum = 2;
        TapToTarget();
        Assert.True(Shown("ChallengeWin"));
        // Receive pays 2 diamonds, raises weeknum from 0 to 1, marks task1 completed and removes
        // its start button.
        Assert.Equal("X2", TextOf("reward"));
        Click("receive");
        Wait(1.1f);
        Assert.True(Shown("Challenge"));
        Assert.Equal(2, Model.diamond);
        Assert.Equal((1, false), (Model.weeknum, Model.isPlayingChallenge));
        Assert.True(Program.Find<Transform>("task1/completed") != null);
        Assert.Null(Program.Find<Button>("task1/startBtn"));
        Click("back");
        Assert.True(Shown("Home"));
        Assert.Equal("2", TextOf("Home/diamonds"));
    }

    [Fact]
    public void TheLastMoveEndsTheChallengeAsALoss()
    {
        StartChallenge();
        // With one move left, the tile is set to 20, away from the target. The tap spends the last
        // move and ends in a loss, leaving the daily record at zeros.
        Model.challengeMoves = 1;
        Tiles[2, 2].SetNumSprite(20);
        Do("tap 2 2");
        Assert.True(Shown("ChallengeFail"));
        Assert.Equal("0/3", TextOf("progress"));
        Assert.False(Model.isPlayingChallenge);
        Click("failBack");
        Assert.True(Shown("Challenge"));
        Assert.False(Shown("ChallengeFail"));
        Assert.Equal(new List<int> { 0, 0, 0 }, Model.dayTaskCompleteInfo);

        // A target on the last move loses too; its cell is still empty when the next challenge starts.
        Click("task1/startBtn");
        Wait(1);
        Model.challengeMoves = 1;
        TapToTarget();
        Click("failBack");
        Click("task1/startBtn");
        Assert.True(Shown("Game"));
        // The asserts expect every tile active and a normal move count after the restart.
        Assert.All(Tiles.Cast<Item>(), t => Assert.True(t.gameObject.activeSelf));
        Do("tap 0 0");
        Assert.Equal("24steps", TextOf("moves"));
    }

    [Fact]
    public void TheChallengeRewardIsDoubledOnlyForAWatchedAd()
    {
        StartChallenge();
        Model.challengenum = 2;
        TapToTarget();
        AndroidJavaObject.Answer = false;
        // A refused ad leaves 0 diamonds and the panel open. A watched ad pays 4, twice the
        // receive amount.
        Click("double");
        Assert.Equal(0, Model.diamond);
        Assert.True(Shown("ChallengeWin"));
        AndroidJavaObject.Answer = true;
        Click("double");
        Assert.Equal(4, Model.diamond);
        Wait(1.3f);
        Assert.True(Shown("Challenge"));
    }

    [Fact]
    public void AWeeklyChestOpensAtTheSeventhWinAndPaysOnce()
    {
        StartChallenge();
        // Six earlier wins plus this one make seven. chest6 then pays 6 once, further clicks pay
        // nothing, and [2,0,0] is saved.
        Model.weeknum = 6;
        Model.challengenum = 2;
        TapToTarget();
        Click("receive");
        Wait(1.1f);
        Assert.True(Program.Find<Text>("chest6/lingqu") != null);
        Click("chest6");
        Assert.Equal(2 + 6, Model.diamond);
        Assert.True(Program.Find<Text>("chest6/yijing") != null);
        Click("chest6");
        Wait(1.1f);
        Click("chest6");
        Assert.Equal(8, Model.diamond);
        FreshLoad();
        Assert.Equal(new List<int> { 2, 0, 0 }, Model.weektaskCompleteInfo);
    }

    [Fact]
    public void DailyTasksAreNewEachDayAndForAnAdAndTheDayCountsDown()
    {
        // With stale dates and a full day record, launch is expected to clear daily completion,
        // set dayTime to today and reset weeknum to 0.
        PlayerPrefs.SetString("dayTime", "2000-01-01");
        PlayerPrefs.SetString("dayTaskCompleteInfo", "[1,1,1]");
        PlayerPrefs.SetString("weekTime", "2000-01-03");
        PlayerPrefs.SetInt("weeknum", 9);
        Launch();
        Assert.Equal(new List<int> { 0, 0, 0 }, Model.dayTaskCompleteInfo);
        Assert.Equal((TimeUtil.GetTodayString(), 0), (Model.dayTime, Model.weeknum));

        Click("challenge");
        Model.dayTaskCompleteInfo[0] = 1;
        // newTasks clears completion and saves the task list as JSON, and the countdown reads as
        // hh:mm:ss.
        Click("newTasks");
        Assert.Equal(new List<int> { 0, 0, 0 }, Model.dayTaskCompleteInfo);
        Assert.Equal(LitJson.JsonMapper.ToJson(Model.dayTaskInfo), PlayerPrefs.GetString("dayTaskInfo"));
        Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf("Challenge/time"));
    }

    [Fact]
    public void ReachingTheTopNumberClearsTheGame()
    {
        Launch();
        // Head 1 on 24 reaches the top number. WinOver is expected with an empty queue and no
        // GameOver after 2 seconds.
        PlayClassic(Board((2, 2, 24)), 1, 2);
        Do("tap 2 2");
        Assert.True(Shown("WinOver"));
        Assert.Empty(Main.readyList);
        Wait(2);
        Assert.False(Shown("GameOver"));
        Click("winHome");
        Assert.True(Shown("Home"));
        // winHome leaves hasComplect false. winReplay deals five numbers and a board whose highest
        // number is below TopNum.
        Assert.False(Model.hasComplect);

        PlayClassic(Board((2, 2, 24)), 1, 2);
        Do("tap 2 2");
        Click("winReplay");
        Assert.False(Shown("WinOver"));
        Assert.True(Shown("Game"));
        Assert.Equal(5, Main.readyList.Count);
        Assert.True(Model.currenthighnum < UserBaseControls.TopNum);
    }

    [Fact]
    public void AfterARestartEverythingIsAsItWas()
    {
        // The temp prefs file outlives EngineHost.Reset, so the second half reads what the first
        // half saved.
        string prefs = Path.GetTempFileName();
        EngineHost.UsePrefsFile(prefs);
        StartChallenge();
        TapToTarget();
        Wait(3);
        Click("pause");
        Click("pauseHome");
        Do("toggle vibration");
        PlayClassic(Board((0, 0, 3), (0, 1, 3), (0, 2, 2)), 1, 2);
        Do("tap 0 2");
        Wait(4);
        int[,] board = Nums();
        List<int> queue = Queue();
        (int, int, int, int) records = (Model.score, Model.hightscore, Model.hightnum, Model.experience);

        // Resetting the engine and controller, registering the scenes again and pointing at the
        // same file acts as a restart.
        EngineHost.Reset();
        ControlsBase<UserBaseControls>.Depose();
        Scenes.Register();
        EngineHost.UsePrefsFile(prefs);
        Launch();
        // The last word of the vibration line printed by Program.Show must read off after the
        // single toggle.
        Assert.Equal("off", Program.Show().Split('\n').First(l => l.Contains("vibration")).Split(' ').Last());
        Assert.Equal((Model.score, Model.hightscore, Model.hightnum, Model.experience), records);
        Click("play");
        Assert.Equal(board, Nums());
        Assert.Equal(queue, Queue());
        Click("pause");
        Click("pauseHome");
        Click("challenge");
        Assert.Equal("1/3", TextOf("challengeTarget/Text"));
        Assert.Equal("24steps", TextOf("moves"));
        File.Delete(prefs);
    }

    [Fact]
    public void TheCameraOrbitsAndAPressedButtonShrinksAndGrowsBackWithAClick()
    {
        Launch();
        Transform camera = Program.Find<Camera>("Main Camera").transform;
        Vector3 before = camera.position;
        Wait(1);
        Assert.Equal(30, camera.GetComponent<Camera>().fieldOfView);
        Assert.NotEqual(before.x, camera.position.x);
        // The orbit moves x but keeps the distance from the origin to two decimals.
        Assert.Equal(before.magnitude, camera.position.magnitude, 2);

        Transform play = Program.Find<Button>("play").transform;
        play.gameObject.SendMessage("OnDown");
        Wait(0.2f);
        // OnDown shrinks the button to 0.88 within 0.2 seconds, and OnUp grows it back to 1.
        Assert.Equal(0.88f, play.localScale.x, 3);
        play.gameObject.SendMessage("OnUp");
        Wait(0.2f);
        Assert.Equal(1f, play.localScale.x, 3);
        Click("challenge");
        Assert.Contains("[Sound] Audio/click at volume 1", Output);
    }

    [Fact]
    public void TheRandomInterstitialShowsByChance()
    {
        Launch();
        PlayClassic(Board(), 1, 2);
        RandomAdIn randomAd = Program.Find<RandomAdIn>("pause");
        int shown = 0;
        // Over 40 calls, the growth in marker count gives the shows per call. The 5 to 35 range
        // allows for chance, with Random seeded to 7.
        for (int i = 0; i < 40; i++)
        {
            int before = Output.Split("插屏-pause").Length;
            randomAd.AdIn();
            shown += Output.Split("插屏-pause").Length - before;
        }
        Assert.InRange(shown, 5, 35);
    }

    [Fact]
    public void EffectsGoByThemselvesThePoolReusesTilesAndTheHammerPlaysItsFrames()
    {
        Launch();
        PlayClassic(Board(), 1, 2);
        GameObject blast = Object.Instantiate(Resources.Load<GameObject>("Prefabs/blast"));
        Wait(1.1f);
        // The blast removes itself within 1.1 seconds, and Unity's == null reads true once an
        // object is destroyed.
        Assert.True(blast == null);

        Item tile = Tiles[0, 0];
        ObjectPool.instance.SetGameObject(tile.gameObject);
        // A tile handed back to the pool is returned as the same object for "Item".
        Assert.Same(tile.gameObject, ObjectPool.instance.GetGameObject("Item", GameController.instance.transform));

        Main.HammerAnimation(2, 2);
        UGUISpriteAnimation hammer = Program.Find<UGUISpriteAnimation>("hammerAnimation");
        List<string> frames = new List<string>();
        // Frames are sampled every 0.02 seconds for at most 20 steps. Their distinct non-null
        // names must match SpriteFrames in order, and the animation must end.
        for (int i = 0; i < 20 && hammer.IsPlaying; i++)
        {
            Wait(0.02f);
            frames.Add(hammer.GetComponent<Image>().sprite?.name);
        }
        Assert.Equal(hammer.SpriteFrames.Select(s => s.name), frames.Distinct().Where(n => n != null));
        Assert.False(hammer.IsPlaying);
    }
}

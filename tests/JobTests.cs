/*
 * Drives the game from Loading through Home, classic play, merges, level-ups, game over and
 * saving. Each fact starts from the engine, controllers and prefs that GameTest's constructor
 * resets. Most facts call Launch to reach Home, then PlayClassic to seed a fixed board and queue
 * before tapping, dragging or clicking by object name. Wait advances the engine clock so that
 * timed steps such as the scene change, merge cascades and popups finish before the asserts read
 * the model, tiles, prefs or printed output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1 to 8, played through the scenes as example/ builds them, and the rules they rest on.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void LoadingLoadsTheSavedDataAndOpensMainGameAfter3Seconds()
    {
        PlayerPrefs.SetInt("diamond", 7);
        EngineHost.Build("Loading");
        // Loading is still up at 2.9 seconds, yet the saved diamond count is already in the model,
        // so the data loads before the scene switch.
        Wait(2.9f);
        Assert.True(Shown("Loading"));
        Assert.Equal(7, Model.diamond);
        // The extra 0.2 seconds passes the 3 second mark. With isFirst unset, a new player gets
        // the Guide rather than Home.
        Wait(0.2f);
        Assert.False(Shown("Loading"));
        Assert.True(Shown("Guide"));
        Assert.False(Shown("Home"));
    }

    [Fact]
    public void HomeShowsTheRecordsAndAnInterstitial()
    {
        PlayerPrefs.SetInt("diamond", 12);
        PlayerPrefs.SetInt("hightscore", 340);
        PlayerPrefs.SetInt("hightnum", 6);
        Launch();
        Assert.True(Shown("Home"));
        Assert.False(Shown("Guide"));
        Assert.Equal("12", TextOf("Home/diamonds"));
        Assert.Equal("340", TextOf("bestScore"));
        // The sprite name ends in the saved highest number, 6.
        Assert.Equal("Texture/Game/Num/ocpviocn_6", Program.Find<Image>("highestNum").sprite.name);
        Assert.Contains("ShowIntAd(1)", Output);
    }

    [Fact]
    public void SettingsFlipAndAreSavedAndTheMusicFollows()
    {
        Launch();
        Do("toggle sound");
        Do("toggle music");
        Do("toggle vibration");
        // Each toggle flips its setting from the default of on, so the three toggles save 0 under
        // all three keys.
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("volume"), PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("shake")));
        Assert.EndsWith("[Music] stops Audio/bgm", Output.Trim());
        Do("toggle music");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.EndsWith("[Music] plays Audio/bgm at volume 1, looped", Output.Trim());
    }

    [Fact]
    public void TheGuidePlaysTheDemoThenOpensTheGameWithAFreshSavedQueue()
    {
        Launch(false);
        // Tapping the hand and waiting out the demo leaves the Game with five queued numbers,
        // saved as the same JSON under readyList, and marks the player as returning.
        Click("hand");
        Wait(1.1f);
        Assert.True(Shown("Game"));
        Assert.False(Shown("Guide"));
        Assert.Equal(5, Queue().Count);
        Assert.Equal(LitJson.JsonMapper.ToJson(Queue()), PlayerPrefs.GetString("readyList"));
        Assert.Equal(1, PlayerPrefs.GetInt("isFirst"));
    }

    [Fact]
    public void ClassicPlayStartsANewGameOrResumesTheSavedOne()
    {
        Launch();
        Click("play");
        Assert.True(Shown("Game"));
        Assert.Equal(5, Queue().Count);
        Assert.NotEqual(string.Empty, PlayerPrefs.GetString("gameInfo"));

        // Going Home from the pause menu keeps the model, so the next play resumes the board and
        // queue written into it instead of dealing new ones.
        Click("pause");
        Click("pauseHome");
        int[,] board = Board((0, 0, 7));
        PlayClassic(board, 2, 1);
        Assert.Equal(board, Nums());
        Assert.Equal(new List<int> { 2, 1 }, Queue());
    }

    [Fact]
    public void ATapMergesAndTheMergesCascadeIntoACombo()
    {
        Launch();
        // The head 1 lifts the 2 at (0,2) to 3 beside the two 3s. The 4s to its right and the 5s
        // above then give the second and third merges, so the asserts expect combo 3 ending in 6.
        PlayClassic(Board((0, 0, 3), (0, 1, 3), (0, 2, 2), (0, 3, 4), (0, 4, 4), (1, 2, 5), (2, 2, 5)), 1, 2, 2);
        Do("tap 0 2");
        Wait(10);
        Assert.Equal(6, Tiles[0, 2].num);
        Assert.Equal(3, Model.combo);
        Assert.Equal("Texture/Game/Great", Main.tipReward.GetComponent<Image>().sprite.name);
        // Two numbers remain from the seeded queue, and three more are expected to be dealt.
        Assert.Equal(2 + 3, Queue().Count);
        // The three merges score 90 + 120 + 150 = 360, which also becomes the new high score.
        Assert.Equal(3 * 30 + 3 * 40 + 3 * 50, Model.score);
        Assert.Equal(Model.score, Model.hightscore);
        Assert.DoesNotContain(0, Nums().Cast<int>());
        Assert.False(GameController.instance.isOperation);
    }

    [Fact]
    public void ADraggedHeadLightsTheTileUnderItAndANewRecordShowsThePopup()
    {
        Launch();
        PlayClassic(Board(), 1, 2);
        Model.hightnum = 12;
        // Board() puts 12 at (2,2), since 11 + (2·2+2) % 5 = 12. The dragged head 1 makes it 13,
        // which beats the hightnum of 12 and opens the record popup.
        Assert.Equal("dragged 1 onto the tile (lit)", Do("drag 2 2"));
        Assert.Equal(13, Tiles[2, 2].num);
        Assert.False(Tiles[2, 2].higherSprite.activeSelf);
        Assert.Equal(-1, User.getTriggerItemRow());
        Assert.True(Shown("HighestNum"));
        Assert.Equal(13, Model.hightnum);
        Wait(2.5f);
        Assert.False(Shown("HighestNum"));
        Assert.Equal(new List<int> { 2 }, Queue());
    }

    [Fact]
    public void ATileThatFallsToZeroIsRemoved()
    {
        Launch();
        // Head -1 brings the 1 to zero. Afterwards (2,2) holds a different Item and no cell reads
        // 0, so the emptied cell is refilled.
        PlayClassic(Board((2, 2, 1)), -1, 1);
        Item tile = Tiles[2, 2];
        Do("tap 2 2");
        Wait(2);
        Assert.False(tile.gameObject.activeSelf);
        Assert.NotSame(tile, Tiles[2, 2]);
        Assert.DoesNotContain(0, Nums().Cast<int>());
    }

    [Fact]
    public void LevelUpCarriesTheRestAndPaysForCloseAndForTheAd()
    {
        Launch();
        PlayClassic(Board((0, 0, 3), (0, 1, 3), (0, 2, 2)), 1);
        // 7950 experience plus what this merge earns crosses the first level, and the asserts
        // expect level 2 with 40 carried over.
        Model.experience = 7950;
        Do("tap 0 2");
        Wait(3);
        Assert.True(Shown("LevelUp"));
        Assert.Equal((2, 40), (Model.level, Model.experience));
        Assert.Equal("2", TextOf("newLevel"));
        Click("levelClose");
        Assert.False(Shown("LevelUp"));
        // Closing pays 1 diamond, and the ad route pays 2 more, so the saved count reads 3.
        Assert.Equal(1, Model.diamond);

        Main.SetUpExpView(true);
        Click("levelAd");
        Assert.False(Shown("LevelUp"));
        Assert.Equal(3, PlayerPrefs.GetInt("diamond"));
    }

    [Fact]
    public void GameOverOpensWithThePriceAndEachWayOut()
    {
        Launch();
        // Board() has no equal neighbours, so spending the only queued number on a plain tap is
        // expected to end the game.
        PlayClassic(Board(), 1);
        Model.diamond = 5;
        Do("tap 2 2");
        Wait(1.2f);
        Assert.True(Shown("GameOver"));
        Assert.Equal("5 Revive?", TextOf("price"));
        Click("reviveDiamonds");
        Assert.False(Shown("GameOver"));
        // The revive spends all 5 diamonds, counts one revive and deals a fresh queue of five.
        Assert.Equal((0, 1, 5), (Model.diamond, Model.reviveTimes, Queue().Count));

        Main.setGameOverStatus(true);
        Click("reviveAd");
        Assert.False(Shown("GameOver"));
        Assert.Equal(2, Model.reviveTimes);

        Main.setGameOverStatus(true);
        Click("overReplay");
        Assert.False(Shown("GameOver"));
        Assert.Equal((0, 0), (Model.reviveTimes, Model.score));

        Main.setGameOverStatus(true);
        Click("overHome");
        Assert.True(Shown("Home"));
        Assert.False(Shown("Game"));
    }

    [Fact]
    public void TheRevivePriceGrowsAndTooFewDiamondsRefuse()
    {
        Launch();
        PlayClassic(Board(), 1);
        // After two revives the price reads 15, one more than the 14 diamonds held, so the button
        // refuses and nothing changes.
        Model.reviveTimes = 2;
        Model.diamond = 14;
        Main.setGameOverStatus(true);
        Assert.Equal("15 Revive?", TextOf("price"));
        Click("reviveDiamonds");
        Assert.True(Shown("GameOver"));
        Assert.Equal((14, 2), (Model.diamond, Model.reviveTimes));

        // An ad that is not watched refuses the revive as well.
        AndroidJavaObject.Answer = false;
        Click("reviveAd");
        Assert.True(Shown("GameOver"));
        Assert.Equal(2, Model.reviveTimes);
    }

    [Fact]
    public void TheBoardAndQueueComeBackAfterAFreshLoad()
    {
        Launch();
        // Head 2 on the 4 at (1,1) makes 6, and the reload must bring that value back.
        PlayClassic(Board((1, 1, 4)), 2, 1, 2);
        Do("tap 1 1");
        Wait(2);
        int[,] board = Nums();
        List<int> queue = Queue();
        // FreshLoad rebuilds the controller from prefs, so equal arrays show the board and queue
        // were saved after the tap.
        FreshLoad();
        Assert.Equal(board, Model.gameInfo);
        Assert.Equal(queue, Model.readyList);
        Assert.Equal(6, Model.gameInfo[1, 1]);
    }
}

// The host's part of the scenes and prefabs: what Unity's scene and prefab files would hold, built in
// code with just the objects, names and fields that the scripts look up or bind, and each button wired
// to the handler a player presses.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when its scene or prefab is asked for. Objects are plain GameObjects named as
/// the scripts and Program's commands refer to them, and each button carries its handler.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Loading", BuildLoading);
        EngineHost.RegisterScene("MainGame", BuildMainGame);
        EngineHost.RegisterPrefab("Prefabs/Item", BuildItem);
        EngineHost.RegisterPrefab("Prefabs/AddItem", BuildAddItem);
        // The star effect has three image children and removes itself after 2 seconds.
        EngineHost.RegisterPrefab("Prefabs/star", () =>
        {
            GameObject star = Effect("star", 2f);
            for (int i = 0; i < 3; i++)
            {
                Make<Image>("star" + i, star.transform);
            }
            return star;
        });
        EngineHost.RegisterPrefab("Prefabs/numAnimation", () => Effect("numAnimation", 1f));
        // The score prefab is a bare unparented Text with no TimeDestory.
        EngineHost.RegisterPrefab("Prefabs/score", () => Make<Text>("score", null).gameObject);
        EngineHost.RegisterPrefab("Prefabs/hammerAnimation", () =>
        {
            GameObject hammer = Effect("hammerAnimation", 1f);
            UGUISpriteAnimation frames = hammer.AddComponent<UGUISpriteAnimation>();
            for (int i = 0; i < 4; i++)
            {
                // The hammer animation's four frames are loaded in order, 0 to 3.
                frames.SpriteFrames.Add(Resources.Load<Sprite>("Texture/Game/hammer_" + i));
            }
            return hammer;
        });
        // foreach gives each iteration its own name, so each registered lambda builds the effect
        // it was registered for.
        foreach (string name in new[] { "blast", "diamondAnimation", "unclockblast", "hummerbgAnimation", "magicwand" })
        {
            EngineHost.RegisterPrefab("Prefabs/" + name, () => Effect(name, 1f));
        }
    }

    /// <summary>
    /// A null parent leaves the object at the root. Objects made inactive stay hidden until a
    /// script activates them.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent)
    {
        return Make<Text>(name, parent);
    }

    /// <summary>
    /// Every button gets an Image, its click listener, an AudioClick and a ButtonClick, so each
    /// press goes through the same components.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make<Image>(name, parent).gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        button.gameObject.AddComponent<AudioClick>();
        button.gameObject.AddComponent<ButtonClick>();
        return button;
    }

    /// <summary>
    /// An unparented Image whose TimeDestory gets the lifetime in seconds.
    /// </summary>
    static GameObject Effect(string name, float life)
    {
        GameObject go = Make<Image>(name, null).gameObject;
        go.AddComponent<TimeDestory>().m_time = life;
        return go;
    }

    /// <summary>
    /// Tagged "Item". Its button calls CheckAroundBoom(true), the same method AddItem.OnEndDrag
    /// calls on the tile it is dropped on.
    /// </summary>
    static GameObject BuildItem()
    {
        GameObject go = Make<Image>("Item", null).gameObject;
        go.tag = "Item";
        Item item = go.AddComponent<Item>();
        go.AddComponent<ItemOperation>();
        go.AddComponent<Button>().onClick.AddListener(() => item.CheckAroundBoom(true));
        // The highlight starts hidden; Program.Drag reports the tile as lit when it is active.
        item.higherSprite = Make<Image>("highlight", go.transform, false).gameObject;
        return go;
    }

    static GameObject BuildAddItem()
    {
        GameObject go = Make<Image>("AddItem", null).gameObject;
        go.tag = "AddItem";
        // The BoxCollider2D is the Collider2D that Program.Drag hands to the tile's
        // OnTriggerEnter2D.
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<AddItem>();
        return go;
    }

    /// <summary>
    /// The tip label shows "Loading..." under the LoadingViews script.
    /// </summary>
    static void BuildLoading()
    {
        GameObject canvas = Make("Loading", null);
        Label("tip", canvas.transform).text = "Loading...";
        canvas.AddComponent<LoadingViews>();
    }

    static void BuildMainGame()
    {
        // City is only an anchor whose transform the camera's CameraUtil receives as cityHome.
        GameObject city = Make("City", null);
        GameObject camera = Make("Main Camera", null);
        camera.transform.localPosition = new Vector3(0, 10, -30);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraUtil>().cityHome = city.transform;

        Transform root = Make("Canvas", null).transform;
        // Canvas holds the pool and MainViews; Program.Show finds MainViews here and treats
        // Canvas's direct children as panels.
        root.gameObject.AddComponent<ObjectPool>();
        MainViews main = root.gameObject.AddComponent<MainViews>();

        // The game comes before Home, so its board is laid before Home hides it.
        GameObject game = Make("Game", root);
        game.AddComponent<Canvas>().sortingOrder = 1;
        // mainGameObject and MainViewGame both refer to the one Game object.
        main.mainGameObject = main.MainViewGame = game;
        main.diamondText = Label("diamonds", game.transform);
        GameObject classic = main.classicGameObject = Make("classic", game.transform);
        main.currentLevel = Label("level", classic.transform);
        main.upLevel = Label("nextLevel", classic.transform);
        main.expImage = Make<Image>("expBar", classic.transform);
        main.scoreText = Label("score", classic.transform);
        main.highestText = Label("record", classic.transform);
        GameObject target = main.challengeTarget = Make("challengeTarget", game.transform);
        Make<Image>("num", target.transform);
        Label("Text", target.transform);
        Label("moves", target.transform);
        // The pause button also gets a RandomAdIn with random set to 50.
        RandomAdIn randomAd = Btn("pause", game.transform, main.ShowStopView).gameObject.AddComponent<RandomAdIn>();
        randomAd.random = 50;
        randomAd.name = "pause";
        // The hammer and rainbow buttons also carry AdButtonIscash; freeDiamonds calls DiamondAd.
        Btn("hammer", game.transform, main.HammmerProp).gameObject.AddComponent<AdButtonIscash>();
        Btn("rainbow", game.transform, main.RanbowProp).gameObject.AddComponent<AdButtonIscash>();
        Btn("freeDiamonds", game.transform, main.DiamondAd);
        // The board's GameController sits under Game, so hiding Game also makes Program.Tile and
        // Show treat the board as absent.
        Make("Board", game.transform).AddComponent<GameController>();
        Transform queue = Make("Queue", game.transform).transform;
        main.readyListParent = new System.Collections.Generic.List<Transform>();
        // Five queue slots spaced 140 apart: slot0 at x = -280, slot2 at 0 and slot4 at 280, all
        // at y = -600.
        for (int i = 0; i < 5; i++)
        {
            Transform slot = Make("slot" + i, queue).transform;
            slot.localPosition = new Vector3(-280 + 140 * i, -600, 0);
            main.readyListParent.Add(slot);
        }
        main.tipReward = Make<Image>("tipReward", game.transform, false).gameObject;
        main.PlayTipGo = Make<Image>("playTip", game.transform, false).gameObject;

        // Every panel from here on except Home and Effects starts hidden, and MainViews or the
        // views show them.
        GameObject propTip = main.propTip = Make("ToolPanel", root, false);
        Make<Image>("hammerBtn", propTip.transform);
        Make<Image>("ranbowBtn", propTip.transform);
        main.imagePropTip = Make<Image>("tipImage", propTip.transform);
        Btn("closeTool", propTip.transform, main.CloseProp);

        PropTipViews hint = Make<PropTipViews>("Hint", root, false);
        main.PropTipGo = hint.gameObject;
        Btn("hintClose", hint.transform, hint.OnClose);
        Btn("hintTry", hint.transform, hint.TryDoit);

        // The assignment inside the parentheses stores Pause in StopObject and yields it, so its
        // transform can parent the three buttons.
        Transform pause = (main.StopObject = Make("Pause", root, false)).transform;
        Btn("continue", pause, main.ContinueGame);
        Btn("pauseReplay", pause, main.RePlay);
        Btn("pauseHome", pause, main.BackHome);

        // GameOver offers revival for diamonds or for an ad, a replay, or the way home. The price
        // label is bound to GameOverViews.diamondText.
        GameOverViews over = Make<GameOverViews>("GameOver", root, false);
        main.gameOver = over.gameObject;
        over.diamondText = Label("price", over.transform);
        Btn("reviveDiamonds", over.transform, main.RePlaydiamond);
        Btn("reviveAd", over.transform, main.RePlayad);
        Btn("overReplay", over.transform, main.RePlay);
        Btn("overHome", over.transform, main.BackHome);

        // LevelUp shows the new level in expNumText and has an ad button and a close button.
        UpExpViews levelUp = Make<UpExpViews>("LevelUp", root, false);
        main.UpExpObject = levelUp.gameObject;
        levelUp.expNumText = Label("newLevel", levelUp.transform);
        Btn("levelAd", levelUp.transform, levelUp.AdClick);
        Btn("levelClose", levelUp.transform, levelUp.Close);

        // The challenge win and fail popups are bound to MainViews and each writes its figure into
        // its num label.
        ChallengeWinViews win = main.challengeWin = Make<ChallengeWinViews>("ChallengeWin", root, false);
        win.num = Label("reward", win.transform);
        Btn("receive", win.transform, win.ReceiveBtn);
        Btn("double", win.transform, win.DoubleBtn);

        ChallengeFailViews fail = main.challengeFail = Make<ChallengeFailViews>("ChallengeFail", root, false);
        fail.num = Label("progress", fail.transform);
        Btn("failBack", fail.transform, fail.BackBtn);

        WinOverViews winOver = Make<WinOverViews>("WinOver", root, false);
        main.WinOverGo = winOver.gameObject;
        Btn("winHome", winOver.transform, winOver.ClickHome);
        Btn("winReplay", winOver.transform, winOver.ClickRePlay);

        HighestNum highest = main.highestNumViews = Make<HighestNum>("HighestNum", root, false);
        highest.numImage = Make<Image>("num", highest.transform);

        // Challenge knows both Game and Home (set below), which it switches between.
        ChallengeViews challenge = Make<ChallengeViews>("Challenge", root, false);
        main.challengeGameObject = challenge.gameObject;
        challenge.MainGameViews = game;
        challenge.time = Label("time", challenge.transform);
        challenge.progress = Make<Image>("weekBar", challenge.transform);
        challenge.diamondText = Label("diamonds", challenge.transform);
        // Three task rows, task1 to task3, each with a startBtn.
        challenge.TaskGameList = new System.Collections.Generic.List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            // The copy is needed because a for loop shares one i across iterations. Without it
            // every startBtn would call PlayChallenge(4), the value i ends at.
            int type = i;
            Transform task = Make("task" + i, challenge.transform).transform;
            Label("tip", task);
            Label("diamondnum", task);
            Make<Image>("numicon", task);
            Label("num", task);
            Label("completeTip", task).text = "done";
            Make<Image>("completed", task);
            Btn("startBtn", task, () => challenge.PlayChallenge(type));
            challenge.TaskGameList.Add(task.gameObject);
        }
        challenge.weekReciveBtnList = new System.Collections.Generic.List<GameObject>();
        // Chests chest6, chest12 and chest24 each pass their own reward value to ReciveBtn;
        // foreach gives each lambda its own reward.
        foreach (int reward in new[] { 6, 12, 24 })
        {
            Button chest = Btn("chest" + reward, challenge.transform, () => challenge.ReciveBtn(reward));
            Label("lingqu", chest.transform).text = "claim";
            Label("yijing", chest.transform).text = "claimed";
            challenge.weekReciveBtnList.Add(chest.gameObject);
        }
        Btn("newTasks", challenge.transform, challenge.ChageTask);
        Btn("back", challenge.transform, challenge.BackBtn);

        // The guide holds four marker images and a hand button that calls Click. It is hidden
        // until Home shows it through guildGameObject.
        GuildViews guide = Make<GuildViews>("Guide", root, false);
        guide.mainGameObject = game;
        guide.addItem = Make<Image>("addItem", guide.transform).transform;
        guide.mergeItemOne = Make<Image>("mergeItemOne", guide.transform).transform;
        guide.mergeItemTwo = Make<Image>("mergeItemTwo", guide.transform).transform;
        guide.mergeItem = Make<Image>("mergeItem", guide.transform).transform;
        guide.muzhiGameObject = Btn("hand", guide.transform, guide.Click).gameObject;

        HomeViews home = Make<HomeViews>("Home", root);
        // MainViews and ChallengeViews share this one Home object as homeObject and HomeGameViews.
        main.homeObject = challenge.HomeGameViews = home.gameObject;
        home.gameMainObject = game;
        home.guildGameObject = guide.gameObject;
        home.challengeGameObject = challenge.gameObject;
        home.diamondText = Label("diamonds", home.transform);
        home.highestScore = Label("bestScore", home.transform);
        home.highestNum = Make<Image>("highestNum", home.transform);
        home.audioToggle = Make<Toggle>("sound", home.transform);
        // Each listener ignores the new value and calls its Home handler, so a toggle flip acts as
        // a plain click.
        home.audioToggle.onValueChanged.AddListener(on => home.ClickVolume());
        home.musicToggle = Make<Toggle>("music", home.transform);
        home.musicToggle.onValueChanged.AddListener(on => home.ClickMusic());
        home.shakeToggle = Make<Toggle>("vibration", home.transform);
        home.shakeToggle.onValueChanged.AddListener(on => home.ClickShake());
        Btn("play", home.transform, home.PalyClick);
        Btn("challenge", home.transform, home.PlayChallege);

        // Effects is made last and stays active; Program.Show leaves it out of the panels and
        // skips its texts.
        main.effectTransform = Make("Effects", root).transform;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine, controllers and prefs for each test, the scenes as example/ builds them, and the
/// typed commands of example/ to play them. What the stand-ins print is kept in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        EngineHost.Reset();
        ControlsBase<UserBaseControls>.Depose();
        Util.Singleton<SaveDataControls>.Depose();
        ControlsBase<AndroidControl>.Depose();
        AndroidJavaObject.Answer = true;
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(EngineHost.Errors);
    }

    protected string Output => output.ToString();
    protected static UserBaseControls User => ControlsBase<UserBaseControls>.Instance;
    protected static UserBaseModel Model => User.getModel();
    protected static Item[,] Tiles => GameController.instance.allItems;
    protected static MainViews Main => MainViews.Instance;

    // Loads the saved data as a new start does, without a scene.
    protected static void FreshLoad()
    {
        ControlsBase<UserBaseControls>.Depose();
        User.Init();
        Util.Singleton<SaveDataControls>.Instance.InitData();
    }

    // From the Loading scene to MainGame; a returning player lands on Home.
    protected static void Launch(bool returning = true)
    {
        if (returning)
        {
            PlayerPrefs.SetInt("isFirst", 1);
        }
        EngineHost.Build("Loading");
        EngineHost.Run(3.2f);
    }

    protected static string Do(string command)
    {
        return Program.Run(command);
    }

    protected static string TextOf(string path) => Program.Find<UnityEngine.UI.Text>(path).text;

    protected static List<int> Queue() => Main.readyList.Select(a => a.num).ToList();

    protected static void Click(string name)
    {
        Assert.StartsWith("pressed", Do("click " + name));
    }

    protected static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    protected static bool Shown(string panel)
    {
        return EngineHost.Objects.Any(o => o.name == panel && o.activeInHierarchy);
    }

    // A board with no two equal neighbours (numbers 11 to 15), rows from the bottom.
    protected static int[,] Board(params (int row, int column, int num)[] cells)
    {
        int[,] board = new int[5, 5];
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                board[i, j] = 11 + (2 * i + j) % 5;
            }
        }
        foreach ((int row, int column, int num) in cells)
        {
            board[row, column] = num;
        }
        return board;
    }

    // Classic play from Home on this board with this queue.
    protected static void PlayClassic(int[,] board, params int[] queue)
    {
        Model.gameInfo = board;
        Model.readyList = new List<int>(queue);
        Click("play");
        Wait(0.1f);
    }

    protected static int[,] Nums()
    {
        int[,] nums = new int[5, 5];
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                nums[i, j] = Tiles[i, j] == null ? 0 : Tiles[i, j].num;
            }
        }
        return nums;
    }
}

// The start: does Unity's part for the scripts. It registers the scenes and prefabs, keeps PlayerPrefs
// in game.prefs, loads "Loading" and reads typed commands that stand in for the touch screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each typed command becomes the same calls a player's touches would make: presses, toggles, tile
/// taps and queue drags. Each command answers with one line, and a frame is run after every change.
/// </summary>
public static class Program
{
    /// <summary>
    /// Run returns this for an unknown command and also for a missing or unparsable argument, so it
    /// also serves as the error reply.
    /// </summary>
    public const string Help = "commands: click NAME | toggle NAME | tap ROW COL | drag ROW COL | wait SECONDS | show | quit";

    /// <summary>
    /// The same resource prefix AddItem.SetNumSprite loads from. Show cuts it off a sprite's name
    /// to print the number shown.
    /// </summary>
    const string NumSprite = "Texture/Game/Num/ocpviocn_";

    /// <summary>
    /// args[0], when given, names the prefs file; otherwise game.prefs in the working directory is
    /// used.
    /// </summary>
    public static void Main(string[] args)
    {
        // The scene and prefab builders are registered before anything is built, so "Loading" and
        // every later scene and prefab request can be met.
        Scenes.Register();
        EngineHost.UsePrefsFile(args.Length > 0 ? args[0] : "game.prefs");
        EngineHost.Build("Loading");
        // One frame runs before the prompt, so the loading scene's scripts have started before the
        // first command.
        EngineHost.Frame();
        Console.WriteLine(Help);
        string line;
        // Input ends at end of stream or at a line that is "quit" once trimmed. Every other line,
        // blank ones included, is echoed and run.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Run(line));
        }
    }

    // Runs one command and says what came of it, or why it could not run.
    public static string Run(string line)
    {
        // Empty entries are dropped, so "tap  2   3" still yields words[1] = "2" and words[2] =
        // "3".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // An empty line gives null here, which falls to default and returns Help.
            switch (words.FirstOrDefault())
            {
                case "click":
                    return Press(Find<Button>(words[1]));
                case "toggle":
                    Toggle toggle = Find<Toggle>(words[1]);
                    if (toggle == null)
                    {
                        return "no active toggle " + words[1];
                    }
                    // Setting isOn fires the toggle's onValueChanged listeners, which Scenes wires
                    // to the Home settings handlers.
                    toggle.isOn = !toggle.isOn;
                    EngineHost.Frame();
                    return words[1] + " is " + (toggle.isOn ? "on" : "off");
                case "tap":
                    Item item = Tile(words);
                    // The tile's Button was given a listener in Scenes.BuildItem that calls
                    // CheckAroundBoom(true), the same call a drop makes.
                    return item == null ? "no tile there" : Press(item.GetComponent<Button>());
                case "drag":
                    return Drag(Tile(words));
                case "wait":
                    // The invariant culture makes "0.5" parse the same under any locale. A bad
                    // number throws FormatException, which the catch below turns into Help.
                    EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    return "time " + EngineHost.time.ToString("0.00") + " s";
                case "show":
                    return Show();
                default:
                    return Help;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // Reached when an argument is missing ("click" alone) or a number does not parse. It
            // is also reached when a tap or drag names a cell outside the board, since that index
            // throws IndexOutOfRangeException. Other exceptions are not caught.
            return Help;
        }
    }

    // The active component T whose object is called NAME or PARENT/NAME; the last one lies on top.
    public static T Find<T>(string name) where T : Component
    {
        // Objects lacking a T are dropped before the last match is taken, so a same-named object
        // without T never hides one that has it. The PARENT/NAME form checks only the direct
        // parent, as in "task2/startBtn".
        return EngineHost.Objects
            .Where(o => o.activeInHierarchy && (o.name == name || (o.transform.parent != null && o.transform.parent.gameObject.name + "/" + o.name == name)))
            .Select(o => o.GetComponent<T>())
            .LastOrDefault(c => c != null);
    }

    // Pointer down, a click if the button is interactable, pointer up; then a frame goes by.
    static string Press(Button button)
    {
        if (button == null)
        {
            return "no active button of that name";
        }
        // The press is framed by OnDown and OnUp messages, so components on the button that handle
        // them see it as a touch.
        button.gameObject.SendMessage("OnDown");
        // interactable is read before the handler runs, so a button that switches itself off when
        // clicked still reports "pressed".
        bool clicked = button.interactable;
        if (clicked)
        {
            button.onClick.Invoke();
        }
        button.gameObject.SendMessage("OnUp");
        EngineHost.Frame();
        return clicked ? "pressed " + button.name : button.name + " can't be pressed now";
    }

    // Row 0 at the bottom, column 0 at the left.
    static Item Tile(string[] words)
    {
        // With no board, or with the Game panel hidden, there is nothing to tap or drag.
        if (GameController.instance == null || !GameController.instance.gameObject.activeInHierarchy)
        {
            return null;
        }
        // words[1] is the row and words[2] the column. An empty cell gives null, reported as "no
        // tile there".
        return GameController.instance.allItems[int.Parse(words[1]), int.Parse(words[2])];
    }

    // The queue's head is dragged over the tile (the trigger enters), let go, and the trigger exits.
    static string Drag(Item tile)
    {
        if (tile == null || MainViews.Instance.readyList.Count == 0)
        {
            return "nothing to drag there";
        }
        AddItem head = MainViews.Instance.readyList[0];
        // Setting the pointer to the tile's position makes OnDrag put the head right over the
        // tile.
        PointerEventData pointer = new PointerEventData { position = tile.transform.position };
        head.OnDrag(pointer);
        tile.gameObject.SendMessage("OnTriggerEnter2D", head.GetComponent<Collider2D>());
        EngineHost.Frame();
        // The highlight is read after a frame while the head still hovers, before the release.
        string lit = tile.higherSprite.activeSelf ? "lit" : "not lit";
        // The release comes while the trigger is still entered, as in a real drop. OnEndDrag then
        // plays the head on the row and column that UserBaseControls holds.
        head.OnEndDrag(pointer);
        tile.gameObject.SendMessage("OnTriggerExit2D", head.GetComponent<Collider2D>());
        EngineHost.Frame();
        // head still points to the dragged AddItem, so its number is reported even if the queue
        // has moved on.
        return "dragged " + head.num + " onto the tile (" + lit + ")";
    }

    // The screen as a person sees it: panels, texts, toggles, buttons, the board and the queue.
    public static string Show()
    {
        // Without a MainViews (the Loading scene), the fallback lists every active Text as name:
        // text.
        Transform root = GameObject.FindObjectOfType(typeof(MainViews)) is MainViews main ? main.transform : null;
        if (root == null)
        {
            return string.Join("\n", EngineHost.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null).Select(o => o.name + ": " + o.GetComponent<Text>().text));
        }
        var lines = new System.Collections.Generic.List<string>();
        // At start only Game and Home are active, so this prints "panels: Game, Home".
        lines.Add("panels: " + string.Join(", ", root.Cast<Transform>().Where(c => c.gameObject.activeSelf && c.name != "Effects").Select(c => c.name)));
        foreach (GameObject o in EngineHost.Objects.Where(o => o.activeInHierarchy && o.transform.parent != null))
        {
            string path = o.transform.parent.name + "/" + o.name;
            if (o.GetComponent<Text>() is Text text && text.text != string.Empty && o.transform.parent.name != "Effects")
            {
                lines.Add("  " + path + ": " + text.text);
            }
            // Tiles and queue items are skipped here because the board and queue lines below print
            // them.
            if (o.GetComponent<Image>() is Image image && image.sprite != null && image.sprite.name.StartsWith(NumSprite) && o.GetComponent<Item>() == null && o.GetComponent<AddItem>() == null)
            {
                lines.Add("  " + path + ": [" + image.sprite.name.Substring(NumSprite.Length) + "]");
            }
            if (o.GetComponent<Toggle>() is Toggle toggle)
            {
                lines.Add("  " + path + ": " + (toggle.isOn ? "on" : "off"));
            }
        }
        // startBtn is printed with its parent because three tasks share that name. The printed
        // "task1/startBtn" is the form Find accepts after click. "(off)" marks a button that
        // cannot be pressed now.
        lines.Add("buttons: " + string.Join(" ", EngineHost.Objects
            .Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null && o.GetComponent<Item>() == null)
            .Select(o => (o.name == "startBtn" ? o.transform.parent.name + "/" : string.Empty) + o.name + (o.GetComponent<Button>().interactable ? string.Empty : "(off)"))));
        GameController board = GameController.instance;
        if (board != null && board.gameObject.activeInHierarchy)
        {
            lines.Add("board:");
            // Rows go from the top index down to 0, so row 0 is printed last, at the bottom,
            // matching Tile.
            for (int i = board.tableRow - 1; i >= 0; i--)
            {
                // Each cell is two characters wide, with " ." for an empty cell. A row 0 holding
                // 2, nothing and 16 prints as "  0 |  2  . 16".
                lines.Add("  " + i + " | " + string.Join(" ", Enumerable.Range(0, board.tableColumn).Select(j => board.allItems[i, j] == null ? " ." : board.allItems[i, j].num.ToString().PadLeft(2))));
            }
            // Head first, in readyList order.
            lines.Add("queue: " + string.Join(" ", MainViews.Instance.readyList.Select(a => a.num)));
        }
        return string.Join("\n", lines);
    }
}

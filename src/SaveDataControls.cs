/*
 * Moves the player's model between memory and LocalDataManager. InitData fills every field from
 * storage, and each Save method writes one group back. Before the board and queue savers write,
 * they rebuild their model fields from the live GameController tiles or the MainViews ready list.
 * Boards are stored flat and rebuilt as squares. Both the storage and the model are fetched again
 * through their properties on each access, never cached here.
 */
using System.Collections.Generic;
using LitJson;
using Util;

/// <summary>
/// Loads the saved data into the player's model, and saves it group by group through
/// LocalDataManager. Each value is kept under its field's name; lists and boards as JSON.
/// </summary>
public class SaveDataControls : Singleton<SaveDataControls>
{
    /// <summary>
    /// The model is read through UserBaseControls on every access.
    /// </summary>
    private LocalDataManager local
    {
        get { return Singleton<LocalDataManager>.Instance; }
    }

    private UserBaseModel model
    {
        get { return ControlsBase<UserBaseControls>.Instance.getModel(); }
    }

    // What was never saved keeps the model's default; a board never saved stays null.
    public void InitData()
    {
        // Each read passes the model's current value as the default, so a key never saved leaves
        // that field as it was.
        model.isFirst = local.getBoolValue("isFirst", model.isFirst);
        model.volume = local.getIntValue("volume", model.volume);
        model.music = local.getIntValue("music", model.music);
        model.shake = local.getIntValue("shake", model.shake);
        model.diamond = local.getIntValue("diamond", model.diamond);
        model.reviveTimes = local.getIntValue("reviveTimes", model.reviveTimes);

        model.gameInfo = LoadBoard("gameInfo");
        model.score = local.getIntValue("score", model.score);
        model.hightscore = local.getIntValue("hightscore", model.hightscore);
        model.level = local.getIntValue("level", model.level);
        model.experience = local.getIntValue("experience", model.experience);
        model.hightnum = local.getIntValue("hightnum", model.hightnum);
        // A list that was never saved keeps the model's list.
        model.readyList = LoadList("readyList", model.readyList);
        model.gameChallengeInfo = LoadBoard("gameChallengeInfo");
        model.readyChallengeList = LoadList("readyChallengeList", model.readyChallengeList);

        model.dayTaskInfo = LoadList("dayTaskInfo", model.dayTaskInfo);
        model.dayTaskCompleteInfo = LoadList("dayTaskCompleteInfo", model.dayTaskCompleteInfo);
        model.dayTime = local.getStringValue("dayTime", model.dayTime);
        model.weeknum = local.getIntValue("weeknum", model.weeknum);
        model.weektaskCompleteInfo = LoadList("weektaskCompleteInfo", model.weektaskCompleteInfo);
        model.weekTime = local.getStringValue("weekTime", model.weekTime);

        model.isPlayingChallenge = local.getBoolValue("isPlayingChallenge", model.isPlayingChallenge);
        model.challengeMoves = local.getIntValue("challengeMoves", model.challengeMoves);
        model.challengeAllMoves = local.getIntValue("challengeAllMoves", model.challengeAllMoves);
        model.challengenum = local.getIntValue("challengenum", model.challengenum);
        model.challengeTargetnum = local.getIntValue("challengeTargetnum", model.challengeTargetnum);
        model.challengeAllnum = local.getIntValue("challengeAllnum", model.challengeAllnum);
        model.challengeRewardNum = local.getIntValue("challengeRewardNum", model.challengeRewardNum);
        model.PlayModel = local.getIntValue("PlayModel", model.PlayModel);
    }

    // The classic board, with the score and records that go with it.
    public void SaveGameInfo()
    {
        // The live board replaces model.gameInfo before it is written, so this must run while
        // GameController.instance holds the classic board.
        model.gameInfo = BoardNums();
        SaveBoard("gameInfo", model.gameInfo);
        local.setIntValue("score", model.score);
        local.setIntValue("hightscore", model.hightscore);
        local.setIntValue("level", model.level);
        local.setIntValue("experience", model.experience);
        local.setIntValue("hightnum", model.hightnum);
    }

    public void SaveChallengeGameInfo()
    {
        // This reads the same live board as SaveGameInfo; only the key differs, so the caller
        // decides which mode is stored.
        model.gameChallengeInfo = BoardNums();
        SaveBoard("gameChallengeInfo", model.gameChallengeInfo);
    }

    public void SaveReady()
    {
        // The queue is rebuilt from MainViews' ready list, head first, before it is stored.
        model.readyList = ReadyNums();
        local.setStringValue("readyList", JsonMapper.ToJson(model.readyList));
    }

    public void SaveChallengeReady()
    {
        model.readyChallengeList = ReadyNums();
        local.setStringValue("readyChallengeList", JsonMapper.ToJson(model.readyChallengeList));
    }

    public void SaveIsFirst()
    {
        local.setBoolValue("isFirst", model.isFirst);
    }

    public void SaveVolume()
    {
        local.setIntValue("volume", model.volume);
    }

    public void SaveMusic()
    {
        local.setIntValue("music", model.music);
    }

    public void SaveShakeStatus()
    {
        local.setIntValue("shake", model.shake);
    }

    public void SaveDiamond()
    {
        local.setIntValue("diamond", model.diamond);
    }

    public void SaveReviveTimes()
    {
        local.setIntValue("reviveTimes", model.reviveTimes);
    }

    /// <summary>
    /// The day's task list, its completion flags and dayTime are written together as one group.
    /// </summary>
    public void SaveDayChallengeInfo()
    {
        local.setStringValue("dayTaskInfo", JsonMapper.ToJson(model.dayTaskInfo));
        local.setStringValue("dayTaskCompleteInfo", JsonMapper.ToJson(model.dayTaskCompleteInfo));
        local.setStringValue("dayTime", model.dayTime);
    }

    public void SaveWeekChallengeInfo()
    {
        local.setIntValue("weeknum", model.weeknum);
        local.setStringValue("weektaskCompleteInfo", JsonMapper.ToJson(model.weektaskCompleteInfo));
        local.setStringValue("weekTime", model.weekTime);
    }

    /// <summary>
    /// The whole challenge state goes together with PlayModel, so a reload restores the mode and
    /// its progress at once.
    /// </summary>
    public void SaveChallengeInfo()
    {
        local.setBoolValue("isPlayingChallenge", model.isPlayingChallenge);
        local.setIntValue("challengeMoves", model.challengeMoves);
        local.setIntValue("challengeAllMoves", model.challengeAllMoves);
        local.setIntValue("challengenum", model.challengenum);
        local.setIntValue("challengeTargetnum", model.challengeTargetnum);
        local.setIntValue("challengeAllnum", model.challengeAllnum);
        local.setIntValue("challengeRewardNum", model.challengeRewardNum);
        local.setIntValue("PlayModel", model.PlayModel);
    }

    // The numbers on the board; an empty cell is 0.
    private int[,] BoardNums()
    {
        Item[,] items = GameController.instance.allItems;
        int[,] nums = new int[items.GetLength(0), items.GetLength(1)];
        for (int i = 0; i < items.GetLength(0); i++)
        {
            for (int j = 0; j < items.GetLength(1); j++)
            {
                // A 2x2 board holding a tile with 4 and three empty cells gives [[4,0],[0,0]].
                nums[i, j] = items[i, j] != null ? items[i, j].num : 0;
            }
        }
        return nums;
    }

    private List<int> ReadyNums()
    {
        List<int> nums = new List<int>();
        foreach (AddItem item in MainViews.Instance.readyList)
        {
            nums.Add(item.num);
        }
        return nums;
    }

    // A square board, flattened row by row.
    private void SaveBoard(string key, int[,] board)
    {
        List<int> flat = new List<int>();
        // foreach over an int[,] visits row by row, so [[1,2],[3,4]] is saved as [1,2,3,4].
        foreach (int num in board)
        {
            flat.Add(num);
        }
        local.setStringValue(key, JsonMapper.ToJson(flat));
    }

    private int[,] LoadBoard(string key)
    {
        List<int> flat = LoadList(key, null);
        if (flat == null)
        {
            return null;
        }
        // The side is the square root of the count: 16 entries give a 4x4 board.
        int size = (int)System.Math.Sqrt(flat.Count);
        int[,] board = new int[size, size];
        for (int i = 0; i < flat.Count; i++)
        {
            // Entry i goes to row i / size and column i % size; with size 4, entry 6 lands at
            // [1,2].
            board[i / size, i % size] = flat[i];
        }
        return board;
    }

    private List<int> LoadList(string key, List<int> defaultVal)
    {
        string json = local.getStringValue(key, string.Empty);
        // When no string is stored, or it is empty, defaultVal comes back unchanged; otherwise
        // LitJson parses the text as a list of ints.
        return json == string.Empty ? defaultVal : JsonMapper.ToObject<List<int>>(json);
    }
}

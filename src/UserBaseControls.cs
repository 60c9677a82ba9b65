/*
 * Keeps one UserBaseModel behind plain getters and setters, along with the few rules that change
 * it: score and record tracking, level-ups from experience, the classic-mode win at TopNum, random
 * tile numbers and the weekly chest thresholds. Init has to run first, because every member except
 * Init and GetNewReadyNum reads model, and a null model throws NullReferenceException. Only
 * addDiamond and changeWeekTaskCompleteInfo save through SaveDataControls; the other members do
 * not save. The rules call MainViews.Instance for the level-up, record and win views, and the
 * sounds take their volume from the model's volume and music values.
 */
using System.Collections.Generic;
using UnityEngine;
using Hellmade.Sound;

/// <summary>
/// Holds the player's data (UserBaseModel) and the rules that change it.
/// </summary>
public class UserBaseControls : ControlsBase<UserBaseControls>
{
    // Experience of one level, the full bar in MainViews.RefreshView.
    public const int LevelExp = 8000;
    // The board's top number, one for each of the 25 cells: reaching it clears the classic game.
    public const int TopNum = 25;

    /// <summary>
    /// Null until the first Init. It lives as long as this controls object, so a later scene that
    /// calls Init keeps the same data.
    /// </summary>
    private UserBaseModel model;

    // Each scene calls it; the model is made only once.
    public new void Init()
    {
        // Because this Init is declared with new, a call made through a
        // ControlsBase<UserBaseControls> reference runs the base Init instead of this one, and the
        // model is not created.
        if (model == null)
        {
            model = new UserBaseModel();
        }
    }

    public UserBaseModel getModel()
    {
        return model;
    }

    // Rewards are saved at once: their callers don't save.
    public void addDiamond(int num)
    {
        model.diamond += num;
        Util.Singleton<SaveDataControls>.Instance.SaveDiamond();
    }

    public void addScore(int num)
    {
        model.score += num;
        // The comparison is strict, so the record moves only on a new best. Neither the score nor
        // the record is saved here.
        if (model.score > model.hightscore)
        {
            model.hightscore = model.score;
        }
    }

    // Each full bar is a level up; the rest is carried into the next level.
    public void addExp(int num)
    {
        model.experience += num;
        // Example: experience 7500 plus num 9000 gives 16500, then 8500 at level + 1, then 500 at
        // level + 2. SetUpExpView(true) runs once for each level gained. A negative num lowers
        // experience but never lowers the level.
        while (model.experience >= LevelExp)
        {
            model.experience -= LevelExp;
            model.level++;
            MainViews.Instance.SetUpExpView(true);
        }
    }

    public void addCombo()
    {
        model.combo++;
    }

    public void checkHightNum(int num)
    {
        // hightnum is the best number ever reached, kept apart from currenthighnum, which belongs
        // to the current board. ShowHighestNum runs only when a new record is set.
        if (num > model.hightnum)
        {
            model.hightnum = num;
            MainViews.Instance.ShowHighestNum(num);
        }
    }

    public void CheckCurrentHighNum(int num)
    {
        if (num > model.currenthighnum)
        {
            model.currenthighnum = num;
            // The win check sits inside the strict comparison, so in PlayModel 1 the win view
            // opens once, when the board's high first reaches TopNum or more. It does not open
            // again while the high stays there.
            if (model.PlayModel == 1 && num >= TopNum)
            {
                MainViews.Instance.ShowWinOver(true);
            }
        }
    }

    // The highest number on the board.
    public void InitCurrentHighNum()
    {
        foreach (Item item in GameController.instance.allItems)
        {
            // Null cells are skipped. The value is only ever raised, so after the board's numbers
            // drop, the old higher value stays until setCurrentHighNum lowers it.
            if (item != null && item.num > model.currenthighnum)
            {
                model.currenthighnum = item.num;
            }
        }
    }

    // A new tile: from 1 up to below the board's high, at least 1 to 3.
    public int CreateNewNumRandom()
    {
        // Random.Range's int max is exclusive: a high of 9 gives 1 to 8, and a high of 2 gives
        // Max(2, 4) = 4, so 1 to 3.
        return Random.Range(1, System.Math.Max(model.currenthighnum, 4));
    }

    // The next number of the queue: 1 or 2.
    public int GetNewReadyNum()
    {
        // The max of 3 is exclusive, so 3 never comes.
        return Random.Range(1, 3);
    }

    public void changeDayTaskCompleteInfo(int index, int value)
    {
        // Not saved. The index must lie inside the list, or the List indexer throws
        // ArgumentOutOfRangeException.
        model.dayTaskCompleteInfo[index] = value;
    }

    // Saved at once, so a claimed chest stays claimed.
    public void changeWeekTaskCompleteInfo(int index, int value)
    {
        model.weektaskCompleteInfo[index] = value;
        Util.Singleton<SaveDataControls>.Instance.SaveWeekChallengeInfo();
    }

    // The weekly chests open at 7, 14 and 21 challenges won.
    public void CheckWeekTaskCompleteInfo()
    {
        for (int i = 0; i < model.weektaskCompleteInfo.Count; i++)
        {
            // Slot i needs 7 × (i + 1) wins: a weeknum of 15 marks slots 0 and 1 but not slot 2.
            // Only a slot at 0 turns to 1, so any other value on a slot stays, and this pass does
            // not save.
            if (model.weeknum >= 7 * (i + 1) && model.weektaskCompleteInfo[i] == 0)
            {
                model.weektaskCompleteInfo[i] = 1;
            }
        }
    }

    public void PlayBGM()
    {
        // The clip is loaded from Resources on each call. The int music value is passed as the
        // volume, and the music loops and does not persist across scene changes.
        EazySoundManager.PlayMusic(Resources.Load<AudioClip>("Audio/bgm"), getMusic(), true, false);
    }

    public void PlaySoundMerge()
    {
        EazySoundManager.PlaySound(Resources.Load<AudioClip>("Audio/merge"), getVolume());
    }

    public int getDiamond()
    {
        return model.diamond;
    }

    public void setDiamond(int value)
    {
        // Unlike addDiamond, this does not save.
        model.diamond = value;
    }

    public int getExp()
    {
        return model.experience;
    }

    public int getLevel()
    {
        return model.level;
    }

    public int getScore()
    {
        return model.score;
    }

    public void setScore(int value)
    {
        model.score = value;
    }

    public int getHightScore()
    {
        return model.hightscore;
    }

    public int getHightNum()
    {
        return model.hightnum;
    }

    public int getTriggerItemRow()
    {
        return model.triggerItemRow;
    }

    public void setTriggerItemRow(int value)
    {
        model.triggerItemRow = value;
    }

    public int getTriggerItemColumn()
    {
        return model.triggerItemColumn;
    }

    public void setTriggerItemColumn(int value)
    {
        model.triggerItemColumn = value;
    }

    public int getPropState()
    {
        return model.propstate;
    }

    public void setPropState(int value)
    {
        model.propstate = value;
    }

    public int getVolume()
    {
        return model.volume;
    }

    public void setVolume(int value)
    {
        model.volume = value;
    }

    public int getMusic()
    {
        return model.music;
    }

    public void setMusic(int value)
    {
        model.music = value;
    }

    public int getShake()
    {
        return model.shake;
    }

    public void setShake(int value)
    {
        model.shake = value;
    }

    public int[,] getGameInfo()
    {
        // This and the other array and list getters hand out the model's own objects, so a
        // caller's changes go straight into the model.
        return model.gameInfo;
    }

    public List<int> getReadyList()
    {
        return model.readyList;
    }

    public int[,] getChallengeGameInfo()
    {
        return model.gameChallengeInfo;
    }

    public List<int> getReadyChallengeList()
    {
        return model.readyChallengeList;
    }

    public int getCombo()
    {
        return model.combo;
    }

    public void setCombo(int value)
    {
        model.combo = value;
    }

    public bool getIsCashAd()
    {
        return model.isCashAd;
    }

    public void setIsCashAd(bool value)
    {
        model.isCashAd = value;
    }

    public int getPlayModel()
    {
        return model.PlayModel;
    }

    public void setPlayModel(int value)
    {
        model.PlayModel = value;
    }

    public bool getIsFirst()
    {
        return model.isFirst;
    }

    public void setIsFirst(bool value)
    {
        model.isFirst = value;
    }

    public bool getIsPlayingChallenge()
    {
        return model.isPlayingChallenge;
    }

    public void setIsPlayingChallenge(bool value)
    {
        model.isPlayingChallenge = value;
    }

    public int getChallengeMoves()
    {
        return model.challengeMoves;
    }

    public void setChallengeMoves(int value)
    {
        model.challengeMoves = value;
    }

    public int getChallengeAllMoves()
    {
        return model.challengeAllMoves;
    }

    public void setChallengeAllMoves(int value)
    {
        model.challengeAllMoves = value;
    }

    public int getchallengenum()
    {
        return model.challengenum;
    }

    public void setchallengenum(int value)
    {
        model.challengenum = value;
    }

    public int getchallengeTargetnum()
    {
        return model.challengeTargetnum;
    }

    public void setchallengeTargetnum(int value)
    {
        model.challengeTargetnum = value;
    }

    public int getchallengeAllnum()
    {
        return model.challengeAllnum;
    }

    public void setchallengeAllnum(int value)
    {
        model.challengeAllnum = value;
    }

    public int getChallengeRewardNum()
    {
        return model.challengeRewardNum;
    }

    public void setChallengeRewardNum(int value)
    {
        model.challengeRewardNum = value;
    }

    public List<int> getDayTaskInfo()
    {
        return model.dayTaskInfo;
    }

    public void setDayTaskInfo(List<int> value)
    {
        // Stores the caller's list itself, not a copy.
        model.dayTaskInfo = value;
    }

    public List<int> getDayTaskCompleteInfo()
    {
        return model.dayTaskCompleteInfo;
    }

    public void setDayTaskCompleteInfo(List<int> value)
    {
        model.dayTaskCompleteInfo = value;
    }

    public string getDayTime()
    {
        return model.dayTime;
    }

    public void setDayTime(string value)
    {
        model.dayTime = value;
    }

    public int getWeekNum()
    {
        return model.weeknum;
    }

    public void setWeekNum(int value)
    {
        model.weeknum = value;
    }

    public List<int> getWeekTaskCompleteInfo()
    {
        return model.weektaskCompleteInfo;
    }

    public void setWeekTaskCompleteInfo(List<int> value)
    {
        // Unlike changeWeekTaskCompleteInfo, this does not save.
        model.weektaskCompleteInfo = value;
    }

    public string getWeekTime()
    {
        return model.weekTime;
    }

    public void setWeekTime(string value)
    {
        model.weekTime = value;
    }

    public bool getChallengeIsComplete()
    {
        return model.challengeIsComplete;
    }

    public void setChallengeIsComplete(bool value)
    {
        model.challengeIsComplete = value;
    }

    public int getReviveTime()
    {
        return model.reviveTimes;
    }

    public void setReviveTime(int value)
    {
        model.reviveTimes = value;
    }

    public bool getHasComplect()
    {
        return model.hasComplect;
    }

    public void setHasComplect(bool value)
    {
        model.hasComplect = value;
    }

    public void setCurrentHighNum(int value)
    {
        // Unlike CheckCurrentHighNum, this can lower the value, and it runs no win check.
        model.currenthighnum = value;
    }
}

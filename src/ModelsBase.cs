/*
 * Defines an empty base class and UserBaseModel, a player-data record of public fields whose
 * constructor sets starting values. Fields the constructor leaves alone keep C# defaults of false,
 * 0 or null, so gameInfo and gameChallengeInfo start null.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// json 解析 BaseModel
/// </summary>
public class ModelsBase{

}


/// <summary>
/// 玩家数据
/// </summary>
public class UserBaseModel : ModelsBase
{

    public bool isFirst;//第一次进入


    public int diamond;//钻石

    public int experience;//经验值

    public int level;//等級

    public int score;//當前分數

    public int hightscore;//最高分數

    public int hightnum; //最高關卡
	public int currenthighnum;//现在最高关卡

    public int triggerItemRow;

    public int triggerItemColumn;

    public int propstate;//道具的状态（0：刚开始的时候，1：购买或者获得道具，也就是可以使用道具，2：使用道具）

    //设置
    public int volume;//音效
    public int music;//音樂
    public int shake;//震動



    /// <summary>
    /// 存储信息
    /// </summary>
    public int[,] gameInfo;

    public List<int> readyList;


    /// <summary>
    /// 存储信息
    /// </summary>
    public int[,] gameChallengeInfo;

    public List<int> readyChallengeList;

    public int combo;


    public bool isCashAd;
	
	public int PlayModel;

    public bool isPlayingChallenge;
    public int challengeMoves;
    public int challengeAllMoves;
    public int challengenum;
    public int challengeTargetnum;
	public int challengeAllnum;
	public int challengeRewardNum;

	public List<int> dayTaskInfo;
	public List<int> dayTaskCompleteInfo;
	public string dayTime;

    public int weeknum;
    public List<int> weektaskCompleteInfo;
    public string weekTime;

    public bool challengeIsComplete;

    public int reviveTimes;

    public bool hasComplect;


    public UserBaseModel()
    {

        level = 1; //等級

        hightnum = 1; //最高關卡
		currenthighnum = 1;
        // Row and column start at -1, a value no 0-based index can take.
        triggerItemRow = -1;

        triggerItemColumn = -1;

        volume = 1;//音效

        music = 1;//音樂

        shake = 1;//震動

        readyList = new List<int>();
        readyChallengeList = new List<int>();
        PlayModel = 1;

		// The two daily lists and the weekly completion list each start with three zeros, so
		// indices 0 to 2 can be read before any write.
		dayTaskInfo = new List<int> { 0, 0, 0 };

		dayTaskCompleteInfo = new List<int> { 0, 0, 0 };
		// dayTime and weekTime start empty rather than null, so they can be compared or measured
		// without a null check.
		dayTime = string.Empty;


		weektaskCompleteInfo = new List<int> { 0, 0, 0 };
		weekTime = string.Empty;


	}




}

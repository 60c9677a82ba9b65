/*
 * Runs a 5x5 number-merging board: it builds or restores the grid, finds groups of equal
 * orthogonal neighbours, animates a group into one tile, drops the remaining tiles and refills the
 * columns. allItems maps [row, column] to the live tile, with row 0 at the bottom, and allPos
 * holds each slot's fixed local position; every step reads and rewrites these two arrays. A merge
 * runs from FillSameItemsList and FillBoomList into ManipulateBoomList, which walks each member
 * toward mergeItem and times the hides from the walk lengths. ItemsDrop then compacts the columns,
 * CreateNewItem refills them and AllBoom rescans for the next cascade. isOperation is raised while
 * this chain runs and lowered when a scan finds nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other scripts reach the board through it.
	/// </summary>
	public static GameController instance;
	// 行
	public int tableRow = 5;
	// 列
	public int tableColumn = 5;
	// 存储所有item的key-value，方便计算
	public Item[,] allItems;
	// 存储所有item的源位置
	public Vector3[,] allPos;
	// 当前点击对象周围数字等于
	public List<Item> sameItemsList;
	// 满足消除条件（大于等于3）的item
	public List<Item> boomList;
	// 是否可以操作
	public bool isOperation;
	// 每一个Item的大小（根据不同分辨率改变后可能会变化）
	public float itemSize;
	// 最后数字增加移动的item
	public Item mergeItem;
	// 作为复活参数的消除温度值
	public int mergeNum;
	private List<int> randomList = new List<int>() { 1, 2, 3, 4, 5 };
	// 假的首次消除判断
	private bool isfirstboom = false;
	// 动画移动的位置
	private int movestep = 0;
	// 动画之间的间隔
	private float movetime = 0.1f;
	// 消除内一些数值增加间隔时间
	private float itemMoveTime = 0.2f;
	// 用来记录每一轮消除判断的临时集合
	private List<Item> mergeItemList = new List<Item>();
	// 记录消除时数值的方向
	private List<Item> MergeItemRecordList = new List<Item>();
	// 同上
	private List<int> MergeCountList = new List<int>();
	// 是否停止消除递归
	private bool breakFunction = false;
	/// <summary>
	/// Reset for each walked tile so only the first recursion frame to finish adds a target,
	/// keeping MergeItemRecordList the same length as the walked list.
	/// </summary>
	private bool hasAdd = false;
	void Awake()
	{
		instance = this;
		// Allocated here so the arrays and lists exist before Start builds the board.
		allItems = new Item[tableRow, tableColumn];
		allPos = new Vector3[tableRow, tableColumn];
		sameItemsList = new List<Item>();
		boomList = new List<Item>();
		mergeNum = 1;
	}
	void Start()
	{
		InitGame();
	}
	void Update()
	{

	}

	/// <summary>
	/// 开始游戏初始化
	/// </summary>
	public void InitGame()
	{
		// Made fresh so RandomNum sees only tiles already placed in this pass.
		allItems = new Item[tableRow, tableColumn];
		int count = 0;
		// With 140 per cell plus the offset (-280, -255), columns 0..4 sit at x -280..280 and rows
		// 0..4 at y -255..305.
		itemSize = 140f;
		for (int i = 0; i < tableRow; i++)
		{
			for (int j = 0; j < tableColumn; j++)
			{
				GameObject obj = ObjectPool.instance.GetGameObject("Item", transform);
				// 化为正位置
				obj.transform.localPosition = new Vector3(j * itemSize, i * itemSize, 0) + new Vector3(-280f, -255, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				Item modelItem = obj.GetComponent<Item>();
				modelItem.itemRow = i;
				modelItem.itemColumn = j;
				// Cells fill row by row, left to right, so the left and lower neighbours already
				// exist; a number unlike both means no two adjacent tiles start equal, so no group
				// of three exists at the start.
				int random = RandomNum(modelItem);
				modelItem.SetNumSprite(random);
				// num is set here so later cells' RandomNum calls read the chosen value.
				modelItem.num = random;
				allItems[i, j] = modelItem;
				allPos[i, j] = obj.transform.localPosition;
			}
		}
		UserBaseControls.Instance.InitCurrentHighNum();
	}
	///<summary>
	/// 重新游戏布局
	/// </summary>
	public void ReInitGame()
	{
		//横行个数
		for (int i = 0; i < tableRow; i++)
		{
			//纵向个数
			for (int j = 0; j < tableColumn; j++)
			{
				// An empty cell gets its tile first, so its number is picked from its neighbours too.
				if (allItems[i, j] == null)
				{
					BugFix(i, j, 0);
				}
				int random = RandomNum(allItems[i, j]);
				allItems[i, j].SetNumSprite(random);
			}
		}
		UserBaseControls.Instance.setCurrentHighNum(1);
		UserBaseControls.Instance.InitCurrentHighNum();
		// A merge cut short when the board was hidden never releases input; the new layout does.
		isOperation = false;
		// Play model 1 saves the normal game; any other model saves the challenge game.
		if (UserBaseControls.Instance.getPlayModel() == 1)
			Util.Singleton<SaveDataControls>.Instance.SaveGameInfo();
		else
			Util.Singleton<SaveDataControls>.Instance.SaveChallengeGameInfo();
	}

	// 继续
	public void ContinueNumGame()
	{
		// With no saved grid, the main view is asked to replay.
		if (UserBaseControls.Instance.getGameInfo() == null)
			MainViews.Instance.RePlay();
		for (int i = 0; i < tableRow; i++)
		{
			for (int j = 0; j < tableColumn; j++)
			{
				// Saved values use the same [row, column] layout as allItems.
				int random = UserBaseControls.Instance.getGameInfo()[i, j];
				if (allItems[i, j] != null)
				{
					allItems[i, j].SetNumSprite(random);
				}
				else
				{
					BugFix(i, j, random);
				}
			}
		}

		StartCoroutine(CreateNewItem());
		UserBaseControls.Instance.setCurrentHighNum(1);
		UserBaseControls.Instance.InitCurrentHighNum();
	}

	/// <summary>
	/// Same restore as ContinueNumGame, but it reads the challenge save and has no missing-save
	/// check.
	/// </summary>
	public void ContinueNumGameChallenge()
	{
		for (int i = 0; i < tableRow; i++)
		{
			for (int j = 0; j < tableColumn; j++)
			{
				int random = UserBaseControls.Instance.getChallengeGameInfo()[i, j];
				if (allItems[i, j] != null)
				{
					allItems[i, j].SetNumSprite(random);
				}
				else
				{
					BugFix(i, j, random);
				}
			}
		}
		StartCoroutine(CreateNewItem());
		UserBaseControls.Instance.setCurrentHighNum(1);
		UserBaseControls.Instance.InitCurrentHighNum();
	}

	///<summary>
	/// 当位置上没有item的时候补上一个
	/// </summary>
	public void BugFix(int i, int j, int random)
	{
		// Takes a pooled tile, parks it at the slot's fixed position and registers it in allItems;
		// allPos must already be filled by InitGame.
		GameObject obj = ObjectPool.instance.GetGameObject("Item", transform);
		obj.transform.localPosition = allPos[i, j];
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		Item modelItem = obj.GetComponent<Item>();
		modelItem.itemRow = i;
		modelItem.itemColumn = j;
		allItems[i, j] = modelItem;
		allItems[i, j].SetNumSprite(random);
	}

	///<summary>
	/// 随机值的算法
	/// </summary>
	public int RandomNum(Item item)
	{
		// Four candidates, 1..4; removing the left and lower numbers leaves two or three, e.g.
		// left 2 and down 3 leave {1, 4}.
		randomList = new List<int>() { 1, 2, 3, 4 };
		int leftNum = 0;
		int downNum = 0;
		int num;
		// Unity's integer Random.Range excludes the upper bound, so this gives 1..4; it is
		// returned only when neither neighbour has a nonzero number.
		num = Random.Range(1, 5);

		if (GetLeftItem(item) != null)
			leftNum = GetLeftItem(item).num;
		if (GetDownItem(item) != null)
			downNum = GetDownItem(item).num;

		if (leftNum == 0 && downNum == 0)
		{
			return num;
		}
		else
		{
			if (leftNum != 0)
				randomList.Remove(leftNum);

			if (downNum != 0)
				randomList.Remove(downNum);
			return randomList[Random.Range(0, randomList.Count)];
		}
	}
	///<summary>
	/// 判断是否需要消除
	/// </summary>
	private void AllBoom()
	{
		// FillBoomList sets isfirstboom once a merge starts; while it is true, the scan skips the
		// rest of the current row.
		isfirstboom = false;
		bool canDo = false;
		// Each unchecked tile runs its own surround check, which may fill boomList.
		for (int i = tableColumn - 1; i >= 0; i--)
		{
			for (int j = 0; j < tableRow; j++)
			{
				Item current = allItems[i, j];
				if (current && !current.hasCheck)
				{
					if (isfirstboom)
						break;
					current.CheckAroundBoom(false);
					if (boomList.Count > 0)
					{
						canDo = true;
						isOperation = true;
					}
				}
			}
		}
		// Nothing merged, so the board is settled: progress is saved, the tips are refreshed and
		// input is released.
		if (!canDo)
		{
			if (UserBaseControls.Instance.getPlayModel() == 1)
			{
				Util.Singleton<SaveDataControls>.Instance.SaveGameInfo();
			}
			else
			{
				Util.Singleton<SaveDataControls>.Instance.SaveChallengeGameInfo();
			}
			MainViews.Instance.CheckTip();
			isOperation = false;
			MainViews.Instance.CheckPropTip();
		}
	}

	/// <summary>
	/// 生成数字消除条件集合
	/// </summary>
	public void FillSameItemsList(Item current)
	{
		// The Contains guard stops the recursion from revisiting a tile and bouncing between equal
		// neighbours; the list ends up with every tile reachable through equal orthogonal
		// neighbours.
		if (sameItemsList.Contains(current))
			return;
		sameItemsList.Add(current);
		// 按左下右上的顺序
		Item[] tempArray = new Item[4] { GetLeftItem(current), GetDownItem(current), GetRightItem(current), GetUpItem(current) };
		for (int i = 0; i < tempArray.Length; i++)
		{
			if (tempArray[i] == null)
				continue;
			if (current.num == tempArray[i].num)
				FillSameItemsList(tempArray[i]);
		}
	}

	public void FillBoomList(Item current)
	{
		// Groups smaller than three leave boomList unchanged.
		if (sameItemsList.Count >= 3)
			boomList.AddRange(sameItemsList);
		if (boomList.Count == 0)
		{
			// The game-over check waits 0.7s and fires only if no ready tiles remain and no merge
			// has started by then.
			Sequence roundSequence = DOTween.Sequence();
			roundSequence.AppendInterval(0.7f).AppendCallback
			(
				() =>
				{
					// 游戏结束
					if (MainViews.Instance.readyList.Count <= 0 && !isOperation)
					{
						Debug.Log("游戏结束");
						if (UserBaseControls.Instance.getPlayModel() == 1)
						{
							MainViews.Instance.setGameOverStatus(true);
						}
						else
						{
							MainViews.Instance.ShowChallengeFail(true);
							UserBaseControls.Instance.setIsPlayingChallenge(false);
							Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo();
						}
					}
				}
			);
			// 游戏收尾
			isOperation = false;
			MainViews.Instance.CheckPropTip();
			return;
		}

		// The merge works on a copy, so later changes to boomList do not reach it.
		List<Item> tempBoomList = new List<Item>();
		tempBoomList.AddRange(boomList);
		
		if (UserBaseControls.Instance.getPlayModel() == 1)
		{		
			foreach (Item spItem in tempBoomList)
			{
				// Every member shows the size of the whole group.
				spItem.ShowScore(tempBoomList.Count);
			}
		}

		if (mergeItem != null)
		{
			tempBoomList.Remove(mergeItem);
		}
		else
		{
			// Without a preset target, the group's first tile becomes mergeItem and is left out of
			// the walk.
			mergeItem = tempBoomList[0];
			tempBoomList.Remove(mergeItem);
		}

		// Makes AllBoom skip the rest of its current row while this merge is set up.
		isfirstboom = true;
		// 清空临时处理集合
		mergeItemList.Clear();
		MergeCountList.Clear();
		MergeItemRecordList.Clear();

		movestep = 0;

		StartCoroutine(ManipulateBoomList(tempBoomList));
	}

	IEnumerator ManipulateBoomList(List<Item> tempBoomList)
	{
		// Shared so MergeAnimation only steps through members of this group.
		mergeItemList = tempBoomList;

		// 新算法，列出所有情况
		foreach (Item spItem in tempBoomList)
		{
			// Each walk starts with cleared flags and its own visited list. Example: with
			// mergeItem at column 2 and members at columns 0 and 1 of its row, column 1 is
			// adjacent and returns 1 with target mergeItem; column 0 steps right, meets mergeItem
			// and returns 2 with target column 1, so movestep is 2.
			spItem.hasCheck = true;
			breakFunction = false;
			hasAdd = false;
			List<Item> spRecordList = new List<Item>();
			int count = MergeAnimation(spItem, 0, spRecordList);
			MergeCountList.Add(count);
			if (count > movestep)
			{
				movestep = count;
			}
		}

		if (UserBaseControls.Instance.getPlayModel() == 1)
		{
			// tempBoomList excludes mergeItem, so Count + 1 is the whole group, e.g. 4 for a group
			// of four.
			mergeItem.AddExp(tempBoomList.Count + 1);
			mergeItem.AddScore(tempBoomList.Count + 1);
		}

		for (int i = 0; i < tempBoomList.Count; i++)
		{
			// 开始动画
			Item target = MergeItemRecordList[i];
			// Index i lines up with tempBoomList[i] because each walk adds exactly one count and
			// one target.
			int count = MergeCountList[i];
			// 目标位置
			tempBoomList[i].GetComponent<ItemOperation>().ItemMoveAnimation(allPos[target.itemRow, target.itemColumn], movestep - count);

			Item targetItem = tempBoomList[i];
			if (UserBaseControls.Instance.getPlayModel() == 1)
			{
				targetItem.AddExp(tempBoomList.Count + 1);
				targetItem.AddScore(tempBoomList.Count + 1);
			}
			//移除掉，使后面的item有掉下来的效果,在回调中清除掉
			Sequence roundSequence = DOTween.Sequence();
			// A tile hides at movetime * (movestep - count) + movetime; with movestep 2, the
			// count-1 tile hides at 0.2s and the count-2 tile at 0.1s, so the latest hide is at
			// movetime * movestep.
			roundSequence.AppendInterval(movetime).SetDelay(movetime * (movestep - count)).
			AppendCallback
			(
				() =>
				{
					// Clearing the slot lets ItemsDrop treat it as empty.
					allItems[targetItem.itemRow, targetItem.itemColumn] = null;
					targetItem.gameObject.SetActive(false);
				}
			);
		}
		MainViews.Instance.RefreshView();

		// 1.23fix:早结束整体过早
		Sequence roundSequence2 = DOTween.Sequence();
		roundSequence2.AppendInterval(movetime * movestep).
		AppendCallback
		(
			() =>
			{
				// Fires once the longest walk's time has passed.
				mergeItem.MergeItem();
			}
		);
		// 2.7fix完善增加延迟
		Sequence roundSequence3 = DOTween.Sequence();
		roundSequence3.AppendInterval(1f).
		AppendCallback
		(
			() =>
			{
				MainViews.Instance.addReadyList();
			}
		);
		// This wait is 0.2s longer than the latest hide callback, so every merged slot is null
		// before ItemsDrop compacts the columns.
		yield return new WaitForSeconds(0.2f + movetime * movestep);
		yield return StartCoroutine(ItemsDrop());
		yield return new WaitForSeconds(0.7f);
		// The drop, refill and rescan have finished and another 0.7s has passed before the hidden
		// tiles return to the pool.
		foreach (Item item in tempBoomList)
		{
			ObjectPool.instance.SetGameObject(item.gameObject);
		}
	}

	// 非leader成员的方法
	public void MergeAnimation(Item item)
	{
		// Frees the tile's slot and hides it after 0.2s, without moving it.
		Sequence hideSequence = DOTween.Sequence();
		hideSequence.AppendInterval(0.2f).AppendCallback(() =>
		{
			allItems[item.itemRow, item.itemColumn] = null;
			item.gameObject.SetActive(false);
		});
	}

	public int MergeAnimation(Item item, int num, List<Item> recordList)
	{
		// num counts every tile the depth-first walk enters, including branches it backs out of.
		num++;
		// 获取周围的按钮
		Item[] tempArray;
		// The neighbour order depends on where the tile lies relative to mergeItem and tries the
		// directions toward it first; the final else covers the tile standing on mergeItem's own
		// slot.
		if (item.itemColumn == mergeItem.itemColumn && item.itemRow < mergeItem.itemRow)
		{
			// 同一列，上面，上下左右优先顺序
			tempArray = new Item[4] { GetUpItem(item), GetRightItem(item), GetLeftItem(item), GetDownItem(item) };
		}
		else if (item.itemColumn == mergeItem.itemColumn && item.itemRow > mergeItem.itemRow)
		{
			// 同一列，下面，下上左右 优先顺序
			tempArray = new Item[4] { GetDownItem(item), GetRightItem(item), GetLeftItem(item), GetUpItem(item) };
		}
		// 同一行，同一行
		else if (item.itemColumn < mergeItem.itemColumn && item.itemRow == mergeItem.itemRow)
		{
			// 同一行，左边，优先顺序 右上下左
			tempArray = new Item[4] { GetRightItem(item), GetUpItem(item), GetDownItem(item), GetLeftItem(item) };
		}
		else if (item.itemColumn > mergeItem.itemColumn && item.itemRow == mergeItem.itemRow)
		{
			// 同一行，右边，优先顺序 左上下右
			tempArray = new Item[4] { GetLeftItem(item), GetUpItem(item), GetDownItem(item), GetRightItem(item) };
		}
		else if (item.itemColumn < mergeItem.itemColumn && item.itemRow < mergeItem.itemRow)
		{
			// 左下，优先顺序 上右下左
			tempArray = new Item[4] { GetUpItem(item), GetRightItem(item), GetDownItem(item), GetLeftItem(item) };
		}
		else if (item.itemColumn < mergeItem.itemColumn && item.itemRow > mergeItem.itemRow)
		{
			// 左上，优先顺序	，下右上左
			tempArray = new Item[4] { GetDownItem(item), GetRightItem(item), GetUpItem(item), GetLeftItem(item) };
		}
		else if (item.itemColumn > mergeItem.itemColumn && item.itemRow > mergeItem.itemRow)
		{
			// 右上，优先顺序，下左上右
			tempArray = new Item[4] { GetDownItem(item), GetLeftItem(item), GetUpItem(item), GetRightItem(item) };
		}
		else if (item.itemColumn > mergeItem.itemColumn && item.itemRow < mergeItem.itemRow)
		{
			// 右下，优先顺序 上左下右
			tempArray = new Item[4] { GetUpItem(item), GetLeftItem(item), GetDownItem(item), GetRightItem(item) };
		}
		else
		{
			// 其他情况，优先顺序为 右上左下
			tempArray = new Item[4] { GetRightItem(item), GetUpItem(item), GetLeftItem(item), GetDownItem(item) };
		}

		// 到达终点的时候
		if (tempArray.Contains(mergeItem))
		{
			// Only a first-level hit records mergeItem; deeper hits leave the recording to the
			// unwinding frames, and breakFunction stops every frame's loop.
			if (num == 1)
				MergeItemRecordList.Add(mergeItem);
			breakFunction = true;
			return num;
		}
		for (int i = 0; i < tempArray.Length; i++)
		{
			Item tempItem = tempArray[i];
			// Only unvisited members of this group are entered; null neighbours never match.
			if (mergeItemList.Contains(tempItem) && !recordList.Contains(tempItem))
			{
				recordList.Add(tempItem);
				num = MergeAnimation(tempItem, num, recordList);

			}
			if (breakFunction)
				break;
		}

		// The first frame to get here records the first tile the walk stepped onto, or mergeItem
		// if it never stepped.
		if (hasAdd == false)
		{
			hasAdd = true;
			if (recordList.Count > 0)
				MergeItemRecordList.Add(recordList[0]);
			else
				MergeItemRecordList.Add(mergeItem);
		}

		return num;
	}

	///<summary>
	/// 掉落逻辑
	/// </summary>
	IEnumerator ItemsDrop()
	{
		// Input stays blocked through the drop, the refill and the rescan.
		isOperation = true;
		for (int j = 0; j < tableColumn; j++)
		{
			int count = 0;
			Queue<Item> queue = new Queue<Item>();
			// Occupied tiles are queued bottom-up and given rows 0, 1, ... in order, e.g. tiles at
			// rows 0, 2 and 4 move to 0, 1 and 2, leaving rows 3 and 4 empty.
			for (int i = 0; i < tableRow; i++)
			{
				if (allItems[i, j] != null)
				{
					count++;
					queue.Enqueue(allItems[i, j]);
				}
			}
			for (int i = 0; i < count; i++)
			{
				Item temp = queue.Dequeue();
				// The old slot is cleared before the new one is written; a tile that keeps its row
				// is simply written back.
				allItems[temp.itemRow, temp.itemColumn] = null;
				temp.itemRow = i;
				allItems[temp.itemRow, temp.itemColumn] = temp;
				temp.GetComponent<ItemOperation>().CurrentItemDrop(allPos[temp.itemRow, temp.itemColumn]);
			}
		}

		// 延时加载
		yield return new WaitForSeconds(0.5f);

		// Starts once the 0.5s drop time has passed.
		StartCoroutine(CreateNewItem());

		// 防止出问题后没修正就开始判定
		yield return new WaitForSeconds(0.2f);

		// The rescan either starts the next merge or settles the board.
		AllBoom();
	}

	/// <summary>
	/// 创建新项
	/// </summary>
	public IEnumerator CreateNewItem()
	{
		// New tiles come from the prefab, not the pool, and each starts at its column's top slot.
		for (int j = 0; j < tableColumn; j++)
		{
			int count = 0;
			Queue<GameObject> queue = new Queue<GameObject>();
			for (int i = 0; i < tableRow; i++)
			{
				if (allItems[i, j] == null)
				{
					GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/Item"));
					obj.transform.parent = transform;
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
					obj.transform.localPosition = allPos[tableRow - 1, j];
					queue.Enqueue(obj);
					count++;
				}
			}
			for (int n = 0; n < count; n++)
			{
				GameObject gameObj = queue.Dequeue();
				Item modelItem = gameObj.GetComponent<Item>();
				int random = UserBaseControls.Instance.CreateNewNumRandom();
				modelItem.num = random;
				modelItem.SetNumSprite(random);
				// After a drop, the empty slots sit at the top, so new tiles go to rows tableRow -
				// count + n; count 2 on 5 rows gives rows 3 and 4.
				int vNum = tableRow - count + n;
				gameObj.GetComponent<ItemOperation>().ItemMove(vNum, j, allPos[vNum, j]);
			}
		}
		yield break;
	}

	///<summary>
	/// 设定item间隔判断
	/// 来判断是否为一条线上的
	/// </summary>
	bool CheckItemsInterval(bool isHorizontal, Item begin, Item end)
	{
		// Returns true when every tile strictly between begin and end on their shared line has
		// begin's number; adjacent ends have nothing between them and return true.
		int val = begin.num;
		if (isHorizontal)
		{
			int left = begin.itemColumn;
			int right = end.itemColumn;
			if (left > right)
			{
				left = end.itemColumn;
				right = begin.itemColumn;
			}
			for (int i = left + 1; i < right; i++)
			{
				if (allItems[begin.itemRow, i] == null)
					return false;
				if (allItems[begin.itemRow, i].num != val)
					return false;
			}
		}
		else
		{
			int up = begin.itemRow;
			int down = end.itemRow;
			if (up > down)
			{
				up = end.itemRow;
				down = begin.itemRow;
			}
			for (int j = up + 1; j < down; j++)
			{
				if (allItems[j, begin.itemColumn].num != val)
					return false;
			}
		}
		return true;
	}

	///<summary>
	/// 获取出当前item周围上下左右的item
	/// </summary>
	Item GetUpItem(Item current)
	{
		// Row 0 is the bottom, so up is row + 1; each getter returns null off the board or for an
		// empty slot.
		int itemRow = current.itemRow + 1;
		int itemColumn = current.itemColumn;
		if (!CheckRCLegal(itemRow, itemColumn))
			return null;
		return allItems[itemRow, itemColumn];
	}

	Item GetDownItem(Item current)
	{
		int itemRow = current.itemRow - 1;
		int itemColumn = current.itemColumn;
		if (!CheckRCLegal(itemRow, itemColumn))
			return null;
		return allItems[itemRow, itemColumn];
	}

	Item GetLeftItem(Item current)
	{
		int itemRow = current.itemRow;
		int itemColumn = current.itemColumn - 1;
		if (!CheckRCLegal(itemRow, itemColumn))
			return null;
		return allItems[itemRow, itemColumn];
	}

	Item GetRightItem(Item current)
	{
		int itemRow = current.itemRow;
		int itemColumn = current.itemColumn + 1;
		if (!CheckRCLegal(itemRow, itemColumn))
			return null;
		return allItems[itemRow, itemColumn];
	}

	///<summary>
	/// 防止出现异常row column值导致越界
	/// </summary>
	public bool CheckRCLegal(int itemRow, int itemColumn)
	{
		if (itemRow >= 0 && itemRow < tableRow && itemColumn >= 0 && itemColumn < tableColumn)
			return true;
		else
			return false;
	}

	///<summary>
	/// 消除单个item 开始动画
	/// </summary>
	public void StartBoomOneItem(Item item)
	{
		// Runs the coroutine on this controller.
		StartCoroutine(BoomOneItem(item));
	}
	public IEnumerator BoomOneItem(Item mItem)
	{
		//从下往上掉落实现
		allItems[mItem.itemRow, mItem.itemColumn] = null;
		mItem.gameObject.SetActive(false);
		GameObject starAnimation = Instantiate(Resources.Load<GameObject>("Prefabs/blast"));
		starAnimation.transform.SetParent(MainViews.Instance.effectTransform);
		starAnimation.transform.localPosition = allPos[mItem.itemRow, mItem.itemColumn];
		starAnimation.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);

		// Uses movestep from the last merge, so the wait is 0.2s plus 0.1s per step.
		yield return new WaitForSeconds(0.2f + movetime * movestep);

		yield return StartCoroutine(ItemsDrop());
		yield return new WaitForSeconds(0.38f);
		ObjectPool.instance.SetGameObject(mItem.gameObject);
	}

	public void StartBoomItemList(List<Item> items)
	{
		StartCoroutine(BoomItemList(items));
	}

	public IEnumerator BoomItemList(List<Item> items)
	{
		// Every slot is cleared before the single drop, so each column compacts once for the whole
		// list.
		foreach (Item mItem in items)
		{
			//从下往上掉落实现
			allItems[mItem.itemRow, mItem.itemColumn] = null;
			mItem.gameObject.SetActive(false);

			GameObject starAnimation = Instantiate(Resources.Load<GameObject>("Prefabs/blast"));
			starAnimation.transform.SetParent(MainViews.Instance.effectTransform);
			starAnimation.transform.localPosition = allPos[mItem.itemRow, mItem.itemColumn];
			starAnimation.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		}

		yield return new WaitForSeconds(0.2f + movetime * movestep);

		yield return StartCoroutine(ItemsDrop());
		yield return new WaitForSeconds(0.38f);
		foreach (Item mItem in items)
			ObjectPool.instance.SetGameObject(mItem.gameObject);
	}
}

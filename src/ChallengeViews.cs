/*
 * Runs the daily challenge screen: three task rows, a weekly reward bar and the entry into a
 * challenge game. InitInfo fills three fixed task tables (3, 5 and 5 entries). Day-task indices
 * stored in UserBaseControls pick one entry from each table, and InitTask writes those entries and
 * their completion flags into the rows of TaskGameList. PlayChallenge copies the chosen task's
 * limits into UserBaseControls and hands control to the main game view. ChageTask rerolls the
 * indices after a rewarded ad, and ReciveBtn claims weekly diamond rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChallengeViews : MonoBehaviour
{
	
	/// <summary>
	/// One challenge definition: the tile number to reach (mergeNum), how many of it to make (num),
	/// the move limit (moves) and the text shown in the row (content).
	/// </summary>
	public class TastInfo{
		public int mergeNum;
		public int num;
		public string content;
		public int moves;
	}

	/// <summary>
	/// Task table for the first row, read at index one; twoTast and threeTast serve the second and
	/// third rows.
	/// </summary>
	public List<TastInfo> oneTast = new List<TastInfo> ();
	public List<TastInfo> twoTast = new List<TastInfo> ();
	public List<TastInfo> threeTast = new List<TastInfo> ();
	
	public List<GameObject> TaskGameList;

	public Text time;
	public Image progress;

	public GameObject MainGameViews;
	public GameObject HomeGameViews;
	public Text diamondText;
	public List<GameObject> weekReciveBtnList;

	/// <summary>
	/// Indices into oneTast, twoTast and threeTast. Start and InitTask overwrite these initial
	/// values with the stored day-task info before any table is read.
	/// </summary>
	private int one = 1;
	private int two = 2;
	private int three = 3;

	// Use this for initialization
	void Start () {
		one = ControlsBase<UserBaseControls>.Instance.getDayTaskInfo () [0];
		two = ControlsBase<UserBaseControls>.Instance.getDayTaskInfo () [1];
		three = ControlsBase<UserBaseControls>.Instance.getDayTaskInfo () [2];
		InitInfo ();
		InitTask ();
	}

	/// <summary>
	/// Appends the fixed tasks to the three lists without clearing them first; InitTask calls it
	/// only when oneTast is empty.
	/// </summary>
	public void InitInfo(){
		TastInfo tast = new TastInfo ();
		tast.mergeNum = 10;
		tast.num = 3;
		tast.content = "complete  3 tenth in 25 moves";
		tast.moves = 25;
		oneTast.Add (tast);

		tast = new TastInfo ();
		tast.mergeNum = 8;
		tast.num = 5;
		tast.content = "complete 5 eighth in 20 moves";
		tast.moves = 20;
		oneTast.Add (tast);

		tast = new TastInfo ();
		tast.mergeNum = 19;
		tast.num = 1;
		tast.content = "complete nineteenth  in 28 moves";
		tast.moves = 28;
		oneTast.Add (tast);


		TastInfo tast2 = new TastInfo ();
		tast2.mergeNum = 10;
		tast2.num = 3;
		tast2.content = "complete  3 tenth in 20 moves";
		tast2.moves = 20;
		twoTast.Add (tast2);

		tast2 = new TastInfo ();
		tast2.mergeNum = 13;
		tast2.num = 2;
		tast2.content = "complete 2 thirteenth in 25 moves";
		tast2.moves = 25;
		twoTast.Add (tast2);

		tast2 = new TastInfo ();
		tast2.mergeNum = 23;
		tast2.num = 1;
		tast2.content = "complete twenty-three in 28 moves";
		tast2.moves = 28;
		twoTast.Add (tast2);

		tast2 = new TastInfo ();
		tast2.mergeNum = 11;
		tast2.num = 3;
		tast2.content = "complete 3 eleventh in 22 moves";
		tast2.moves = 22;
		twoTast.Add (tast2);

		tast2 = new TastInfo ();
		tast2.mergeNum = 6;
		tast2.num = 8;
		tast2.content = "complete 8 sixth in 12 moves";
		tast2.moves = 12;
		twoTast.Add (tast2);

		TastInfo tast3 = new TastInfo ();
		tast3.mergeNum = 20;
		tast3.num = 1;
		tast3.content = "complete twentieth in 16 moves";
		tast3.moves = 16;
		threeTast.Add (tast3);

		tast3 = new TastInfo ();
		tast3.mergeNum = 14;
		tast3.num = 2;
		tast3.content = "complete 2 fourteen in 24 moves";
		tast3.moves = 24;
		threeTast.Add (tast3);

		tast3 = new TastInfo ();
		tast3.mergeNum = 22;
		tast3.num = 1;
		tast3.content = "complete twenty-second in 18 moves";
		tast3.moves = 18;
		threeTast.Add (tast3);

		tast3 = new TastInfo ();
		tast3.mergeNum = 11;
		tast3.num = 3;
		tast3.content = "complete 3 eleventh in 16 moves";
		tast3.moves = 16;
		threeTast.Add (tast3);

		tast3 = new TastInfo ();
		tast3.mergeNum = 17;
		tast3.num = 2;
		tast3.content = "complete 2 seventeenth in 40 moves";
		tast3.moves = 40;
		threeTast.Add (tast3);
	}

	/// <summary>
	/// Fills the tables if they are still empty, so this can run from HomeViews before Start has
	/// run.
	/// </summary>
	public void InitTask(){
		if (oneTast.Count <= 0) {
			InitInfo ();
		}
		// Re-reads the indices because ChageTask and HomeViews.CheckChallengeInfo may have
		// replaced them since Start. They are generated with Random.Range(0,3) and
		// Random.Range(0,5), which give 0 to 2 and 0 to 4 and fit the table sizes of 3, 5 and 5.
		one = ControlsBase<UserBaseControls>.Instance.getDayTaskInfo () [0];
		Debug.Log ("one:" + one);
		two = ControlsBase<UserBaseControls>.Instance.getDayTaskInfo () [1];
		three = ControlsBase<UserBaseControls>.Instance.getDayTaskInfo () [2];

		// A completion flag of 1 shows the done markers and hides startBtn, and any other value
		// does the reverse.
		bool isComplete = ControlsBase<UserBaseControls>.Instance.getDayTaskCompleteInfo () [0] == 1;
		GameObject obj1 = TaskGameList [0];
		obj1.transform.Find ("tip").GetComponent<Text> ().text = oneTast [one].content; 
		// These labels match the payout in ChallengeWinViews, which pays reward number × 2.
		// PlayChallenge sets the reward number to 1, 2 or 3, so the rows pay 2, 4 and 6.
		obj1.transform.Find ("diamondnum").GetComponent<Text> ().text = "X2";
		// If no sprite exists for this number, the icon keeps whatever sprite it already had.
		Sprite image1 = Resources.Load<Sprite> ("Texture/Game/Num/ocpviocn_" + oneTast [one].mergeNum);
		if (image1 != null) {
			obj1.transform.Find ("numicon").GetComponent<Image>().sprite = image1;
		}
		obj1.transform.Find ("num").GetComponent<Text> ().text = oneTast [one].num.ToString ();
		obj1.transform.Find ("completeTip").gameObject.SetActive (isComplete);
		obj1.transform.Find ("completed").gameObject.SetActive (isComplete);
		obj1.transform.Find ("startBtn").gameObject.SetActive (!isComplete);

		isComplete = ControlsBase<UserBaseControls>.Instance.getDayTaskCompleteInfo () [1] == 1;
		GameObject obj2= TaskGameList [1];
		obj2.transform.Find ("tip").GetComponent<Text> ().text = twoTast [two].content; 
		obj2.transform.Find ("diamondnum").GetComponent<Text> ().text = "X4";
		Sprite image2 = Resources.Load<Sprite> ("Texture/Game/Num/ocpviocn_" + twoTast [two].mergeNum);
		if (image2 != null) {
			obj2.transform.Find ("numicon").GetComponent<Image>().sprite = image2;
		}
		obj2.transform.Find ("num").GetComponent<Text> ().text = twoTast [two].num.ToString ();
		obj2.transform.Find ("completeTip").gameObject.SetActive (isComplete);
		obj2.transform.Find ("completed").gameObject.SetActive (isComplete);
		obj2.transform.Find ("startBtn").gameObject.SetActive (!isComplete);

		isComplete = ControlsBase<UserBaseControls>.Instance.getDayTaskCompleteInfo () [2] == 1;
		GameObject obj3= TaskGameList [2];
		obj3.transform.Find ("tip").GetComponent<Text> ().text = threeTast [three].content; 
		obj3.transform.Find ("diamondnum").GetComponent<Text> ().text = "X6";
		Sprite image3 = Resources.Load<Sprite> ("Texture/Game/Num/ocpviocn_" + threeTast [three].mergeNum);
		if (image3 != null) {
			obj3.transform.Find ("numicon").GetComponent<Image>().sprite = image3;
		}
		obj3.transform.Find ("num").GetComponent<Text> ().text = threeTast [three].num.ToString ();
		obj3.transform.Find ("completeTip").gameObject.SetActive (isComplete);
		obj3.transform.Find ("completed").gameObject.SetActive (isComplete);
		obj3.transform.Find ("startBtn").gameObject.SetActive (!isComplete);

		diamondText.text = ControlsBase<UserBaseControls>.Instance.getDiamond().ToString();
	
		// The bar measures the weekly count against 21. For example, a weekly count of 12 fills it
		// to about 0.57.
		progress.fillAmount = ControlsBase<UserBaseControls>.Instance.getWeekNum () / 21f;
		// Weekly flag i drives button i, so weekReciveBtnList must not be longer than the list
		// returned by getWeekTaskCompleteInfo.
		for(int i = 0; i < weekReciveBtnList.Count; i++){
			BtnStatus (weekReciveBtnList [i].transform, ControlsBase<UserBaseControls>.Instance.getWeekTaskCompleteInfo () [i]);
		}
		// Releases the ReciveBtn lock each time the screen is redrawn.
		click = false;
	}

	/// <summary>
	/// Resumes an unfinished challenge directly instead of showing the task list.
	/// </summary>
	public void CheckInfo(){
		if(ControlsBase<UserBaseControls>.Instance.getIsPlayingChallenge ()){
			ControlsBase<UserBaseControls>.Instance.setPlayModel(2);
			gameObject.SetActive (false);
			MainGameViews.SetActive (true);
			MainViews.Instance.PlayChallenge ();
		}
	}

	// Update is called once per frame
	void Update () {
		// Refreshes the clock label from TimeUtil on every frame.
		time.text = TimeUtil.GetSecondStrings (TimeUtil.GetTodayTimeStamp (true));
	}

	/// <summary>
	/// The type value 1, 2 or 3 selects the row. Any other value skips the switch but still starts
	/// the game with whatever challenge values are already stored.
	/// </summary>
	public void PlayChallenge(int type){
		switch(type){
		case 1:
			ControlsBase<UserBaseControls>.Instance.setChallengeRewardNum(1);
			// The remaining moves and the total moves both start at the task's limit, and the
			// progress count starts at 0. For example, row 1 at index 0 starts with 25 of 25 moves
			// and 0 of 3 tiles of 10.
			ControlsBase<UserBaseControls>.Instance.setChallengeMoves(oneTast[one].moves);
			ControlsBase<UserBaseControls>.Instance.setChallengeAllMoves(oneTast[one].moves);
			ControlsBase<UserBaseControls>.Instance.setchallengeAllnum(oneTast[one].num);
			ControlsBase<UserBaseControls>.Instance.setchallengenum(0);
			ControlsBase<UserBaseControls>.Instance.setchallengeTargetnum(oneTast[one].mergeNum);
			break;
		case 2:
			ControlsBase<UserBaseControls>.Instance.setChallengeRewardNum(2);
			ControlsBase<UserBaseControls>.Instance.setChallengeMoves(twoTast[two].moves);
			ControlsBase<UserBaseControls>.Instance.setChallengeAllMoves(twoTast[two].moves);
			ControlsBase<UserBaseControls>.Instance.setchallengeAllnum(twoTast[two].num);
			ControlsBase<UserBaseControls>.Instance.setchallengenum(0);
			ControlsBase<UserBaseControls>.Instance.setchallengeTargetnum(twoTast[two].mergeNum);
			break;
		case 3:
			ControlsBase<UserBaseControls>.Instance.setChallengeRewardNum(3);
			ControlsBase<UserBaseControls>.Instance.setChallengeMoves(threeTast[three].moves);
			ControlsBase<UserBaseControls>.Instance.setChallengeAllMoves(threeTast[three].moves);
			ControlsBase<UserBaseControls>.Instance.setchallengeAllnum(threeTast[three].num);
			ControlsBase<UserBaseControls>.Instance.setchallengenum(0);
			ControlsBase<UserBaseControls>.Instance.setchallengeTargetnum(threeTast[three].mergeNum);
			break;
		}

		ControlsBase<UserBaseControls>.Instance.setPlayModel(2);
		gameObject.SetActive (false);
		MainGameViews.SetActive (true);
		MainViews.Instance.PlayChallenge ();
		// The challenge state is saved after the game view has been started with it.
		Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo ();
	}

	public void BackBtn(){
		gameObject.SetActive (false);
		HomeGameViews.SetActive (true);
		// The home view is refreshed because diamonds may have changed on this screen.
		HomeGameViews.GetComponent<HomeViews> ().RefreshData ();
	}

	/// <summary>
	/// Only the first callback passed to ShowRwAd changes anything: it draws new indices, clears
	/// all three completion flags, saves, and redraws. The other two callbacks do nothing.
	/// </summary>
	public void ChageTask(){
		ControlsBase<AdControl>.Instance.ShowRwAd ("1", delegate {
			ControlsBase<UserBaseControls>.Instance.setDayTaskInfo(new List<int>{UnityEngine.Random.Range(0,3),UnityEngine.Random.Range(0,5),UnityEngine.Random.Range(0,5)});
			ControlsBase<UserBaseControls>.Instance.setDayTaskCompleteInfo(new List<int>{0,0,0});
			Util.Singleton<SaveDataControls>.Instance.SaveDayChallengeInfo ();
			InitTask();
		},
			delegate {
			
			},
			() => {

			});
	}

	/// <summary>
	/// Status 0 hides both markers, 1 shows "lingqu", and 2 shows "yijing". Any other value leaves
	/// both markers as they were.
	/// </summary>
	public void BtnStatus(Transform btnTransform, int statu){
		switch (statu) {
		case 0:
			btnTransform.Find ("lingqu").gameObject.SetActive (false);
			btnTransform.Find ("yijing").gameObject.SetActive (false);
			break;
		case 1:
			btnTransform.Find ("lingqu").gameObject.SetActive (true);
			btnTransform.Find ("yijing").gameObject.SetActive (false);
			break;
		case 2:
			btnTransform.Find ("lingqu").gameObject.SetActive (false);
			btnTransform.Find ("yijing").gameObject.SetActive (true);
			break;
		}
	}
	private bool click;
	/// <summary>
	/// The num value is both the diamond amount and the slot selector: 6 maps to weekly slot 0, 12
	/// to slot 1 and 24 to slot 2. Any other value returns without paying.
	/// </summary>
	public void ReciveBtn(int num){
		if(click){
			return;
		}
		// The lock is taken before the slot is checked, so an invalid press also blocks presses
		// for one second.
		click = true;
		DOTween.Sequence ().AppendInterval (1f).AppendCallback (delegate {
			click = false;
		});
		switch(num){
		case 6:
			// Only a slot in state 1 can be claimed; it moves to state 2, so the same reward
			// cannot be paid twice.
			if (ControlsBase<UserBaseControls>.Instance.getWeekTaskCompleteInfo () [0] == 1) {
				ControlsBase<UserBaseControls>.Instance.changeWeekTaskCompleteInfo (0, 2);	
			} else {
				return;
			}
			break;
		case 12:
			if (ControlsBase<UserBaseControls>.Instance.getWeekTaskCompleteInfo () [1] == 1) {
				ControlsBase<UserBaseControls>.Instance.changeWeekTaskCompleteInfo (1, 2);	
			} else {
				return;
			}
			break;
		case 24:
			if (ControlsBase<UserBaseControls>.Instance.getWeekTaskCompleteInfo () [2] == 1) {
				ControlsBase<UserBaseControls>.Instance.changeWeekTaskCompleteInfo (2, 2);	
			} else {
				return;
			}
			break;
		default:
			return;
		}


		// Spawns the diamond animation under the shared effect layer of MainViews.
		GameObject diamondEffect = GameObject.Instantiate (Resources.Load<GameObject> ("Prefabs/diamondAnimation"));
		diamondEffect.transform.SetParent (MainViews.Instance.effectTransform);
		diamondEffect.transform.localScale = new Vector3 (1f, 1, 1);
		diamondEffect.transform.localPosition = new Vector3 (0, 45, 0);

		ControlsBase<UserBaseControls>.Instance.addDiamond (num);
		// The main view is refreshed one second later, after the animation has had time to play.
		DOTween.Sequence ().AppendInterval (1f).AppendCallback (delegate {
			MainViews.Instance.RefreshView ();
		});
		
		// InitTask also clears click, so after a successful claim the lock is released at once.
		InitTask ();

	}

}

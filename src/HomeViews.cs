/*
 * Runs the home screen. Start initializes UserBaseControls, loads the saved sound, music and shake
 * settings into the toggles, and sends a first launch to the tutorial. It then rolls over the
 * daily and weekly challenge data and shows an interstitial ad. The buttons start normal mode
 * (play model 1) or challenge mode (play model 2), and the toggle handlers flip and save each
 * setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hellmade.Sound;

public class HomeViews : MonoBehaviour {

	public GameObject gameMainObject;
	public Text diamondText;
	public Text highestScore;
	public Image highestNum;

	public Toggle audioToggle, musicToggle, shakeToggle;
	public GameObject guildGameObject, challengeGameObject;

	/// <summary>
	/// Starts true and is cleared on the first Start, so the launch ad shows once for each instance
	/// of this component.
	/// </summary>
	private bool isFirst = true;
	/// <summary>
	/// Setting a toggle's isOn in Start can raise its value-changed event. Until this flag is set,
	/// the Click handlers ignore such calls, so loading a setting does not flip it.
	/// </summary>
	private bool isInit;
	// Use this for initialization
	void Start () {
		ControlsBase<UserBaseControls>.Instance.Init ();
		RefreshData ();
		gameMainObject.SetActive (false);
		if (ControlsBase<UserBaseControls>.Instance.getVolume () == 0) {
			audioToggle.isOn = false;
		} else {
			audioToggle.isOn = true;
		}
		if (ControlsBase<UserBaseControls>.Instance.getMusic () == 0) {
			musicToggle.isOn = false;
		} else {
			ControlsBase<UserBaseControls>.Instance.PlayBGM();
			musicToggle.isOn = true;
		}
		if (ControlsBase<UserBaseControls>.Instance.getShake () == 0) {
			shakeToggle.isOn = false;
		} else {
			shakeToggle.isOn = true;
		}
		// When getIsFirst returns false, the tutorial opens and the flag is saved as true, so
		// later launches show the home view.
		if (!ControlsBase<UserBaseControls>.Instance.getIsFirst()) {
			gameObject.SetActive (false);
			gameMainObject.SetActive (false);
			guildGameObject.SetActive(true);
			ControlsBase<UserBaseControls>.Instance.setIsFirst (true);
			Util.Singleton<SaveDataControls>.Instance.SaveIsFirst ();
		}else{
			gameObject.SetActive (true);
			gameMainObject.SetActive (false);
			guildGameObject.SetActive(false);
		}
		isInit = true;
		// Runs after isInit is set, so the challenge data is brought up to date before any
		// challenge screen opens.
		CheckChallengeInfo ();
		 
		if (isFirst) {
			isFirst = false;
			ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc ("UseTools", "插屏-启动页");
			ControlsBase<AdControl>.Instance.ShowIntAd ("1", delegate {
			},
				delegate {

				});
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Enters normal mode (model 1) and continues the saved game instead of starting a new one.
	/// </summary>
	public void PalyClick(){
		ControlsBase<UserBaseControls>.Instance.setPlayModel(1);
		gameMainObject.SetActive (true);
		gameObject.SetActive (false);
		GameController.instance.ContinueNumGame ();
		MainViews.Instance.InitOldReadyList ();
		MainViews.Instance.RefreshView ();
	}

	public void PlayChallege(){
		
		ControlsBase<UserBaseControls>.Instance.setPlayModel(2);
		// An unfinished challenge resumes at once. Otherwise the task list opens, and InitTask
		// builds its tables even if ChallengeViews.Start has not yet run.
		if(ControlsBase<UserBaseControls>.Instance.getIsPlayingChallenge()){
			ControlsBase<UserBaseControls>.Instance.setPlayModel(2);
			challengeGameObject.SetActive (false);
			gameObject.SetActive (false);
			gameMainObject.SetActive (true);
			MainViews.Instance.PlayChallenge ();

		}else{
			gameMainObject.SetActive (false);
			gameObject.SetActive (false);
			challengeGameObject.SetActive (true);
			challengeGameObject.GetComponent<ChallengeViews> ().InitTask ();
		}
	}

	public void RefreshData(){
		Sprite sprite = Resources.Load<Sprite> ("Texture/Game/Num/ocpviocn_" + ControlsBase<UserBaseControls>.Instance.getHightNum());
		if (sprite != null) {
			highestNum.sprite = sprite;
		}
		diamondText.text = ControlsBase<UserBaseControls>.Instance.getDiamond().ToString();
		// Concatenating onto string.Empty turns the score into text.
		highestScore.text = string.Empty + ControlsBase<UserBaseControls>.Instance.getHightScore();
	}

	public void AudioClick(){
		EazySoundManager.PlaySound(Resources.Load<AudioClip> ("Audio/click"), ControlsBase<UserBaseControls>.Instance.getVolume());
	}

	public void ClickVolume(){
		if(!isInit){
			return;
		}
		// Each setting is stored as 0 (off) or 1 (on), and any nonzero value is treated as on and
		// switched to 0.
		if (ControlsBase<UserBaseControls>.Instance.getVolume () == 0) {
			ControlsBase<UserBaseControls>.Instance.setVolume (1);	
		} else {
			ControlsBase<UserBaseControls>.Instance.setVolume (0);
		}
		Util.Singleton<SaveDataControls>.Instance.SaveVolume ();
	}

	public void ClickMusic(){
		if(!isInit){
			return;
		}
		// Switching music on also starts the background track; switching it off stops all music.
		if (ControlsBase<UserBaseControls>.Instance.getMusic () == 0) {
			ControlsBase<UserBaseControls>.Instance.setMusic (1);	
			ControlsBase<UserBaseControls>.Instance.PlayBGM ();
		} else {
			ControlsBase<UserBaseControls>.Instance.setMusic (0);
			EazySoundManager.StopAllMusic ();
		}
		Util.Singleton<SaveDataControls>.Instance.SaveMusic ();
	}

	public void ClickShake(){
		if(!isInit){
			return;
		}
		if (ControlsBase<UserBaseControls>.Instance.getShake () == 0) {
			ControlsBase<UserBaseControls>.Instance.setShake (1);	
		} else {
			ControlsBase<UserBaseControls>.Instance.setShake (0);
		}
		Util.Singleton<SaveDataControls>.Instance.SaveShakeStatus ();
	}

	public void CheckChallengeInfo(){
		Debug.Log (TimeUtil.GetTodayString ());
		Debug.Log (ControlsBase<UserBaseControls>.Instance.getDayTime ());
		// On a new day, new task indices are drawn within the table sizes of ChallengeViews (0 to
		// 2, 0 to 4, 0 to 4). All three completion flags are cleared, today is stored, and the
		// result is saved.
		if (!ControlsBase<UserBaseControls>.Instance.getDayTime ().Equals (TimeUtil.GetTodayString ())) {
			ControlsBase<UserBaseControls>.Instance.setDayTaskInfo(new List<int>{UnityEngine.Random.Range(0,3),UnityEngine.Random.Range(0,5),UnityEngine.Random.Range(0,5)});
			ControlsBase<UserBaseControls>.Instance.setDayTaskCompleteInfo(new List<int>{0,0,0});
			ControlsBase<UserBaseControls>.Instance.setDayTime (TimeUtil.GetTodayString());
			Util.Singleton<SaveDataControls>.Instance.SaveDayChallengeInfo ();
		}
		// On a new week, the weekly count and all three weekly reward flags are reset to 0 and
		// saved.
		if (!ControlsBase<UserBaseControls>.Instance.getWeekTime ().Equals (TimeUtil.GetWeekString ())) {
			ControlsBase<UserBaseControls>.Instance.setWeekTime (TimeUtil.GetWeekString ());
			ControlsBase<UserBaseControls>.Instance.setWeekNum (0);
			ControlsBase<UserBaseControls>.Instance.setWeekTaskCompleteInfo(new List<int>{0,0,0});
			Util.Singleton<SaveDataControls>.Instance.SaveWeekChallengeInfo ();
		}
	}
}

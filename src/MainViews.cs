/*
 * Runs the main game screen. It keeps a queue of up to five "ready" pieces, each shown in a slot
 * transform, and keeps GameController.instance.mergeNum equal to the piece at the head of the
 * queue. After each change it saves the queue through SaveDataControls, using SaveReady when the
 * play model is 1 (classic) and SaveChallengeReady otherwise. It also opens and closes the
 * game-over, pause, prop, level-up and challenge win/fail panels. Update runs a prop-tip timer
 * that uses the shared fields isPropTip, porpTipTime and proptipStop; PropTipViews also sets these
 * fields from outside.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainViews : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by Instance; it stays null until some scene object asks for Instance.
    /// </summary>
    private static MainViews myInstance;
    /// <summary>
    /// Index 0 is the piece that merges next, and entry i sits under readyListParent[i].
    /// readyListParent needs at least five slots because addReadyList always spawns into slot 4.
    /// </summary>
    public List<AddItem> readyList = new List<AddItem>();
    public List<Transform> readyListParent;
    public Text diamondText;
    public Text currentLevel;
    public Text upLevel;
    public Image expImage;
    public Text scoreText;
    public Text highestText;
    public GameObject gameOver;
    public GameObject propTip;
    public Image imagePropTip;
    public GameObject mainGameObject;
    public GameObject homeObject;
    public GameObject StopObject;
    public GameObject UpExpObject;
    public Transform effectTransform;
    public HighestNum highestNumViews;
    public GameObject tipReward;
    public Item clickItem;
    public GameObject challengeTarget;
    public GameObject classicGameObject;
    public GameObject challengeGameObject;
    public ChallengeWinViews challengeWin;
    public ChallengeFailViews challengeFail;
    public GameObject MainViewGame;
    public GameObject PropTipGo;
    public GameObject WinOverGo;
    /// <summary>
    /// isPropTip is true while the prop tip is showing. porpTipTime counts seconds toward showing
    /// it. proptipStop blocks the trigger while another panel is open, but the timer keeps
    /// counting.
    /// </summary>
    public bool isPropTip = false;
    public float porpTipTime = 0;
    public bool proptipStop = false;
    public GameObject PlayTipGo;

    /// <summary>
    /// Looks the instance up with FindObjectOfType only while the cache is null, and returns null
    /// if no MainViews exists in the loaded scenes.
    /// </summary>
    public static MainViews Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(MainViews)) as MainViews;
            }
            return myInstance;
        }
    }

    private void Awake()
    {
        // Done in Awake so user data is initialised before Start calls RefreshView and before
        // other objects read it in their own Start.
        ControlsBase<UserBaseControls>.Instance.Init();
    }

    // Start is called before the first frame update
    void Start()
    {
        RefreshView();
        // Asks the Android side every 10 seconds, starting after 2, whether an ad is ready.
        // readyAd sets the flag that Update checks.
        InvokeRepeating("IscashAds", 2f, 10f);
        CheckPropTip();

    }   
    
    // Update is called once per frame
    void Update()
    {
        // All conditions must hold: at least 15 seconds counted, no tip already up, one or two
        // pieces left, no panel pausing the tip, and an ad ready. Setting isPropTip makes this
        // fire once; it can fire again only after PropTipViews clears isPropTip. If the timer
        // passed 15 while the queue held three or more pieces, the tip shows on the first frame
        // the queue drops to two.
        if (porpTipTime >= 15 && isPropTip == false && readyList.Count <= 2 && proptipStop == false && readyList.Count > 0 && ControlsBase<UserBaseControls>.Instance.getIsCashAd())
        {
            isPropTip = true;
            ShowPropTip();
        }
        porpTipTime+=Time.deltaTime;
    }



    /// <summary>
    /// Consumes a queued piece: it flies to clickItem over 0.3 s, and the queue is updated only
    /// when the move ends. With no argument the head piece is used. The list entry removed is
    /// always index 0.
    /// </summary>
    public void RefreshReadyList(AddItem item = null)
    {
        if (readyList.Count == 0)
        {
            Debug.Log("readyList 为null了");
            return;
        }
        AddItem temp = item;
        if (temp == null)
        {
            temp = readyList[0];
        }

        // Removing the collider and rigidbody keeps the flying piece out of the physics simulation
        // during the move.
        Destroy(temp.GetComponent<BoxCollider2D>());
        Destroy(temp.GetComponent<Rigidbody2D>());
        temp.transform.DOMove(clickItem.transform.position, 0.3f);

        // The delay matches the 0.3 s move tween, so the piece is destroyed only after it arrives.
        DOTween.Sequence().AppendInterval(0.3f).AppendCallback(() => {
            readyList.RemoveAt(0);
            Destroy(temp.gameObject);
            // When the last piece is consumed, the empty queue is saved and nothing is laid out.
            // mergeNum keeps the value of the consumed piece.
            if (readyList.Count == 0)
            {
                if(ControlsBase<UserBaseControls>.Instance.getPlayModel() == 1)
                {
                    Util.Singleton<SaveDataControls>.Instance.SaveReady();
                }
                else
                {
                    Util.Singleton<SaveDataControls>.Instance.SaveChallengeReady();
                }
                return;
            }
            // Remaining pieces shift down one slot each and snap to the slot centre. Example: if
            // four remain, they fill slots 0 to 3, and the new head is enlarged and becomes
            // mergeNum.
            for (int i = 0; i < readyList.Count; i++)
            {
                readyList[i].transform.SetParent(readyListParent[i]);
                if (i == 0)
                {
                    readyList[i].setBig(true);
                    GameController.instance.mergeNum = readyList[i].num;
                }
                readyList[i].transform.localPosition = Vector3.zero;
            }

            if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 1)
            {
                Util.Singleton<SaveDataControls>.Instance.SaveReady();
            }
            else
            {
                Util.Singleton<SaveDataControls>.Instance.SaveChallengeReady();
            }
            return;

        });
    }

    /// <summary>
    /// Appends one new piece unless five are already queued. Example: with three queued, the new
    /// piece spawns in slot 4, becomes index 3 and is reparented to slot 3. Reparenting keeps its
    /// world position, so DOLocalMove to zero slides it visibly from slot 4 into slot 3 over 0.2 s.
    /// </summary>
    public void addReadyList()
    {
        if(readyList.Count >= 5)
        {
            return;
        }
        GameObject addObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/AddItem"));
        addObj.transform.SetParent(readyListParent[4]);
        addObj.transform.localScale = new Vector3(1, 1, 1);
        addObj.transform.localPosition = new Vector3(0, 0, 0);
        addObj.GetComponent<AddItem>().SetNumSprite(ControlsBase<UserBaseControls>.Instance.GetNewReadyNum(), false);
        readyList.Add(addObj.GetComponent<AddItem>());

        for (int i = 0; i < readyList.Count; i++)
        {
            readyList[i].transform.SetParent(readyListParent[i]);
            if (i == 0)
            {
                readyList[i].setBig(true);
                GameController.instance.mergeNum = readyList[i].num;
            }
            readyList[i].transform.DOLocalMove(Vector3.zero, 0.2f);
        }
        if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 1)
        {
            Util.Singleton<SaveDataControls>.Instance.SaveReady();

        }
        else
        {
            Util.Singleton<SaveDataControls>.Instance.SaveChallengeReady();
        }

    }

    /// <summary>
    /// Throws away the current queue and fills every slot with a newly generated number. Slot 0 is
    /// shown large and becomes mergeNum. The result is saved under the current play model.
    /// </summary>
    public void InitReadyList()
    {
        foreach (AddItem oldItem in readyList)
        {
            Destroy(oldItem.gameObject);
        }
        readyList.Clear();

        for (int i = 0; i < readyListParent.Count; i++)
        {
            GameObject addObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/AddItem"));
            addObj.transform.SetParent(readyListParent[i]);
            addObj.transform.localScale = new Vector3(1, 1, 1);
            addObj.transform.localPosition = new Vector3(0, 0, 0);
            if (i == 0)
            {
                int temp = ControlsBase<UserBaseControls>.Instance.GetNewReadyNum();
                GameController.instance.mergeNum = temp;
                addObj.GetComponent<AddItem>().SetNumSprite(temp,true);
            }
            else
            {
                addObj.GetComponent<AddItem>().SetNumSprite(ControlsBase<UserBaseControls>.Instance.GetNewReadyNum(), false);
            }
            readyList.Add(addObj.GetComponent<AddItem>());
        }
        if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 1)
        {
            Util.Singleton<SaveDataControls>.Instance.SaveReady();
        }
        else
        {
            Util.Singleton<SaveDataControls>.Instance.SaveChallengeReady();
        }
    }

    /// <summary>
    /// Rebuilds the classic queue from the saved list, so the saved list must not be longer than
    /// readyListParent. If the saved list is empty it starts over instead: a fresh queue, a reset
    /// board, score 0 and a refreshed view.
    /// </summary>
    public void InitOldReadyList()
    {
        foreach (AddItem oldItem in readyList)
        {
            Destroy(oldItem.gameObject);
        }
        readyList.Clear();
        if (ControlsBase<UserBaseControls>.Instance.getReadyList().Count == 0)
        {
            InitReadyList();
            GameController.instance.ReInitGame();
            ControlsBase<UserBaseControls>.Instance.setScore(0);
            RefreshView();
            return;
        }

        for (int i = 0; i < ControlsBase<UserBaseControls>.Instance.getReadyList().Count; i++)
        {
            GameObject addObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/AddItem"));
            addObj.transform.SetParent(readyListParent[i]);
            addObj.transform.localScale = new Vector3(1, 1, 1);
            addObj.transform.localPosition = new Vector3(0, 0, 0);
            if (i == 0)
            {
                int temp = ControlsBase<UserBaseControls>.Instance.getReadyList()[i];
                GameController.instance.mergeNum = temp;
                addObj.GetComponent<AddItem>().SetNumSprite(temp, true);
            }
            else
            {
                addObj.GetComponent<AddItem>().SetNumSprite(ControlsBase<UserBaseControls>.Instance.getReadyList()[i], false);
            }
            readyList.Add(addObj.GetComponent<AddItem>());
        }
    }

    /// <summary>
    /// Challenge version of the restore. It has no empty-list fallback: an empty saved list leaves
    /// readyList empty and mergeNum unchanged.
    /// </summary>
    public void InitOldReadyChallengeList()
    {
        foreach (AddItem oldItem in readyList)
        {
            Destroy(oldItem.gameObject);
        }
        readyList.Clear();
     

        for (int i = 0; i < ControlsBase<UserBaseControls>.Instance.getReadyChallengeList().Count; i++)
        {
            GameObject addObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/AddItem"));
            addObj.transform.SetParent(readyListParent[i]);
            addObj.transform.localScale = new Vector3(1, 1, 1);
            addObj.transform.localPosition = new Vector3(0, 0, 0);
            if (i == 0)
            {
                int temp = ControlsBase<UserBaseControls>.Instance.getReadyChallengeList()[i];
                GameController.instance.mergeNum = temp;
                addObj.GetComponent<AddItem>().SetNumSprite(temp, true);
            }
            else
            {
                addObj.GetComponent<AddItem>().SetNumSprite(ControlsBase<UserBaseControls>.Instance.getReadyChallengeList()[i], false);
            }
            readyList.Add(addObj.GetComponent<AddItem>());
        }
    }

    public void setGameOverStatus(bool status)
    {
        // Once getHasComplect is true (set by ShowWinOver), game over is never shown or hidden
        // here.
        if (ControlsBase<UserBaseControls>.Instance.getHasComplect())//通关了不出
        {
            return;
        }
        gameOver.SetActive(status);
        if (status == true)
        {
            // Refresh runs only when the panel is being shown.
            gameOver.GetComponent<GameOverViews>().Refresh();
        }
    }
    public void Revidved()
    {
        // Revives by replacing the queue with new pieces; the board is left as it was.
        InitReadyList();
        gameOver.SetActive(false);
    }
    /// <summary>
    /// Full restart. The board is reset and the queue refilled before the play-model-specific state
    /// is reset, and the view is refreshed afterwards so it shows the reset values.
    /// </summary>
    public void RePlay()
    {
        GameController.instance.ReInitGame();
        InitReadyList();
        gameOver.SetActive(false);
        StopObject.SetActive(false);
        if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 1)
        {
            ControlsBase<UserBaseControls>.Instance.setScore(0);
            // Resetting the revive count also resets the diamond revive price in RePlaydiamond to
            // its first step.
            ControlsBase<UserBaseControls>.Instance.setReviveTime(0);
            Util.Singleton<SaveDataControls>.Instance.SaveReviveTimes();
            PlayTipAnimation();
        }
        else
        {
            // In challenge mode the moves are restored to the full allowance and progress goes
            // back to zero.
            ControlsBase<UserBaseControls>.Instance.setChallengeMoves(ControlsBase<UserBaseControls>.Instance.getChallengeAllMoves());
            ControlsBase<UserBaseControls>.Instance.setchallengenum(0);
        }
        RefreshView();
        ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "按钮-重新开始");
        // Restarts the tip timer from zero and lifts any pause on it.
        StopPropTip(false);
    }
    public void RePlayad()
    {
        // Shows a rewarded ad. Only the first callback does anything: it revives with a fresh
        // queue, closes game over, and adds one revive to the saved count. The other two callbacks
        // are empty.
        ControlsBase<AdControl>.Instance.ShowRwAd("1",
            () =>
            {
                InitReadyList();
                gameOver.SetActive(false);

                ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "激励-复活");
                ControlsBase<UserBaseControls>.Instance.setReviveTime(ControlsBase<UserBaseControls>.Instance.getReviveTime()+1);
                Util.Singleton<SaveDataControls>.Instance.SaveReviveTimes();
            },
            () =>
            {
            },
            () =>
            {
            }
        );
    }
    public void RePlaydiamond()//钻石复活
    {
        // The price is (reviveTime + 1) * 5 diamonds. Example: after two revives it costs 15; with
        // 14 diamonds nothing happens. Because reviveTime is increased afterwards, the next revive
        // costs 20.
        if(ControlsBase<UserBaseControls>.Instance.getDiamond() >= (ControlsBase<UserBaseControls>.Instance.getReviveTime()+1)*5)
        {
            ControlsBase<UserBaseControls>.Instance.setDiamond(ControlsBase<UserBaseControls>.Instance.getDiamond() - (ControlsBase<UserBaseControls>.Instance.getReviveTime() + 1)*5);
            Util.Singleton<SaveDataControls>.Instance.SaveDiamond();
            InitReadyList();
            RefreshView();
            gameOver.SetActive(false);
            ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "使用钻石复活");
            ControlsBase<UserBaseControls>.Instance.setReviveTime(ControlsBase<UserBaseControls>.Instance.getReviveTime() + 1);
            Util.Singleton<SaveDataControls>.Instance.SaveReviveTimes();
        }
    }
    
    public void BackHome()
    {
        // Restarts the tip timer and closes the game, pause and game-over panels before showing
        // home with refreshed data.
        StopPropTip(false);
        MainViewGame.SetActive(false);
        homeObject.SetActive(true);
        homeObject.GetComponent<HomeViews>().RefreshData();
        gameOver.SetActive(false);
        StopObject.SetActive(false);
        ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "按钮-返回主页");
    }

    public void HammmerProp()
    {
        // Ignored while GameController.instance.isOperation is true, so the panel cannot open
        // while the board is busy.
        if (GameController.instance.isOperation)
        {
            return;
        }
        // Pauses the tip trigger while the prop panel is open. CloseProp lifts the pause.
        StopPropTip(true);
        propTip.SetActive(true);
        propTip.transform.Find("hammerBtn").gameObject.SetActive(true);
        propTip.transform.Find("ranbowBtn").gameObject.SetActive(false);
        // Prop state 1 selects the hammer. The main canvas goes to sorting order 10 while the
        // panel is open, and CloseProp sets it back to 1.
        ControlsBase<UserBaseControls>.Instance.setPropState(1);
        mainGameObject.GetComponent<Canvas>().sortingOrder = 10;
        Sprite texture = Resources.Load<Sprite>("Texture/Tip/Usethis");
        // If the sprite is missing, the image keeps whatever sprite it showed before.
        if (texture != null)
        {
            imagePropTip.sprite = texture;
            imagePropTip.SetNativeSize();
        }
    }
    public void RanbowProp()
    {
        // Same flow as HammmerProp, but it shows only the rainbow button and sets prop state 2.
        if (GameController.instance.isOperation)
        {
            return;
        }
        StopPropTip(true);
        propTip.SetActive(true);
        propTip.transform.Find("hammerBtn").gameObject.SetActive(false);
        propTip.transform.Find("ranbowBtn").gameObject.SetActive(true);
        ControlsBase<UserBaseControls>.Instance.setPropState(2);
        mainGameObject.GetComponent<Canvas>().sortingOrder = 10;
        Sprite texture = Resources.Load<Sprite>("Texture/Tip/Choose");
        if (texture != null)
        {
            imagePropTip.sprite = texture;
            imagePropTip.SetNativeSize();
        }
    }

    /// <summary>
    /// Re-enables both buttons so the next open starts from a known state. It then clears the prop
    /// state and restores the sorting order. CheckPropTip zeroes the timer again only when two or
    /// fewer pieces are queued and no tip is up.
    /// </summary>
    public void CloseProp()
    {
        StopPropTip(false);
        propTip.transform.Find("hammerBtn").gameObject.SetActive(true);
        propTip.transform.Find("ranbowBtn").gameObject.SetActive(true);
        propTip.SetActive(false);
        ControlsBase<UserBaseControls>.Instance.setPropState(0);
        mainGameObject.GetComponent<Canvas>().sortingOrder = 1;
        CheckPropTip();
    }

    public void ContinueGame()
    {
        // Closes the pause panel and restarts the tip timer from zero.
        StopObject.SetActive(false);
        ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "按钮-继续");
        StopPropTip(false);
    }

    public void SetUpExpView(bool state)
    {
        // On show, the new level is reported to the Android side, the panel refreshes, the
        // level-up sound plays with getMusic as its second argument, and the tip timer is paused.
        // Hiding only deactivates the panel.
        UpExpObject.SetActive(state);
        if (state)
        {
            ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("SetUserLv", ControlsBase<UserBaseControls>.Instance.getLevel().ToString());
            UpExpObject.GetComponent<UpExpViews>().Refresh();
            Hellmade.Sound.EazySoundManager.PlaySound(Resources.Load<AudioClip>("Audio/update"), ControlsBase<UserBaseControls>.Instance.getMusic());
            StopPropTip(true);
        }
    }
    public void RefreshView()
    {
        // Play model 1 shows the classic score and level widgets. Any other value shows the
        // challenge target panel.
        if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 1)
        {
            challengeTarget.SetActive(false);
            classicGameObject.SetActive(true);
            diamondText.text = ControlsBase<UserBaseControls>.Instance.getDiamond().ToString();
            currentLevel.text = ControlsBase<UserBaseControls>.Instance.getLevel().ToString();
            upLevel.text = (ControlsBase<UserBaseControls>.Instance.getLevel() + 1).ToString();
            // The level bar fills against a level's experience. For example, 2000 experience
            // shows a quarter-full bar.
            expImage.DOFillAmount((float)ControlsBase<UserBaseControls>.Instance.getExp() / UserBaseControls.LevelExp, 0.2f);
            scoreText.text = "Score:" + ControlsBase<UserBaseControls>.Instance.getScore();
            highestText.text = "The Record:" + ControlsBase<UserBaseControls>.Instance.getHightScore();
        }
        else
        {
            challengeTarget.SetActive(true);
            classicGameObject.SetActive(false);
            diamondText.text = ControlsBase<UserBaseControls>.Instance.getDiamond().ToString();
            // The target sprite is loaded by appending the target number to the path. If no such
            // sprite exists, the old one stays.
            Sprite texture = Resources.Load<Sprite>("Texture/Game/Num/ocpviocn_" + ControlsBase<UserBaseControls>.Instance.getchallengeTargetnum());
            if (texture != null)
            {
               
                challengeTarget.transform.Find("num").GetComponent<Image>().sprite = texture;
            }
            // Shows progress as "done/total", e.g. "3/10", and moves as a number followed directly
            // by "steps", e.g. "12steps".
            challengeTarget.transform.Find("Text").GetComponent<Text>().text ="" + ControlsBase<UserBaseControls>.Instance.getchallengenum() + "/" + ControlsBase<UserBaseControls>.Instance.getchallengeAllnum();
            challengeTarget.transform.Find("moves").GetComponent<Text>().text = "" + ControlsBase<UserBaseControls>.Instance.getChallengeMoves() +"steps";
        }


    }

    public void HammerAnimation(int x,int y)
    {
        // allPos[x, y] is the cell's local position under effectTransform. Both effects are
        // spawned there and remove themselves on their own timers.
        GameObject hammerAnimation = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/hammerAnimation"));
        hammerAnimation.transform.SetParent(effectTransform);
        hammerAnimation.transform.localScale = new Vector3(1, 1, 1);
        // The hammer is placed 380 units above the target cell, then both effects are destroyed
        // after 0.3 and 0.8 seconds.
        hammerAnimation.transform.DOLocalMove(GameController.instance.allPos[x, y]+new Vector3(0,380,0),0f);        
        hammerAnimation.GetComponent<UGUISpriteAnimation>().IsPlaying = true;
        GameObject hummerbgAnimation = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/hummerbgAnimation"));
        hummerbgAnimation.transform.SetParent(effectTransform);
        hummerbgAnimation.transform.localScale = new Vector3(1, 1, 1);
        DOTween.Sequence().AppendInterval(0.3f).AppendCallback(() =>
        {
            Destroy(hummerbgAnimation);
        });
        DOTween.Sequence().AppendInterval(0.8f).AppendCallback(() =>
        {
            Destroy(hammerAnimation);
        });
    }

    public void RainBowAnimation()
    {
        // The wand effect is placed 800 units below the effect layer's centre. It is not destroyed
        // here.
        GameObject rainbow = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/magicwand"));
        rainbow.transform.SetParent(effectTransform);
        rainbow.transform.localScale = new Vector3(1, 1, 1);
        rainbow.transform.localPosition = new Vector3(0,-800, 0);
    }

    public void ShowHighestNum(int num)
    {
        // Activates the highest-number view and hands it the number to display.
        highestNumViews.gameObject.SetActive(true);
        highestNumViews.setNumImage(num);
    }

    public void ShowWinOver(bool isShow)
    {
        // Showing the win clears and saves an empty classic queue. It also marks the game
        // completed, which stops setGameOverStatus from showing game over afterwards.
        if (isShow == true)
        {
            foreach (AddItem oldItem in readyList)
            {
                Destroy(oldItem.gameObject);
            }
            readyList.Clear();
            Util.Singleton<SaveDataControls>.Instance.SaveReady();
            ControlsBase<UserBaseControls>.Instance.setHasComplect(true);
        }
        WinOverGo.gameObject.SetActive(isShow);
        // The blast effect is created on every call, whether the panel is being shown or hidden.
        GameObject winEffect = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/unclockblast"));
        winEffect.transform.SetParent(MainViews.Instance.effectTransform);
        winEffect.transform.localScale = new Vector3(0.11952f, 0.1195201f, 0.11952f);
        winEffect.transform.localPosition = new Vector3(351, -357, 0);
    }

    public void CheckTip()
    {
        string temp = string.Empty;
        // Combo thresholds: below 3 nothing shows, 3 gives "Great", 4 gives "Excellent", and 5 or
        // more gives "Awesome".
        if (ControlsBase<UserBaseControls>.Instance.getCombo() < 3)
        {
            return;
        }
        else if (ControlsBase<UserBaseControls>.Instance.getCombo() == 3)
        {
            temp = "Great";
        }
        else if (ControlsBase<UserBaseControls>.Instance.getCombo() == 4)
        {
            temp = "Excellent";
        }
        else if (ControlsBase<UserBaseControls>.Instance.getCombo() >= 5)
        {
            temp = "Awesome";
        }

        // If the sprite is missing, the previous image is reused.
        Sprite texture = Resources.Load<Sprite>("Texture/Game/" + temp);
        if (texture != null)
        {
            tipReward.GetComponent<Image>().sprite = texture;
        }

        tipReward.SetActive(true);
        tipReward.GetComponent<Image>().SetNativeSize();
        // The animation grows to 1.3x over 0.7 s, then after 0.1 s grows to 4x while fading out
        // over 0.5 s. It then hides the image and resets scale and alpha instantly so the next
        // combo starts fully visible, about 1.3 s in all.
        tipReward.transform.DOScale(1.3f, 0.7f).OnComplete(()=> {
            tipReward.transform.DOScale(4f, 0.5f).SetDelay(0.1f);
            tipReward.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(0.1f).OnComplete(()=> {
                tipReward.SetActive(false);
                tipReward.transform.DOScale(1, 0f);
                tipReward.GetComponent<Image>().DOFade(1, 0);
            });
        });

    }

    private void IscashAds()
    {
        // readyAd is passed as the callback. Nothing in this class clears the ad-ready flag again.
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("isCatchAd", string.Empty, readyAd);
    }

    private void readyAd()
    {
        ControlsBase<UserBaseControls>.Instance.setIsCashAd(true);
    }

    public void ShowStopView()
    {
        // Pausing is blocked while the board is busy. Opening the pause panel also pauses the tip
        // trigger.
        if (GameController.instance.isOperation)
        {
            return;
        }
        StopObject.SetActive(true);
        StopPropTip(true);
    }
    //挑战模式
    public void PlayChallenge()
    {
        // If a challenge is already in progress, the saved board and challenge queue are restored.
        // Otherwise a fresh board and queue are built and the challenge is marked as in progress.
        // RefreshView runs before either branch sets up the board and queue.
        MainViewGame.SetActive(true);
        if (ControlsBase<UserBaseControls>.Instance.getIsPlayingChallenge())
        {
            Instance.RefreshView();
            GameController.instance.ContinueNumGameChallenge();
            Instance.InitOldReadyChallengeList();
        }
        else
        {
            Instance.RefreshView();
            GameController.instance.ReInitGame();
            Instance.InitReadyList();
            ControlsBase<UserBaseControls>.Instance.setIsPlayingChallenge(true);
        }
        // Clearing the completed flag lets ShowChallengeFail work again for this run.
        ControlsBase<UserBaseControls>.Instance.setChallengeIsComplete(false);

    }

    public void ShowChallengeWin(bool isShow)
    {
        // Setting the completed flag on a win makes ShowChallengeFail ignore any failure reported
        // afterwards.
        challengeWin.gameObject.SetActive(isShow);
        if (isShow == true)
        {
            ControlsBase<UserBaseControls>.Instance.setChallengeIsComplete(true);
            challengeWin.RefreshView();
            StopPropTip(true);
        }
    }
    public void ShowChallengeFail(bool isShow)
    {
        // A challenge already marked complete never shows the fail panel.
        if (ControlsBase<UserBaseControls>.Instance.getChallengeIsComplete())
        {
            return;
        }
        challengeFail.gameObject.SetActive(isShow);
        if (isShow == true)
        {
            challengeFail.Refresh();
            StopPropTip(true);
        }
    }

    public void ShowChallengeViews()
    {
        // Opens the challenge list with its tasks rebuilt and hides both the game and home
        // screens.
        challengeGameObject.SetActive(true);
        challengeGameObject.GetComponent<ChallengeViews>().InitTask();
        MainViewGame.SetActive(false);
        homeObject.SetActive(false);
    }

    public void ShowPropTip()
    {
        // Only activates the panel. Update sets isPropTip itself, and PropTipViews clears it
        // again.
        PropTipGo.SetActive(true);
    }

    public void CheckPropTip()
    {
        // Restarts the timer only when the tip could fire and none is showing. With three or more
        // pieces queued the count keeps running.
        if (readyList.Count <= 2 && isPropTip == false)
        {
           
            porpTipTime = 0;
            
        }
    }
    public void StopPropTip(bool isStop)
    {
        // true pauses the tip trigger and keeps the count. false lifts the pause and restarts the
        // count from zero.
        if(isStop == true)
        {
            proptipStop = true;
        }
        else//重新开始算，
        {
            proptipStop = false;
            porpTipTime = 0;
        }
    }


    public void PlayTipAnimation()
    {
        // The tip flattens to zero height instantly, opens over 0.2 s, holds for 0.7 s, closes
        // over 0.2 s and then hides, about 1.1 s in all.
        PlayTipGo.SetActive(true);
        PlayTipGo.transform.DOScaleY(0, 0f);
        PlayTipGo.transform.DOScaleY(1, 0.2f).OnComplete(()=> {
            PlayTipGo.transform.DOScaleY(0, 0.2f).SetDelay(0.7f).OnComplete(() => {
                PlayTipGo.SetActive(false);
            });
        });
    }


    public void DiamondAd()
    {
        // The reward callback reports the event, adds 2 diamonds and refreshes the diamond text.
        // The two other ad callbacks are empty.
        AndroidControl.Callback reward = () =>
        {
            ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "激励-免费钻石奖励");
            ControlsBase<UserBaseControls>.Instance.addDiamond(2);
            RefreshView();
        };
        ControlsBase<AdControl>.Instance.ShowRwAd("1",
            reward,
            () =>
            {
            },
            () =>
            {
            }
        );
    }


}

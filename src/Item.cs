/*
 * Represents one numbered cell of the board at (itemRow, itemColumn) and reacts to taps, merges
 * and an "AddItem" collider passing over it. A tap goes through CheckAroundBoom: it claims
 * GameController.instance.isOperation, then either runs a hammer or rainbow prop behind a rewarded
 * ad, or adds the controller's mergeNum to num, applies the challenge-mode rules and saves. After
 * 0.3 seconds it has the controller fill its sameItemsList and boomList from this cell. MergeItem
 * raises num by one with effects, and AddExp, AddScore and ShowScore all scale by num and by how
 * many cells took part. Shared state lives in the GameController, MainViews and UserBaseControls
 * singletons.
 */
using UnityEngine;
using DG.Tweening;
using Hellmade.Sound;
using UnityEngine.UI;
using System.Collections.Generic;

public class Item : MonoBehaviour
{
    /// <summary>
    /// Grid indices; allPos is read as [itemRow, itemColumn] and starAnimation's target uses both,
    /// so they must match the cell's place on the board.
    /// </summary>
    public int itemRow;
    public int itemColumn;
    /// <summary>
    /// Cell value; it picks the sprite "Texture/Game/Num/ocpviocn_" + num and scales score and
    /// experience.
    /// </summary>
    public int num;

    public Sprite numSprite;

    public bool hasCheck;

    private GameController controller;

    /// <summary>
    /// Highlight shown only while an "AddItem" collider overlaps this cell.
    /// </summary>
    public GameObject higherSprite;

    void Awake()
    {
        controller = GameController.instance;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //点击方块
    public void CheckAroundBoom(bool isclick = false)
    {
        // Taps are ignored while readyList is empty or another operation is running. The flag is
        // set here, and in this method it is cleared on the challenge-win returns and when a tool's
        // ad is not watched.
        if (isclick)
        {
            if (MainViews.Instance.readyList.Count <= 0)
            {
                return;
            }
            if (GameController.instance.isOperation)
            {
                return;
            }
            GameController.instance.isOperation = true;

        }

        // Re-read on each call so it matches the current GameController.instance even if that was
        // unset or replaced when Awake ran.
        controller = GameController.instance;

        // Prop state 1 runs the hammer and 2 runs the rainbow. Each runs only in the rewarded-ad
        // success callback; on a failed ad the prop state stays set and the board takes taps again.
        if (ControlsBase<UserBaseControls>.Instance.getPropState() == 1)
        {
            ControlsBase<AdControl>.Instance.ShowRwAd("1",
                () => {
                    EazySoundManager.PlaySound(Resources.Load<AudioClip>("Audio/lightingstrike"), ControlsBase<UserBaseControls>.Instance.getVolume());
                    ControlsBase<UserBaseControls>.Instance.setIsCashAd(false);

                    MainViews.Instance.CloseProp();
                    MainViews.Instance.HammerAnimation(itemRow, itemColumn);
                    // The 0.5-second delay lets the hammer animation play before the cell is
                    // cleared.
                    DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                    {
                        controller.StartBoomOneItem(this);
                    });

                    ControlsBase<UserBaseControls>.Instance.setPropState(0);
                    ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "激励-锤子");
                },
                () => {
                    GameController.instance.isOperation = false;
                },
                () => {
                });
            return;
        }
        else if (ControlsBase<UserBaseControls>.Instance.getPropState() == 2)
        {
            ControlsBase<AdControl>.Instance.ShowRwAd("1",
                () => {
                    EazySoundManager.PlaySound(Resources.Load<AudioClip>("Audio/blingbling"), ControlsBase<UserBaseControls>.Instance.getVolume());
                    ControlsBase<UserBaseControls>.Instance.setIsCashAd(false);

                    MainViews.Instance.CloseProp();
                    // Collects every cell whose num equals this cell's, this one included, at the
                    // moment the ad succeeds; tapping a 3 clears all 3s together.
                    List<Item> items = new List<Item>();
                    foreach (Item item in controller.allItems)
                    {
                        if (item.num == num)
                        {
                            items.Add(item);
                        }
                    }
                    MainViews.Instance.RainBowAnimation();
                    DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                    {
                        controller.StartBoomItemList(items);
                    });

                    ControlsBase<UserBaseControls>.Instance.setPropState(0);
                    ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "激励-彩虹");
                },
                () => {
                    GameController.instance.isOperation = false;
                },
                () => {
                });
            return;
        }
        else
        {
            // Clears the previous pass's merge target and lists before a new pass builds them
            // again.
            controller.mergeItem = null;
            controller.sameItemsList.Clear();
            controller.boomList.Clear();

            if (isclick)
            {
                MainViews.Instance.porpTipTime = 0;
                MainViews.Instance.clickItem = this;
                ControlsBase<UserBaseControls>.Instance.setCombo(0);
                EazySoundManager.PlaySound(Resources.Load<AudioClip>("Audio/add"), ControlsBase<UserBaseControls>.Instance.getVolume());

                // The new value is checked below: 0 or less clears the cell instead of merging it.
                num = num + controller.mergeNum;

                if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 2)
                {
                    // Each tap spends one challenge move before the result is checked, so the move
                    // that reaches the target still counts.
                    ControlsBase<UserBaseControls>.Instance.setChallengeMoves(ControlsBase<UserBaseControls>.Instance.getChallengeMoves() - 1);
                    // Hitting the target value counts one more completed target; reaching
                    // getchallengeAllnum wins, saves day, week and challenge progress, frees the
                    // board and returns.
                    if (num == ControlsBase<UserBaseControls>.Instance.getchallengeTargetnum())
                    {
                        MainViews.Instance.RefreshReadyList();
                        ControlsBase<UserBaseControls>.Instance.setchallengenum(ControlsBase<UserBaseControls>.Instance.getchallengenum() + 1);
                        if (ControlsBase<UserBaseControls>.Instance.getchallengenum() >= ControlsBase<UserBaseControls>.Instance.getchallengeAllnum())
                        {
                            ControlsBase<UserBaseControls>.Instance.setIsPlayingChallenge(false);
                            MainViews.Instance.ShowChallengeWin(true);
                            ControlsBase<UserBaseControls>.Instance.changeDayTaskCompleteInfo(ControlsBase<UserBaseControls>.Instance.getChallengeRewardNum() - 1, 1);
                            Util.Singleton<SaveDataControls>.Instance.SaveDayChallengeInfo();
                            ControlsBase<UserBaseControls>.Instance.setWeekNum(ControlsBase<UserBaseControls>.Instance.getWeekNum() + 1);
                            ControlsBase<UserBaseControls>.Instance.CheckWeekTaskCompleteInfo();
                            Util.Singleton<SaveDataControls>.Instance.SaveWeekChallengeInfo();
                            Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo();
                            GameController.instance.isOperation = false;
                            return;
                        }

                        // A target hit on the last move still clears the cell, and the fail view
                        // is shown in the same call.
                        if (ControlsBase<UserBaseControls>.Instance.getChallengeMoves() <= 0)
                        {
                            ControlsBase<UserBaseControls>.Instance.setIsPlayingChallenge(false);
                            MainViews.Instance.ShowChallengeFail(true);
                        }
                        controller.StartBoomOneItem(this);
                        Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo();
                        MainViews.Instance.RefreshView();
                        return;
                    }
                    else {
                        MainViews.Instance.RefreshView();
                    }
                    // With no moves left after a miss the challenge ends as failed; challenge
                    // progress is saved on the next line either way.
                    if (ControlsBase<UserBaseControls>.Instance.getChallengeMoves() <= 0)
                    {
                        ControlsBase<UserBaseControls>.Instance.setIsPlayingChallenge(false);
                        MainViews.Instance.ShowChallengeFail(true);
                        Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo();
                    }
                    Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo();
                }
                // A value of 0 or less is not merged: the cell is cleared and the ready list
                // refreshed.
                if (num <= 0)
                {
                    controller.StartBoomOneItem(this);
                    MainViews.Instance.RefreshReadyList();
                    return;
                }
                // Both high-value records are updated before saving, so the saved state includes
                // the new value.
                ControlsBase<UserBaseControls>.Instance.CheckCurrentHighNum(num);
                ControlsBase<UserBaseControls>.Instance.checkHightNum(num);

                // Play model 1 saves the normal game; any other model saves the challenge game.
                if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 1)
                {
                    Util.Singleton<SaveDataControls>.Instance.SaveGameInfo();
                }
                else
                {
                    Util.Singleton<SaveDataControls>.Instance.SaveChallengeGameInfo();
                }
                MainViews.Instance.RefreshReadyList();
                // Marks this cell as the one the coming merge builds on.
                controller.mergeItem = this;
                // The new sprite and animations wait 0.3 seconds, the same delay the search below
                // uses.
                DOTween.Sequence().AppendInterval(0.3f).AppendCallback(() =>
                {
                    SetNumSprite(num);
                    ClickAnimation();
                    NumAnimation();
                });
            }

            // On a tap in challenge mode a target hit has already returned above, since num does
            // not change between the two checks, so this block only acts when the method is called
            // with isclick false; it counts the target, then wins or clears the cell.
            if (ControlsBase<UserBaseControls>.Instance.getPlayModel() == 2&& num == ControlsBase<UserBaseControls>.Instance.getchallengeTargetnum())
            {
                ControlsBase<UserBaseControls>.Instance.setchallengenum(ControlsBase<UserBaseControls>.Instance.getchallengenum() + 1);
                if (ControlsBase<UserBaseControls>.Instance.getchallengenum() >= ControlsBase<UserBaseControls>.Instance.getchallengeAllnum())
                {
                    ControlsBase<UserBaseControls>.Instance.setIsPlayingChallenge(false);
                    MainViews.Instance.ShowChallengeWin(true);
                    ControlsBase<UserBaseControls>.Instance.changeDayTaskCompleteInfo(ControlsBase<UserBaseControls>.Instance.getChallengeRewardNum() - 1, 1);
                    Util.Singleton<SaveDataControls>.Instance.SaveDayChallengeInfo();
                    ControlsBase<UserBaseControls>.Instance.setWeekNum(ControlsBase<UserBaseControls>.Instance.getWeekNum() + 1);
                    ControlsBase<UserBaseControls>.Instance.CheckWeekTaskCompleteInfo();
                    Util.Singleton<SaveDataControls>.Instance.SaveWeekChallengeInfo();
                    Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo();
                    GameController.instance.isOperation = false;
                    return;
                }
                controller.StartBoomOneItem(this);
                Util.Singleton<SaveDataControls>.Instance.SaveChallengeInfo();
                MainViews.Instance.RefreshView();
                return;
            }

            // After a tap the searches wait 0.3 seconds, matching the sprite update; without a tap
            // they run at once. FillSameItemsList always runs before FillBoomList.
            if (isclick)
            {
                DOTween.Sequence().AppendInterval(0.3f).AppendCallback(() =>
                {
                    controller.FillSameItemsList(this);
                    controller.FillBoomList(this);
                });
            }
            else
            {
                controller.FillSameItemsList(this);
                controller.FillBoomList(this);
            }

        }

    }

    /// <summary>
    /// Raises num by one with effects and a vibration; the combo count rises by one per merge,
    /// while a tap resets it to 0.
    /// </summary>
    public void MergeItem()
    {
        starAnimation();
        ControlsBase<UserBaseControls>.Instance.PlaySoundMerge();
        num = num + 1;
        ControlsBase<UserBaseControls>.Instance.checkHightNum(num);
        ControlsBase<UserBaseControls>.Instance.CheckCurrentHighNum(num);
        SetNumSprite(num);
        NumAnimation();
        ControlsBase<UserBaseControls>.Instance.addCombo();

        ControlsBase<AndroidControl>.Instance.PlayShock(50);
    }

    /// <summary>
    /// Spawns the star prefab on this cell and flies each child, started 0.1 seconds apart, to a
    /// point offset by row and column; children are destroyed on arrival and the bonus sound plays
    /// after 1.2 seconds. Nothing is spawned once five or more entries are ready.
    /// </summary>
    public void starAnimation()
    {
        if (MainViews.Instance.readyList.Count >= 5)
        {
            return;
        }

        GameObject star = Instantiate(Resources.Load<GameObject>("Prefabs/star"));
        star.transform.SetParent(transform);
        star.transform.localScale = new Vector3(1, 1, 1);
        star.transform.localPosition = new Vector3(0, 0, 0);
        int i = 0;
        foreach (Transform child in star.transform)
        {
            // Scale to 0 at once so each child grows from nothing.
            child.DOScale(new Vector3(0, 0, 0), 0);
            child.DOScale(new Vector3(1, 1, 1), 0.3f).OnComplete(() =>
            {
                // Target x grows as the column falls below 4 and y drops with each row: column 1,
                // row 2 gives (50 + 140 * 3, -220 - 140 * 2) = (470, -500).
                child.DOLocalMove(new Vector3(50 + 140 * (4 - itemColumn), -220 - 140 * itemRow, 0), 0.5f).OnComplete(() =>
                {
                    Destroy(child.gameObject);
                });

            }).SetDelay(i * 0.1f);
            i++;
        }

        DOTween.Sequence().AppendInterval(1.2f).AppendCallback(() =>
        {
            EazySoundManager.PlaySound(Resources.Load<AudioClip>("Audio/bonus"), ControlsBase<UserBaseControls>.Instance.getVolume());
        });
    }


    //加分效果
    public void NumAnimation()
    {
        // The popup is parented to effectTransform and placed at allPos[itemRow, itemColumn], so
        // it does not follow this cell; it is not destroyed here.
        GameObject nums = Instantiate(Resources.Load<GameObject>("Prefabs/numAnimation"));
        nums.transform.SetParent(MainViews.Instance.effectTransform);
        nums.transform.localScale = new Vector3(0.5f,0.5f, 0.5f);

        nums.transform.localPosition = GameController.instance.allPos[itemRow, itemColumn];

        // A missing sprite for this value leaves the prefab's own image.
        Sprite sp = Resources.Load<Sprite>("Texture/Game/Num/ocpviocn_" + num);
        if (sp != null)
        {
            nums.GetComponent<Image>().sprite = sp;
        }
    }

    public void ClickAnimation()
    {
        // Shrinks to half size over 0.3 seconds, then grows back, 0.6 seconds in all.
        transform.DOScale(0.5f, 0.3f).OnComplete(() =>
        {
            transform.DOScale(1f, 0.3f);
        });

    }


    /// <summary>
    /// Stores the value even when no sprite exists for it; then the old image stays.
    /// </summary>
    public void SetNumSprite(int num)
    {
        this.num = num;
        Sprite sp = Resources.Load<Sprite>("Texture/Game/Num/ocpviocn_" + num);
        if (sp != null)
        {
            this.GetComponent<Image>().sprite = sp;
        }

    }
    /// <summary>
    /// Records this cell in UserBaseControls while an "AddItem" collider is over it; the exit
    /// handler sets both back to -1, so -1 means no cell is targeted.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collidedObject)
    {
        if (collidedObject.tag.Equals("AddItem"))
        {
            higherSprite.SetActive(true);
            ControlsBase<UserBaseControls>.Instance.setTriggerItemRow(itemRow);
            ControlsBase<UserBaseControls>.Instance.setTriggerItemColumn(itemColumn);
        }
    }

    private void OnTriggerExit2D(Collider2D collidedObject)
    {
        if (collidedObject.tag.Equals("AddItem"))
        {
            higherSprite.SetActive(false);
            ControlsBase<UserBaseControls>.Instance.setTriggerItemRow(-1);
            ControlsBase<UserBaseControls>.Instance.setTriggerItemColumn(-1);
        }
    }

    public void AddExp(int allNum)
    {
        // Experience caps the value at 10 but score does not: num 12 with allNum 4 gives 10 * 10 *
        // 2 = 200 experience and 12 * 10 * 2 = 240 score.
        int cappedNum = num;

        if (cappedNum >= 10)
        {
            cappedNum = 10;
        }

        // An allNum of 2 gives 0, and fewer gives a negative amount.
        ControlsBase<UserBaseControls>.Instance.addExp(cappedNum * 10 * (allNum - 2));
    }

    public void AddScore(int allNum)
    {
        ControlsBase<UserBaseControls>.Instance.addScore(num * 10 * (allNum - 2));
    }


    /// <summary>
    /// Shows the same amount AddScore adds, floating 50 units up over 0.4 seconds before it is
    /// destroyed.
    /// </summary>
    public void ShowScore(int allnum)
    {
        GameObject scoreAnimation = Instantiate(Resources.Load<GameObject>("Prefabs/score"));
        scoreAnimation.transform.SetParent(MainViews.Instance.effectTransform);
        scoreAnimation.transform.localScale = new Vector3(1f, 1f, 1f);
        scoreAnimation.transform.localPosition = GameController.instance.allPos[itemRow, itemColumn];
        scoreAnimation.GetComponent<Text>().text = (num * 10 * (allnum - 2)).ToString();
        scoreAnimation.transform.DOLocalMoveY(scoreAnimation.transform.localPosition.y + 50, 0.4f).OnComplete(() =>
        {
            Destroy(scoreAnimation);
        });
    }
}

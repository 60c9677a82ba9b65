/*
 * Shows the player's level in a popup and grants diamonds as it closes: Close gives one, and
 * AdClick gives two from the first callback passed to ShowRwAd. Both paths spawn a diamond effect
 * under MainViews' effect transform, hide this popup and refresh the main view one second later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpExpViews : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Refresh()
    {
        this.expNumText.text = ControlsBase<UserBaseControls>.Instance.getLevel().ToString();
    }

    public void AdClick()
    {
        ControlsBase<AdControl>.Instance.ShowRwAd("1", delegate
        {
            MainViews.Instance.StopPropTip(false);
            GameObject diamondEffect = Instantiate(Resources.Load<GameObject>("Prefabs/diamondAnimation"));
            diamondEffect.transform.SetParent(MainViews.Instance.effectTransform);
            diamondEffect.transform.localScale = new Vector3(1f, 1f, 1f);
            diamondEffect.transform.localPosition = new Vector3(0f, 45f, 0f);
            ControlsBase<UserBaseControls>.Instance.addDiamond(2);
            gameObject.SetActive(false);
            // The one-second sequence is not tied to this object, so the refresh still runs after
            // the popup is deactivated above.
            DOTween.Sequence().AppendInterval(1f).AppendCallback(delegate
            {
                MainViews.Instance.RefreshView();
            });
            // Reports this reward to the Android side with a fixed label only on the ad path;
            // Close sends nothing.
            ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "激励-升级双倍钻石");
        }, delegate
        {
        }, delegate
        {
        });
    }

    public void Close()
    {
        MainViews.Instance.StopPropTip(false);
        GameObject diamondEffect = Instantiate(Resources.Load<GameObject>("Prefabs/diamondAnimation"));
        diamondEffect.transform.SetParent(MainViews.Instance.effectTransform);
        diamondEffect.transform.localScale = new Vector3(1f, 1f, 1f);
        diamondEffect.transform.localPosition = new Vector3(0f, 45f, 0f);
        // Closing without the ad grants 1 diamond, half the ad path's 2.
        ControlsBase<UserBaseControls>.Instance.addDiamond(1);
        gameObject.SetActive(false);
        DOTween.Sequence().AppendInterval(1f).AppendCallback(delegate
        {
            MainViews.Instance.RefreshView();
        });
    }

    public Text expNumText;
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup of a lost challenge.
/// </summary>
public class ChallengeFailViews : MonoBehaviour
{
    public Text num;

    // How far the challenge got.
    public void Refresh()
    {
        num.text = ControlsBase<UserBaseControls>.Instance.getchallengenum() + "/" + ControlsBase<UserBaseControls>.Instance.getchallengeAllnum();
    }

    // Back to the challenge list, as ChallengeWinViews does after a reward.
    public void BackBtn()
    {
        MainViews.Instance.StopPropTip(false);
        MainViews.Instance.ShowChallengeViews();
        gameObject.SetActive(false);
    }
}

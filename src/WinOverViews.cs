using UnityEngine;

/// <summary>
/// Both hide this popup and clear the completion flag; Home then goes home, Replay starts a new game.
/// </summary>
public class WinOverViews : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ClickHome()
    {
        gameObject.SetActive(false);
        ControlsBase<UserBaseControls>.Instance.setHasComplect(false);
        MainViews.Instance.BackHome();
    }

    public void ClickRePlay()
    {
        gameObject.SetActive(false);
        ControlsBase<UserBaseControls>.Instance.setHasComplect(false);
        MainViews.Instance.RePlay();
    }
}

using UnityEngine;

/// <summary>
/// Home and replay currently do the same thing: hide this popup and clear the completion flag.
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
        base.gameObject.SetActive(false);
        ControlsBase<UserBaseControls>.Instance.setHasComplect(false);
    }

    public void ClickRePlay()
    {
        base.gameObject.SetActive(false);
        ControlsBase<UserBaseControls>.Instance.setHasComplect(false);
    }
}

/// <summary>
/// Shows the rewarded and interstitial ads through the Android side.
/// </summary>
public class AdControl : ControlsBase<AdControl>
{
    // reward runs only when the ad was watched to the end, else fail; close runs after either.
    public void ShowRwAd(string id, AndroidControl.Callback reward, AndroidControl.Callback fail, AndroidControl.Callback close)
    {
        Show("ShowRwAd", id, reward, fail);
        close();
    }

    public void ShowIntAd(string id, AndroidControl.Callback close, AndroidControl.Callback fail)
    {
        Show("ShowIntAd", id, close, fail);
    }

    private void Show(string func, string id, AndroidControl.Callback done, AndroidControl.Callback fail)
    {
        bool shown = false;
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc(func, id, () => { shown = true; });
        if (shown)
        {
            done();
        }
        else
        {
            fail();
        }
    }
}

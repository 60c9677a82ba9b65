using UnityEngine;

public class PropTipViews : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClose()
    {
        this.gameObject.SetActive(false);
        // Closing the hint clears the shown flag and restarts its 15-second count.
        MainViews.Instance.isPropTip = false;
        MainViews.Instance.porpTipTime = 0;
        MainViews.Instance.CheckPropTip();
    }

    public void TryDoit()
    {
        this.gameObject.SetActive(false);
        // The hint's action opens the hammer tool. That tool pauses the hint timer until it is
        // closed.
        MainViews.Instance.HammmerProp();
        MainViews.Instance.isPropTip = false;
    }
}

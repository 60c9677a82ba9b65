using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 游戏激励视频按钮
/// </summary>
public class AdGameObject : MonoBehaviour
{

    public AdGameObject()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}

[System.Serializable]
public class RandomAdIn : MonoBehaviour
{
    public int random;
    /// <summary>
    /// Hides the inherited Object.name; the event label uses this field, not the GameObject's name.
    /// </summary>
    public string name = string.Empty;

    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            AdIn();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 插屏广告
    /// </summary>
    public void AdIn()
    {
        int num = UnityEngine.Random.Range(0, 100);
        // Range(0, 100) yields 0 to 99, so random is the percent chance to skip. A value of 30
        // skips 30 percent of clicks, 0 never skips, and 100 or more always skips.
        if (num < random)
        {
            return;
        }
        // The event is sent before the ad is requested.
        ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "插屏-" + name);

        ControlsBase<AdControl>.Instance.ShowIntAd("1",
                () => {
                },
                () => {
                });
    }
}

using UnityEngine;
using Util;

/// <summary>
/// Thin wrapper over PlayerPrefs; nothing here calls Save, so writes reach disk only when Unity
/// flushes them.
/// </summary>
public class LocalDataManager:Singleton<LocalDataManager> {

    protected override void Init()
    {
      
    }

    /// <summary>
    /// 获取本地字符
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public string getStringValue(string key, string defaultVal)
    {
        // The default is passed to PlayerPrefs, which returns it when the key is absent.
        return PlayerPrefs.GetString(key, defaultVal);
    }

    /// <summary>
    /// 设置本地值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public void setStringValue(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }


    /// <summary>
    /// 获取本地int
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public int getIntValue(string key, int defaultVal)
    {

        // Returns defaultVal only when the key is missing, not when it holds zero.
        return PlayerPrefs.GetInt(key, defaultVal);

    }

    /// <summary>
    /// 设置本地int
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public void setIntValue(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }


    /// <summary>
    /// 获取本地float
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public float getFloatValue(string key, float defaultVal)
    {
        return PlayerPrefs.GetFloat(key, defaultVal);

    }

    /// <summary>
    /// 设置本地float
    /// </summary>
    /// <param name="key"></param>
    public void setFloatValue(string key, float val)
    {
        // Stored as a float under its own key; reading it as int or string gives that getter's
        // default.
        PlayerPrefs.SetFloat(key, val);
    }


    /// <summary>
    /// 获取本地bool
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultVal"></param>
    /// <returns></returns>
    public bool getBoolValue(string key, bool defaultVal)
    {

        // The default is turned into 1 or 0 so a missing key yields defaultVal.
        int reVal = 0;

        if (defaultVal) reVal = 1;

        reVal = PlayerPrefs.GetInt(key, reVal);

        // Only a stored 1 reads as true; any other stored int, such as 2 or -1, reads as false.
        if (reVal == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 设置本地bool
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public void setBoolValue(string key, bool val)
    {
        // Stored as 1 for true and 0 for false, matching what getBoolValue expects.
        int reVal = 0;
        if (val) reVal = 1;
        PlayerPrefs.SetInt(key, reVal);
    }
}

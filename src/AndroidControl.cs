using UnityEngine;

/// <summary>
/// Calls the Android activity: analytics, ads and vibration.
/// </summary>
public class AndroidControl : ControlsBase<AndroidControl>
{
    public delegate void Callback();

    private AndroidJavaObject activity;

    private AndroidJavaObject Activity
    {
        get
        {
            if (activity == null)
            {
                activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }
            return activity;
        }
    }

    // Analytics events and the player's level.
    public void CallAndroidUseToolsFunc(string func, string param)
    {
        Activity.Call(func, param);
    }

    // The callback runs when the activity answers yes.
    public void CallAndroidFunc(string func, string param, Callback callback)
    {
        if (Activity.Call<bool>(func, param))
        {
            callback();
        }
    }

    // Vibrates only with the vibration setting on.
    public void PlayShock(int ms)
    {
        if (ControlsBase<UserBaseControls>.Instance.getShake() == 1)
        {
            Activity.Call("PlayShock", ms);
        }
    }
}

using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LoadingViews : MonoBehaviour
{
    private bool m_IsOver = false;
    private bool m_IsTOver = false;
    private float m_deltaTime;
    private bool mIsLoad = false;
    private float timeCounter = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Both controllers are initialised here, before the three-second delay, so the saved data
        // is ready by the time the main scene opens.
        ControlsBase<UserBaseControls>.Instance.Init();
        Util.Singleton<SaveDataControls>.Instance.InitData();
        // The scene switch is delayed by three seconds, which keeps the loading screen visible for
        // at least that long.
        Invoke("LoadScene", 3f);
    }

    public void LoadScene()
    {
        SceneManager.LoadScene("MainGame");
    }

    // Update is called once per frame
    void Update()
    {
        m_deltaTime += Time.deltaTime;
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="sceneName">场景名称</param>
    /// <returns>异步操作</returns>
    public AsyncOperation LoadSceneAsync(string sceneName)
    {
        // 异步加载场景
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        return async;
    }
}

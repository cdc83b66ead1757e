/*
 * Persistent bootstrap object. Awake registers the scene controller and window tool, sets the
 * window title, frame rate, logging and full-screen mode, and keeps the object across scene loads.
 * Start waits for the audio list when audio was installed, then loads SceneName. Pressing F4 sets
 * a flag in Update that LateUpdate turns into one ModifyResolution dispatch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using SELBETO;

public class GameRoot : MonoBehaviour
{
    public string SceneName = "Start";
    public int Frame = 60;
    public bool ShowLog;
    public bool DefaultFullScreen = true;
    /// <summary>
    /// Set by GameInstall.InstallAudio and read in Start.
    /// </summary>
    public static bool audioLoad;
    WinTools WinTools;
    /// <summary>
    /// 场景切换控制器
    /// </summary>
    ISceneController sceneController;
    private const string AUDIO_LIST = "AudioList.txt";

    private void Awake()
    {
        SimpleContext.Regist<ISceneController>(SceneController.Instance);
        sceneController = SimpleContext.Get<ISceneController>();

        WinTools = new WinTools();
        SimpleContext.Regist<WinTools>(WinTools);
        WinTools.SetWindowText("台风防御预案演示与推演系统");
        // Keeps this object alive through the scene change that Start triggers.
        DontDestroyOnLoad(this);

        Application.targetFrameRate = Frame;
        UnityEngine.Debug.unityLogger.logEnabled = ShowLog;
        if (DefaultFullScreen)//设置全屏幕
        {
            Util.FullScreen( true);
        }else
        {
            Util.FullScreen(false);
        }
    }

    IEnumerator Start()
    {
        if (audioLoad)
        {
            // SceneName is loaded only after the list has finished loading.
            yield return SimpleContext.Get<IAudioLoader>().LoadAsynFest(AUDIO_LIST);
        }
        sceneController.LoadScene(SceneName);
    }

    bool isSetScreen ;
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.F4))
        {
            UnityEngine.Debug.Log("Change screen");
            isSetScreen = true;
        }
    }

    private void LateUpdate()
    {
        if(isSetScreen)
        {
            // The flag is cleared right after dispatch, so each F4 press sends exactly one
            // message.
            ManagerCenter.Dispatch(GameEvent.ModifyResolution, EventTag.Global, "F4");
            isSetScreen = false;
        }
    }
}

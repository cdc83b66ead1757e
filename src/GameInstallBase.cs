/*
 * Base MonoBehaviour that registers the framework services into SimpleContext and starts the UI
 * during Awake, in a fixed order: touch input, file access rooted at StreamingAssets, the resource
 * loader (initialised right after registration), the UI mode plus initial data and two window
 * loads, the wait page, and the camera manager. Update then forwards each frame to the touch
 * handler. Every step is a virtual method, so a subclass can replace one without touching the
 * rest.
 */
using UnityEngine;
using SELBETO;
using UnityEngine.EventSystems;

/// <summary>
/// 游戏实例化基类
/// </summary>
public class GameInstallBase : MonoBehaviour
{
    protected const string AUDIO_ROOT_PATH = "Audios/Bundles/";
    protected ITouchEvent touchEvent;
    protected virtual void Awake()
    {
        InstallTouchEvent();
        InstallFileOperation();
        InstallResLoad();
        InstallUIManager();
        InstallProgressBar();
        InstallCameraManager();
    }

    //用于事件的穿透
    protected virtual void Update()
    {
        // Null when a subclass overrides InstallTouchEvent without assigning it; polling is then
        // skipped.
        if (touchEvent != null)
        {
            touchEvent.OnUpdate();
        }
    }

    #region  框架相关组件的安装,如出问题，可以重写其中一个方法，进行针对性修复

    /// <summary>
    /// TouchEvent的安装
    /// </summary>
    protected virtual void InstallTouchEvent()
    {
        SimpleContext.Regist<ITouchEvent>(new MouseTouch());
        // Cached here so Update polls the handler that was just registered.
        touchEvent = SimpleContext.Get<ITouchEvent>();
    }

    /// <summary>
    /// 文件操作的安装
    /// </summary>
    protected virtual void InstallFileOperation()
    {
        SimpleContext.Regist<IFileOperation>(new SystemFileOperation(PathUtil.GetStreamingAssetsPath()));
    }

    /// <summary>
    /// 资源加载的安装
    /// </summary>
    protected virtual void InstallResLoad()
    {
        SimpleContext.Regist<IResLoad>(MonoSingleton<LoxodonResMgr>.Instance);
        SimpleContext.Get<IResLoad>().Initial();
    }

    /// <summary>
    /// UI管理器安装
    /// </summary>
    protected virtual void InstallUIManager()
    {
        //UI管理器模式设置
        UIMgr.Instance.SetUIMode(UIMgr.UIModeType.UI2D);
        ManagerCenter.Dispatch(AreaCode.UI, UIView.INITDATA, "UI");
        ManagerCenter.Dispatch(AreaCode.UI, EventString.LoadWindow, UIWindowName.VidoeListWindow);
        ManagerCenter.Dispatch(AreaCode.UI, EventString.LoadWindow, UIWindowName.VideoPlaneWindow);
    }
    /// <summary>
    /// 加载进度条
    /// </summary>
    protected virtual void InstallProgressBar()
    {
        GameObject waitPage = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/Common/WaitPage"));
        if (waitPage == null)
        {
            Debug.LogError("加载进度条Prefab失败，请检查路径！");
        }

        // IProgressBar is fetched from SimpleContext; this class never registers it.
        SimpleContext.Get<IProgressBar>().Show();
    }

    /// <summary>
    /// 安装相机Manager
    /// </summary>
    protected virtual void InstallCameraManager()
    {
        CameraControlManager.Instance.OnInit();
    }
    #endregion
}

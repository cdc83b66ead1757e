/*
 * Pop-up window that lists videos. UpdateView takes a List<VideoInfo> as its UI data and clones a
 * hidden thumbnail button template once per entry. Each clone is labelled, its click dispatches
 * the video path to the video plane module, and its thumbnail sprite loads asynchronously. Showing
 * the window enables the main camera and announces the pop-up; hiding or disposing destroys every
 * clone and disables the camera. The camera is looked up in UpdateView, so UpdateView must have
 * run before ShowView or HideView.
 */
using DG.Tweening;
using SELBETO;
using SELBETO.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 视频列表面板
/// </summary>
[CustomUIClass("VideoListWindow", typeof(VideoListWindow))]
public class VideoListWindow : CommonUIBase
{
    IImageOperation imageOperation;//异步加载图片资源操作
    private Camera mainCam;
    Transform btn_thumb;
    string imagePath = "";

    /// <summary>
    /// Every clone made by CreatePanel, kept so Clear can destroy them.
    /// </summary>
    List<GameObject> panelList = new List<GameObject>();

    public VideoListWindow()
    {
        UIDisType.mUIViewType = UIViewType.PopUp;
        UIDisType.mUIViewMode = UIViewMode.Simple;
        UIDisType.mUIPierceType = UIPierceType.PierceLess;

        // Resolved in the constructor, so IImageOperation must be registered in SimpleContext
        // before this window is created.
        imageOperation = SimpleContext.Get<IImageOperation>();
    }

    public override void InitView()
    {
        base.InitView();
        //获取图片加载路径
        imagePath = PathUtil.GetStreamingAssetsPath();
        btn_thumb = Util.FindChildTrans(UIObject, ComponentName.btn_thumb);

        RegistButtonClickEvent(ComponentName.btn_back, (GameObject)=> { HideSelf(null); });
    }

    public override void ShowView(Action _action = null)
    {
        base.ShowView(_action);
        //相机控制
        mainCam.enabled = true;
        //弹窗执行，UI地面效果取消
        ManagerCenter.Dispatch(AreaCode.UI, EventString.ExePopWindowSucc, null);
    }

    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        mainCam.enabled = false;
        ManagerCenter.Dispatch(AreaCode.UI, EventString.ClosePopWindowSucc, null);
        Clear();
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        List<VideoInfo> videoInfos = UIData as List<VideoInfo>;
        // Panels are appended, not replaced; earlier clones stay until HideView or Dispose runs
        // Clear.
        CreatePanelList(videoInfos);

        if (mainCam == null)
        {
            mainCam = Camera.main;
        }
    }

    #region 私有方法

    /// <summary>
    /// 创建面板
    /// </summary>
    public void CreatePanelList(List<VideoInfo> videoInfos)
    {
        // A null list, or UI data that is not a List<VideoInfo> (the as cast then yields null),
        // creates nothing.
        if (videoInfos == null)
        {
            return;
        }
        foreach (var videoInfo in videoInfos)
        {
            CreatePanel(videoInfo);
        }
    }

    /// <summary>
    /// 创建单张图片UI
    /// </summary>
    protected void CreatePanel(VideoInfo _videoInfo)
    {
        //缩略图
        GameObject _imgPanel = GameObject.Instantiate(btn_thumb.gameObject);
        panelList.Add(_imgPanel);
        _imgPanel.gameObject.SetActive(true);
        _imgPanel.transform.SetParent(btn_thumb.parent);
        _imgPanel.transform.localScale = Vector3.one;

        // 图片名称显示
        _imgPanel.GetComponentInChildren<Text>().text = _videoInfo.Name;

        //点击缩略图事件
        _imgPanel.GetComponent<Button>().onClick.AddListener(() =>
        {
            ManagerCenter.Dispatch(ModuleCode.VideoPlaneWindowModule, EventCode.ShowVideo, new MessageData<object, object>(EventString.VideoPath, _videoInfo.Path));
        });

        // Thumb is appended directly to the StreamingAssets path with no separator added. The
        // coroutine runs on the UIManager singleton, and its callback sets the clone's Image_Thumb
        // sprite.
        IEnumerator iEnumerator = imageOperation.LoadAsynSprite(imagePath + _videoInfo.Thumb, null, (s) =>
        {
            Util.FindChildTrans(_imgPanel, "Image_Thumb").GetComponent<Image>().sprite = s;
        });
        MonoSingleton<UIManager>.Instance.StartCoroutine(iEnumerator);
    }


    /// <summary>
    /// 清除
    /// </summary>
    private void Clear()
    {
        foreach (GameObject item in panelList)
        {
            GameObject.Destroy(item);
        }
        panelList.Clear();
        mainCam.enabled=false;
        GC.Collect();
    }

    public override void Dispose()
    {
        base.Dispose();
        Clear();
    }

    #endregion
}

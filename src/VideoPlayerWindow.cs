/*
 * Video player window that drives an IVideoController taken from SimpleContext. InitView wires the
 * buttons and slider to the controller and installs callbacks through which the controller pushes
 * position and time back into the slider and time label. UpdateView re-initialises the controller
 * and stores the path; ShowView forces full screen and appends Play to the show callback. Clicking
 * the video area pauses, the play button resumes, and hiding or disposing closes the controller.
 */
using SELBETO;
using SELBETO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 视频播放器
/// </summary>
[CustomUIClass("VideoPlayerWindow", typeof(VideoPlayerWindow))]
public class VideoPlayerWindow : CommonUIBase
{

    /// <summary>
    /// 视频路径
    /// </summary>
    private string _videoPath = string.Empty;

    /// <summary>
    /// 全屏按钮
    /// </summary>
    private GameObject btn_fullscreen;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private GameObject btn_close;

    /// <summary>
    /// 播放按钮
    /// </summary>
    private GameObject btn_play;

    /// <summary>
    /// 暂停按钮
    /// </summary>
    private GameObject btn_pause;

    /// <summary>
    /// 拖曳器
    /// </summary>
    private Slider slider;

    /// <summary>
    /// 时间文本
    /// </summary>
    private Text timeLabel;

    /// <summary>
    /// 是否为全屏
    /// </summary>
    private bool isFullScreen;

    /// <summary>
    /// 偏移最小值
    /// </summary>
    private Vector2 offsetMin;
    /// <summary>
    /// 偏移最大值
    /// </summary>
    private Vector2 offsetMax;

    /// <summary>
    /// 窗口RectTransform
    /// </summary>
    private RectTransform windowRect;

    //视频控制器
    private IVideoController videoContoller;

    /// <summary>
    /// 播放失败提示
    /// </summary>
    private GameObject warningText;

    public VideoPlayerWindow() : base()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.SingleInstantiate;
        UIDisType.mUIPierceType = UIPierceType.UnPierce;
        videoContoller = SimpleContext.Get<IVideoController>();
    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    public override void InitView()
    {
        base.InitView();
        windowRect = UIObject.GetComponent<RectTransform>();
        isFullScreen = false;
        // The prefab's offsets are saved so FullScreen(false) can restore the windowed layout.
        offsetMin = windowRect.offsetMin;
        offsetMax = windowRect.offsetMax;

        GameObject _panel = videoContoller.GetVideoPanel(UIObject);
        warningText = Util.FindChildTrans(UIObject, "warning_text").gameObject;
        btn_close = Util.FindChildTrans(UIObject, "btn_close").gameObject;
        btn_play = Util.FindChildTrans(UIObject, "btn_play").gameObject;
        btn_pause = Util.FindChildTrans(UIObject, "btn_pause").gameObject;
        btn_fullscreen = Util.FindChildTrans(UIObject, "btn_fullscreen").gameObject;

        slider = UIObject.GetComponentInChildren<Slider>();
        timeLabel = Util.FindChildTrans(UIObject, "TimeText").GetComponent<Text>();

        RegistButtonClickEvent(btn_close, (p) =>
        {
            HideSelf(null);
        });

        RegistButtonClickEvent(btn_pause, (p) =>
        {
            videoContoller.OnPause();
        });

        RegistButtonClickEvent(btn_fullscreen, OnFullScreenClick);

        RegistButtonClickEvent(_panel, OnPanelClick);

        RegistButtonClickEvent(btn_play, OnPlayClick);

        // The slider value is sent as a seek both when a drag begins and when it ends.
        RegistButtonEvent("Slider", EventTriggerType.BeginDrag, (p) =>
        {
            videoContoller.OnSeek(slider.value);
        });

        RegistButtonEvent("Slider", EventTriggerType.EndDrag, (p) =>
        {
            videoContoller.OnSeek(slider.value);
        });

        // Assigned rather than added, so these replace whatever the shared controller held;
        // Dispose sets them back to null.
        videoContoller.OnMediaPositionChanged = new UnityEngine.Events.UnityAction<float>((o) => { slider.value = o; });

        videoContoller.OnMediaTimeChanged = new UnityEngine.Events.UnityAction<long>((o) =>
        {
            // The media length is read on each time update and formatted like the current time,
            // e.g. "01:05/03:20".
            timeLabel.text = GetVideoTimeText(o) + "/" + GetVideoTimeText(videoContoller.GetMediaLength);
        });
    }

    public override void Dispose()
    {
        videoContoller.OnClose();
        videoContoller.OnMediaPositionChanged = null;
        videoContoller.OnMediaTimeChanged = null;
        base.Dispose();
    }
    public override void ShowView(Action _action = null)
    {
        // Play is appended to the caller's callback so it runs when the base class invokes it;
        // every show starts full screen whatever the earlier state.
        _action += Play;
        isFullScreen = true;
        FullScreen(isFullScreen);
        base.ShowView(_action);
    }

    /// <summary>
    /// 界面隐藏
    /// </summary>
    /// <param name="_action">回调</param>
    public override void HideView(Action _action = null)
    {
        videoContoller.OnClose();
        // Sets the playing look for the next show: play button scaled to zero, slider visible but
        // disabled until Play enables it.
        btn_play.transform.localScale = Vector3.zero;
        slider.enabled = false;
        slider.transform.localScale = Vector3.one;
        base.HideView(_action);
    }

    //界面数据更新
    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        videoContoller.OnInit();
        if (_uiData != null)
        {
            _videoPath = _uiData.ToString();
        }
        Debug.Log("视频文件夹path： " + _videoPath);

    }

    /// <summary>
    /// 全屏
    /// </summary>
    private void FullScreen(bool _fullscreen)
    {
        if (_fullscreen)
        {
            // Zero offsets make the rect match its anchors; the else branch puts back the offsets
            // saved in InitView.
            windowRect.offsetMin = Vector2.zero;
            windowRect.offsetMax = Vector2.zero;
        }
        else
        {
            windowRect.offsetMin = offsetMin;
            windowRect.offsetMax = offsetMax;
        }
    }

    public override void Update()
    {
        base.Update();
        videoContoller.OnUpdate();
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    private string GetVideoTimeText(float _time)
    {
        // The time is taken in milliseconds; this is whole minutes.
        float times = Mathf.Floor(_time / 1000 / 60);
        // This is the remaining whole seconds within the minute.
        float seconds = Mathf.Floor((_time / 1000) % 60);

        // Example: 125000 ms gives 2 minutes and floor(125 % 60) = 5 seconds; values below 10 get
        // a leading 0 by string concatenation, giving "02:05", while from 10 up "#" prints the
        // number as is.
        string m;
        if (times < 10)
            m = 0 + times.ToString("0");
        else
            m = times.ToString("#");

        string s;
        if (seconds < 10)
            s = 0 + seconds.ToString("0");
        else
            s = seconds.ToString("#");

        return String.Format("{0}:{1}", m, s);
    }

    private void OnFullScreenClick(object p)
    {
        // FullScreen gets the new state before the flag flips; from full screen, a click restores
        // the saved offsets and leaves isFullScreen false.
        FullScreen(isFullScreen == false);
        isFullScreen = isFullScreen == false;
    }

    private void OnPanelClick(object p)
    {
        // Pausing applies only while playing; the play button appears and the slider is disabled
        // and scaled to zero so it cannot be dragged.
        if (videoContoller.IsPlaying)
        {
            videoContoller.OnPause();
            btn_play.transform.localScale = Vector3.one;
            slider.enabled = false;
            slider.transform.localScale = Vector3.zero;
        }
    }

    private void OnPlayClick(object p)
    {
        if (videoContoller.IsPause)
        {
            bool bo = videoContoller.OnPlay();

            btn_play.transform.localScale = Vector3.zero;
            slider.enabled = true;
            slider.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 播放视频片段，全屏
    /// </summary>
    private void Play()
    {
        // Without a path nothing is opened; otherwise the slider is enabled only when the
        // controller reports that opening succeeded.
        if (string.IsNullOrEmpty(_videoPath))
        {
            Debug.LogWarning("视频文件夹为空，请检查!");
            return;
        }

        if (videoContoller.OnOpenAndPlay(_videoPath))
        {
            slider.enabled = true;
            slider.transform.localScale = Vector3.one;
        }
    }
}

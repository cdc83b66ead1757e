/*
 * Drives an annotation panel. It finds its toggles and buttons by child name and wires brush
 * color, brush size, pencil, arrow, undo, capture and click-to-add-note actions to the shared
 * NoteController, and it keeps a Painter bound to PainterImage. Pencil, arrow, undo and capture
 * are gated by isActive, which starts false, is set only through SetBtnActive when ImageShowWinow
 * raises CallBackImageSaveAction, and is cleared by the close handler. InitView must run before
 * the other members, because it fills every field they use. ShowView opens the controller,
 * HideView closes it and turns every toggle off, and Dispose releases the painter and the event
 * subscription.
 */
using SELBETO;
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 批注功能
/// </summary>
[CustomUIClass("NoteControlWindow", typeof(NoteControlWindow))]
public class NoteControlWindow : CommonUIBase
{
    private ImageManagerController imageMgrController;  //图片笔记管理器
    private NoteController noteContorller;  //ui笔记控制器
    private Painter painter;    //画笔
    private Image painterImage; //画笔图片

    private Toggle _Toggle_Color_0;
    private Toggle _Toggle_Color_1;
    private Toggle _Toggle_Color_2;
    private Toggle _Toggle_Color_3;

    private Toggle _Toggle_Size_0;
    private Toggle _Toggle_Size_1;
    private Toggle _Toggle_Size_2;
    private Toggle _Toggle_Size_3;

    private Toggle _pencilToggle;
    private Toggle _arrowToggle;

    private Transform NoteClickBg;      //ui笔记layer 的旧的背景图
    private Transform NotePanelBg;      //模型打标签的背景遮罩

    private Transform ModelNoteControlBar;  //背景遮罩

    private GameObject colorSizePanel;

    /// <summary>
    /// While false, the pencil, arrow, undo and capture handlers return without touching the
    /// controller; brush color, brush size and background clicks are not gated by it.
    /// </summary>
    private bool isActive;  //是否可以被操作--混合与单体的超过1的数量时限制
    public NoteControlWindow()
    {
        //默認关闭所有的按钮的物理碰撞事件
        isActive = false;

        // Subscribed here and removed in Dispose; without the removal a disposed window would keep
        // receiving the callback.
        ImageShowWinow.CallBackImageSaveAction += SetBtnActive;     //当前的按钮激活状态与图片预览界面的关闭打开关联
    }

    /// <summary>
    /// Turning toggles off fires their onValueChanged listeners: the color and size listeners
    /// ignore false, while pencil and arrow, if isActive is still true, call CloseBrush or
    /// CloseArrow and hide the color/size panel.
    /// </summary>
    private void Reset()
    {
        _Toggle_Color_0.isOn = false;
        _Toggle_Color_1.isOn = false;
        _Toggle_Color_2.isOn = false;
        _Toggle_Color_3.isOn = false;

        _Toggle_Size_0.isOn = false;
        _Toggle_Size_1.isOn = false;
        _Toggle_Size_2.isOn = false;
        _Toggle_Size_3.isOn = false;

        _pencilToggle.isOn = false;
        _arrowToggle.isOn = false;
    }


    private void SetToggleEvent(Toggle _t, UnityAction<bool> _action)
    {
        _t.onValueChanged.AddListener(_action);
    }
    /// <summary>
    /// The color is read from the toggle's child Image named Color each time the toggle turns on,
    /// so recoloring that image changes the brush color with no code change; turning the toggle off
    /// does nothing.
    /// </summary>
    private void SetBrushColorEvent(Toggle _t)
    {
        SetToggleEvent(_t, (o) =>
        {
            if (o)
            {
                Image _colorImage = Util.FindChildTrans(_t.gameObject, "Color").GetComponent<Image>(); ;
                Debug.Log(_colorImage.color);
                noteContorller.SetBrushColor(_colorImage.color);
            }
        });
    }

    /// <summary>
    /// Only the on transition applies the size, so deselecting a size leaves the brush size
    /// unchanged.
    /// </summary>
    private void SetBrushSize(Toggle _t, int _sizeIndex)
    {
        SetToggleEvent(_t, (o) =>
        {
            if (o)
            {
                noteContorller.SetBrushSize(_sizeIndex);
            }
        });
    }

    public override void InitView()
    {
        base.InitView();

        noteContorller = NoteController.Instance;
        imageMgrController = SimpleContext.Get<ImageManagerController>();

        //初始化待用的ui层

        NoteClickBg = Util.FindChildTrans(UIObject, "BzClick");
        NotePanelBg = Util.FindChildTrans(UIObject, "NotePanelBgImage");

        ModelNoteControlBar = Util.FindChildTrans(UIObject, "ModelNoteControlBar");

        colorSizePanel = Util.FindChildTrans(UIObject, "ColorSizePanel").gameObject;
        // Hidden until the pencil or arrow toggle turns on; each of those handlers sets it to the
        // toggle's new value, so the last one changed decides whether it is visible.
        colorSizePanel.SetActive(false);


        painterImage = Util.FindChildTrans(UIObject, "PainterImage").GetComponent<Image>();

        RegistButtonClickEvent("CloseButton", delegate { ManagerCenter.Dispatch(EventKey.NoticeShowModelWin, "ShowView", "MenuCanvas"); });

        _Toggle_Color_0 = Util.FindChildTrans(UIObject, "Color_0").GetComponent<Toggle>();
        _Toggle_Color_1 = Util.FindChildTrans(UIObject, "Color_1").GetComponent<Toggle>();
        _Toggle_Color_2 = Util.FindChildTrans(UIObject, "Color_2").GetComponent<Toggle>();
        _Toggle_Color_3 = Util.FindChildTrans(UIObject, "Color_3").GetComponent<Toggle>();

        SetBrushColorEvent(_Toggle_Color_0);
        SetBrushColorEvent(_Toggle_Color_1);
        SetBrushColorEvent(_Toggle_Color_2);
        SetBrushColorEvent(_Toggle_Color_3);




        _Toggle_Size_0 = Util.FindChildTrans(UIObject, "Size_0").GetComponent<Toggle>();
        _Toggle_Size_1 = Util.FindChildTrans(UIObject, "Size_1").GetComponent<Toggle>();
        _Toggle_Size_2 = Util.FindChildTrans(UIObject, "Size_2").GetComponent<Toggle>();
        _Toggle_Size_3 = Util.FindChildTrans(UIObject, "Size_3").GetComponent<Toggle>();

        // Sizes grow by two per step, so Size_0 selects 3 and Size_2 selects 7.
        SetBrushSize(_Toggle_Size_0, 3);
        SetBrushSize(_Toggle_Size_1, 5);
        SetBrushSize(_Toggle_Size_2, 7);
        SetBrushSize(_Toggle_Size_3, 9);

        _pencilToggle = Util.FindChildTrans(UIObject, "PencilToggle").GetComponent<Toggle>();
        // While isActive is false the toggle's state can still change, but no tool is opened or
        // closed and the panel is left as it is.
        _pencilToggle.onValueChanged.AddListener((o) =>
        {
            if (!isActive)
            {
                return;
            }

            if (o)
            {
                noteContorller.OpenBrush();
            }
            else
            {
                noteContorller.CloseBrush();
            }
            colorSizePanel.SetActive(o);
        });
        _arrowToggle = Util.FindChildTrans(UIObject, "ArrowToggle").GetComponent<Toggle>();
        _arrowToggle.onValueChanged.AddListener((o) =>
        {
            if (!isActive)
            {
                return;
            }

            if (o)
            {
                noteContorller.OpenArrow();
            }
            else
            {
                noteContorller.CloseArrow();
            }

            colorSizePanel.SetActive(o);
        });

        RegistButtonClickEvent("Button_Undo", (p) =>
        {
            if (!isActive)
            {
                return;
            }
            noteContorller.Undo();
        });


        // Closes the controller and clears isActive, so the tools stay inert until
        // CallBackImageSaveAction next passes true, then asks for the NoteBar view.
        RegistButtonClickEvent("CloseButton", (p) =>
        {
            noteContorller.Close();
            isActive = false;
            ManagerCenter.Dispatch(EventKey.NoticeShowModelWin, "ShowView", "NoteBar");
        });
        RegistButtonClickEvent("Button_Capture", (p) =>
        {
            if (!isActive)
            {
                return;
            }
            //保存图片
            ImageManager.Instance.Capture(null, true, (o) =>
            {
                if (DialogUtil.Save(ImageUtil.TextureToJPG(o.texture), Application.persistentDataPath))
                {
                    noteContorller.Clear();
                }
            });
        });




        Transform _trans = Util.FindChildTrans(UIObject, "Button_Papers");
        // Hidden only if present, so a missing Button_Papers child is tolerated.
        if (_trans != null)
        {
            _trans.gameObject.SetActive(false);
        }



        //自动添加背景
        RegistButtonEvent("Button_BigBg", SELBETO.EventTriggerType.PointerClick, (p) =>
         {
             PointerEventData _oriEventData = (p as SELBETO.EventData).Eventdata as PointerEventData;
             Vector3 _v = Vector3.zero;
             // Converts the screen-space click, whose origin is bottom-left, into an offset from
             // the screen centre: on 1920x1080 a click at (100, 900) gives (-860, 360).
             // Screen.width / 2 is integer division, so an odd width of 1921 also uses 960.
             _v.x = _oriEventData.position.x - Screen.width / 2;
             _v.y = _oriEventData.position.y - Screen.height / 2;
             noteContorller.AddNote(NotePanelBg.gameObject.transform, _v);

         });

        // Created last, after PainterImage was found; Dispose releases it.
        painter = new Painter(painterImage);
    }
    /// <summary>
    /// 打开后才会有画笔画图
    /// </summary>
    public override void ShowView(Action _action = null)
    {
        // Opening the controller here ties drawing to the window being shown; HideView closes it
        // again.
        noteContorller.Open();

        base.ShowView(_action);
        if (painterImage == null)
        {
            Debug.LogError("图片为空=======");
        }
    }

    public override void HideView(Action _action = null)
    {
        base.HideView(_action);

        // Close runs before Reset, so the toggle-off callbacks that Reset triggers reach an
        // already closed controller.
        noteContorller.Close();
        Reset();
    }

    private void SetBtnActive(bool op)
    {
        Debug.Log("当前的图片显示状态为" + op);
        isActive = op;
    }

    public override void Dispose()
    {
        base.Dispose();
        // painter is assigned only in InitView; both it and the CallBackImageSaveAction handler
        // are released here.
        painter.Dispose();
        ImageShowWinow.CallBackImageSaveAction -= SetBtnActive;
    }

    /// <summary>
    /// Uses the same centre-relative conversion as the Button_BigBg handler and adds the note under
    /// NotePanelBg; p must be a SELBETO.EventData wrapping a PointerEventData.
    /// </summary>
    private void AddNote(object p)
    {
        PointerEventData _oriEventData = (p as SELBETO.EventData).Eventdata as PointerEventData;
        Vector3 _v = Vector3.zero;
        _v.x = _oriEventData.position.x - Screen.width / 2;
        _v.y = _oriEventData.position.y - Screen.height / 2;
        noteContorller.AddNote(NotePanelBg.gameObject.transform, _v);
    }
}

/*
 * A full-screen window that lists saved view thumbnails through a ModelViewManager taken from
 * SimpleContext. InitView finds its buttons and wires them: back hides the window, editor enters
 * edit mode, finish submits and then leaves edit mode, delete forwards to the manager, and add
 * captures an image and opens SaveImageWinow. UpdateView rebuilds the thumbnail panel. Hiding
 * resets the edit UI and clears the manager. ActiveEditor and DisactiveEditor work as a pair that
 * adds and removes the select-all listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELBETO;
using SELBETO.UI;

/// <summary>
/// 截图
/// </summary>
[CustomUIClass("ModelViewWindow", typeof(ModelViewWindow))]
public class ModelViewWindow : CommonUIBase
{
    private Transform btn_editor;
    private Toggle toggle_selectAll;
    private Transform btn_finishEditor;
    private Transform btn_delete;

    private Transform btn_add;
    private Transform imagePanel;
    private ModelViewManager imageMgrController;

    private List<ThumbImagePanel> ImageList = new List<ThumbImagePanel>();

    public ModelViewWindow()
    {
        UIDisType.mUIViewType = UIViewType.FullScreen;
        UIDisType.mUIViewMode = UIViewMode.SingleView;
        UIDisType.mUIPierceType = UIPierceType.HideCurrShowNext;
    }

    public override void InitView()
    {
        base.InitView();

        // The window closes whenever the shown object is unloaded. Each InitView call adds another
        // subscription.
        ShowObjectManager.Instance.UnloadAction += () =>
        {
            HideSelf();
        };

        imageMgrController = SimpleContext.Get<ModelViewManager>();
        btn_add = Util.FindChildTrans(UIObject, "btn_add");
        btn_editor = Util.FindChildTrans(UIObject, "btn_editor");
        toggle_selectAll = Util.FindChildTrans(UIObject, "Toggle_selectAll").GetComponent<Toggle>();
        btn_finishEditor = Util.FindChildTrans(UIObject, "btn_finishEditor");
        btn_delete = Util.FindChildTrans(UIObject, "btn_delete");
        imagePanel = Util.FindChildTrans(UIObject, "imagePanel");

        RegistButtonClickEvent("btn_back", (p) =>
        {
            HideSelf();
        });

        RegistButtonClickEvent("btn_editor", (p) =>
        {
            ActiveEditor();
        });

        RegistButtonClickEvent("btn_finishEditor", (p) =>
        {
            // The manager commits the edits first. Only then do its deactivate callback and the UI
            // reset run.
            imageMgrController.Submit();
            DisactiveEditor();
        });

        RegistButtonClickEvent("btn_delete", (p) =>
        {
            imageMgrController.Delete();
        });

        RegistButtonClickEvent("btn_add", (p) =>
        {
            // The capture callback sends its result and the manager together in one message to the
            // save window.
            MonoSingleton<ImageManager>.Instance.Capture(
                null, false,
                (o) =>
                {
                    MonoSingleton<UIManager>.Instance.ShowUIView<SaveImageWinow>(new MessageData<object, object>(o, imageMgrController));
                }
                );
        });
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);

        // The panel is rebuilt on every update, with ModelViewData as the type of thumbnail data.
        imageMgrController.CreatePanelList<ModelViewData>(imagePanel);
    }

    public override void HideView(System.Action _action = null)
    {
        // The reset is appended to the caller's callback, so it runs wherever base.HideView
        // invokes that callback. If _action is null, += on a null delegate yields just this
        // lambda.
        _action += () => 
        {
            SetEditorUI(false);
            imageMgrController.Clear();
        };

        base.HideView(_action);
    }

    void ActiveEditor()
    {
        SetEditorUI(true);
        if (imageMgrController.ActiveEditorAction != null)
        {
            imageMgrController.ActiveEditorAction();
        }

        // The listener passes the toggle's new state to SelectAllAction, which is checked for null
        // on each change.
        toggle_selectAll.onValueChanged.AddListener((o) =>
        {
            if (imageMgrController.SelectAllAction != null)
            {
                imageMgrController.SelectAllAction(o);
            }
        });

    }

    void DisactiveEditor()
    {
        SetEditorUI(false);
        if (imageMgrController.DisactiveEditorAction != null)
        {
            imageMgrController.DisactiveEditorAction();
        }
        // RemoveAllListeners removes only listeners added from code, not those set in the
        // inspector.
        toggle_selectAll.onValueChanged.RemoveAllListeners();
    }

    void SetEditorUI(bool _flag)
    {
        // Resetting the toggle first matters. In ActiveEditor no listener exists yet, so nothing
        // fires. In DisactiveEditor the listener is still attached, so if the toggle was on,
        // SelectAllAction(false) fires.
        toggle_selectAll.isOn = false;
        // Editor and add show outside edit mode. Select-all, finish and delete show only inside
        // it.
        btn_editor.gameObject.SetActive(!_flag);
        btn_add.gameObject.SetActive(!_flag);
        toggle_selectAll.gameObject.SetActive(_flag);
        btn_finishEditor.gameObject.SetActive(_flag);
        btn_delete.gameObject.SetActive(_flag);
    }

    public override void Dispose()
    {
        base.Dispose();

        // This covers the case where InitView never assigned the manager.
        if (imageMgrController != null)
        {
            imageMgrController.Clear();
        }
    }
}

/*
 * Full-screen window that manages the image library through an ImageManagerController taken from
 * SimpleContext. UpdateView has the controller build its thumbnail panels under imagePanel. The
 * window switches between a browsing state and an editing state. Entering edit mode shows the
 * select-all, finish and delete controls and forwards select-all changes to the controller;
 * finishing submits and returns to browsing. Hiding resets the editor UI and clears the controller
 * once the base hide runs its callback.
 */
using System;
using System.Collections.Generic;
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 图片库管理
/// </summary>
[CustomUIClass("ImageManagerWindow", typeof(ImageManagerWindow))]
public class ImageManagerWindow : CommonUIBase
{
    private Transform btn_editor;
    private Toggle toggle_selectAll;
    private Transform btn_finishEditor;
    private Transform btn_delete;

    private Transform imagePanel;
    private ImageManagerController imageMgrController;
    private List<ThumbImagePanel> ImageList = new List<ThumbImagePanel>();

    public ImageManagerWindow()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.FullScreen;
        UIDisType.mUIPierceType = UIPierceType.UnPierce;
    }

    public override void InitView()
    {
        base.InitView();
        imageMgrController = SimpleContext.Get<ImageManagerController>();
        btn_editor = Util.FindChildTrans(UIObject, "btn_editor");
        toggle_selectAll = Util.FindChildTrans(UIObject, "toggle_selectAll").GetComponent<Toggle>();
        btn_finishEditor = Util.FindChildTrans(UIObject, "btn_finishEditor");
        btn_delete = Util.FindChildTrans(UIObject, "btn_delete");
        imagePanel = Util.FindChildTrans(UIObject, "imagePanel");
        // The close button does not hide this window directly; it dispatches a GotoPage request
        // for HomePage to the page manager.
        RegistButtonClickEvent("btn_close", delegate(object p) { ManagerCenter.Dispatch(EventKeys.PageManager, "GotoPage", "HomePage"); });
        RegistButtonClickEvent("btn_editor", delegate (object p) { ActiveEditor(); });
        RegistButtonClickEvent("btn_finishEditor", delegate (object p)
        {
            // Submit runs before the editor controls are switched back to the browsing state.
            imageMgrController.Submit();
            DisactiveEditor();
        });
        RegistButtonClickEvent("btn_delete", delegate (object p) { imageMgrController.Delete(); });
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        imageMgrController.CreatePanelList<ThumbInfoData>(imagePanel);
    }

    public override void HideView(Action _action = null)
    {
        _action += delegate
        {
            SetEditorUI(false);
            imageMgrController.Clear();
        };
        base.HideView(_action);
    }

    private void ActiveEditor()
    {
        SetEditorUI(true);
        if (imageMgrController.ActiveEditorAction != null)
        {
            imageMgrController.ActiveEditorAction();
        }
        // Each activation adds another listener, and DisactiveEditor removes all of them, so
        // activation and deactivation must alternate.
        toggle_selectAll.onValueChanged.AddListener(delegate (bool o)
        {
            if (imageMgrController.SelectAllAction != null)
            {
                imageMgrController.SelectAllAction(o);
            }
        });
    }

    private void DisactiveEditor()
    {
        // SetEditorUI runs while the select-all listener is still attached, so a select-all toggle
        // that was on still reaches SelectAllAction(false) before RemoveAllListeners.
        SetEditorUI(false);
        if (imageMgrController.DisactiveEditorAction != null)
        {
            imageMgrController.DisactiveEditorAction();
        }
        toggle_selectAll.onValueChanged.RemoveAllListeners();
    }

    private void SetEditorUI(bool _flag)
    {
        // Resetting isOn first means every mode change starts with select-all off; in ActiveEditor
        // this happens before its listener is added, so no call is forwarded.
        toggle_selectAll.isOn = false;
        btn_editor.gameObject.SetActive(_flag == false);
        toggle_selectAll.gameObject.SetActive(_flag);
        btn_finishEditor.gameObject.SetActive(_flag);
        btn_delete.gameObject.SetActive(_flag);
    }

    public override void Dispose()
    {
        base.Dispose();
        if (imageMgrController != null)
        {
            imageMgrController.Clear();
        }
    }
}

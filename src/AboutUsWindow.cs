/*
 * Shows an about window in which three toggles each reveal one content panel under "Mask/Text",
 * named "Content_" plus a key. Selecting a panel hides the others and scrolls it back to the top.
 * Each ShowView starts on the EditorChief panel and dispatches DisableBurningScope tagged
 * "AboutUsWindow". HideView dispatches EnableBurningScope with the same tag. The quit and close
 * buttons both hide the window through UIMgr by its object name. ShowView relies on textParent,
 * which only InitView sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SELBETO.UI;
using SELBETO;

/// <summary>
/// 关于我们界面
/// </summary>
[CustomUIClass(nameof(AboutUsWindow), typeof(AboutUsWindow))]
public class AboutUsWindow : CommonUIBase
{
    private Toggle toggle_EditorChief;
    private Toggle toggle_EditorTeam;
    private Toggle toggle_SELBETOPersonnel;
    /// <summary>
    /// Container whose children are the "Content_" panels switched by the toggles.
    /// </summary>
    private Transform textParent;

    public AboutUsWindow()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.DoubleSided;
        UIDisType.mUIPierceType = UIPierceType.All;
    }
    public override void InitView()
    {
        base.InitView();
        textParent = Util.FindChildTrans(UIObject, "Mask/Text");

        toggle_EditorChief = Util.FindChildTrans(UIObject, "Toggle_EditorChief").GetComponent<Toggle>();
        // Only the switch-on event acts, so the toggle being left does nothing when it turns off.
        toggle_EditorChief.onValueChanged.AddListener(p => { if (p) { SetTextContentActive("EditorChief"); } });

        toggle_EditorTeam = Util.FindChildTrans(UIObject, "Toggle_EditorTeam").GetComponent<Toggle>();
        toggle_EditorTeam.onValueChanged.AddListener(p => { if (p) { SetTextContentActive("EditorTeam"); } });

        toggle_SELBETOPersonnel = Util.FindChildTrans(UIObject, "Toggle_SELBETOPersonnel").GetComponent<Toggle>();
        toggle_SELBETOPersonnel.onValueChanged.AddListener(p => { if (p) { SetTextContentActive("SELBETOPersonnel"); } });

        RegistButtonClickEvent("QuitBtn", p => { UIMgr.Instance.HideUI(UIObject.name); });
        RegistButtonClickEvent("CloseBtn", p => {UIMgr.Instance.HideUI(UIObject.name); });
    }
    /// <summary>
    /// 设置目标文字Active
    /// </summary>
    /// <param name="txtName"></param>
    private void SetTextContentActive(string txtName)
    {
        // For example, "EditorTeam" looks up "Content_EditorTeam". If no such child exists, the
        // panel that is currently shown stays as it is.
        Transform targetTran = textParent.Find("Content_" + txtName);
        if (targetTran != null)
        {
            SetAllContentActive(false);
            targetTran.gameObject.SetActive(true);
            // Each content panel is expected to carry a ScrollRect with a vertical scrollbar. The
            // value 1 puts it at the top.
            targetTran.GetComponent<ScrollRect>().verticalScrollbar.value = 1;
        }
    }
    /// <summary>
    /// 设置所有文字Active
    /// </summary>
    /// <param name="op"></param>
    private void SetAllContentActive(bool op)
    {
        for (int i = 0; i < textParent.childCount; i++)
        {
            // Only children that are already active are changed, so a call with false hides every
            // visible panel.
            if (textParent.GetChild(i).gameObject.activeSelf)
                textParent.GetChild(i).gameObject.SetActive(op);
        }
    }
    public override void ShowView(Action _action = null)
    {
        SetAllContentActive(false);
        SetTextContentActive("EditorChief");

        base.ShowView(_action);
        // Sent after the base show completes, and undone in HideView before the base hide.
        SELBETO.ManagerCenter.Dispatch(GameEvent.DisableBurningScope, "AboutUsWindow");
    }
    public override void HideView(Action _action = null)
    {
        SELBETO.ManagerCenter.Dispatch(GameEvent.EnableBurningScope, "AboutUsWindow");
        base.HideView(_action);
    }

}

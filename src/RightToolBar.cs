/*
 * Builds a right-side toolbar from the shared UIGlobeVariable.RightButtonActions list, cloning for
 * each entry a big and a small button (or a separator pair) so that a wide bar and a compact bar
 * mirror the same actions, and only one of them is shown at a time. Clicking a bar button runs the
 * entry's callbacks and, if the entry has child actions, toggles one shared sub-menu panel placed
 * beside that button. The open sub-menu is tracked through the IsOn flags of the shared list,
 * which ShowChildPanel sets and HideChildPanel and ClearChildButtons reset.
 */
using SELBETO;
using SELBETO.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 右侧按钮栏
/// </summary>
[CustomUIClass("RightToolBar", typeof(RightToolBar))]
public class RightToolBar : CommonUIBase
{
    //右侧按钮集合
    private List<ButtonAction> buttonActions;

    //按钮实例集合
    private List<GameObject> buttonList;

    //大按钮模板
    private GameObject btn_big;

    //小按钮模板
    private GameObject btn_small;

    //大按钮分割线模板
    private GameObject btn_big_line;

    //小按钮分割线模板
    private GameObject btn_small_line;

    //是否为小按钮栏
    private bool isSmall;

    //大按钮栏
    private GameObject bigBar;

    //小按钮栏
    private GameObject smallBar;

    //切换到小按钮栏
    private GameObject btn_to_small;

    //切换到大按钮栏
    private GameObject btn_to_big;

    //子按钮集合
    private List<GameObject> buttonChildList;

    //子按钮模板
    private GameObject btn_child;

    //子按钮分割线模板
    private GameObject btn_child_line;

    //子按钮面板
    private GameObject btn_childPanel;

    public RightToolBar()
    {
        UIDisType.mUIViewType = UIViewType.Middle;
        UIDisType.mUIViewMode = UIViewMode.AdditiveInstantiate;
        UIDisType.mUIPierceType = UIPierceType.Pierce_1;
    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    public override void InitView()
    {
        isSmall = true;

        // Templates are looked up by child name; the two separator templates are searched only
        // under their own bar, all the others under the whole view.
        btn_big = Util.FindChildTrans(UIObject, "btn_big").gameObject;
        btn_small = Util.FindChildTrans(UIObject, "btn_small").gameObject;
        bigBar = Util.FindChildTrans(UIObject, "BigBar").gameObject;
        smallBar = Util.FindChildTrans(UIObject, "SmallBar").gameObject;
        btn_to_small = Util.FindChildTrans(UIObject, "btn_toSmall").gameObject;
        btn_to_big = Util.FindChildTrans(UIObject, "btn_toBig").gameObject;
        btn_big_line = Util.FindChildTrans(bigBar, "btn_big_line").gameObject;
        btn_small_line = Util.FindChildTrans(smallBar, "btn_small_line").gameObject;
        btn_child_line = Util.FindChildTrans(UIObject, "btn_child_line").gameObject;
        btn_child = Util.FindChildTrans(UIObject, "btn_child").gameObject;
        btn_childPanel = Util.FindChildTrans(UIObject, "Panel_child").gameObject;

        buttonList = new List<GameObject>();

        ChangeToSmallBar(isSmall);

        RegistButtonClickEvent("btn_toBig", OnToBigClick);
        RegistButtonClickEvent("btn_toSmall", OnToSmallClick);

        // This is the global list object itself, so the IsOn changes made in this class are
        // written into the shared list.
        buttonActions = UIGlobeVariable.RightButtonActions;
        // With no actions nothing is built and buttonChildList stays null; ClearChildButtons
        // checks for that null, so HideChildPanel still works.
        if (buttonActions.Count <= 0) { return; }

        CreateButtonList(buttonActions);
        buttonChildList = new List<GameObject>();
    }

    /// <summary>
    /// 切换大小按钮栏
    /// </summary>
    private void ChangeToSmallBar(bool _state)
    {
        // True shows the small bar and the button that switches to the big bar; false shows the
        // big bar and the button that switches back.
        isSmall = _state;
        btn_to_small.SetActive(_state == false);
        btn_to_big.SetActive(_state);
        bigBar.SetActive(_state == false);
        smallBar.SetActive(_state);
    }

    /// <summary>
    /// 界面释放
    /// </summary>
    public override void Dispose()
    {
        // Bar clones recorded in buttonList are destroyed here; HideChildPanel then destroys the
        // sub-menu buttons and resets every entry's IsOn flag.
        base.Dispose();
        for (int i = 0; i < buttonList.Count; i++)
        {
            GameObject.Destroy(buttonList[i]);
        }
        buttonList.Clear();
        buttonList = null;
        HideChildPanel();
        buttonChildList = null;
    }

    private GameObject CreateButton(GameObject _ori)
    {
        // The clone is put under the template's own parent so it joins the same layout. Its scale
        // is reset to one because re-parenting keeps the world scale, and it is activated so the
        // template's active state does not carry over.
        GameObject btn = GameObject.Instantiate(_ori);
        btn.transform.SetParent(_ori.transform.parent);
        btn.transform.localScale = Vector3.one;
        btn.SetActive(true);
        return btn;
    }

    /// <summary>
    /// 创建按钮集合
    /// </summary>
    private void CreateButtonList(List<ButtonAction> buttons)
    {
        if (buttons == null) { return; }
        if (buttons.Count <= 0) { return; }
        for (int i = 0; i < buttons.Count; i++)
        {
            // Each Button entry yields a labelled big button and an unlabelled small one; any
            // other type yields a separator in each bar, so both bars keep the same order.
            if (buttons[i].Type == ButtonAction.ButtonType.Button)
            {
                GameObject _btn_big = CreateButton(btn_big);
                _btn_big.GetComponentInChildren<Text>().text = buttons[i].Name;

                GameObject _btn_small = CreateButton(btn_small);

                // Copied into a local so each lambda captures its own entry; capturing buttons[i]
                // would read i after the loop has ended.
                ButtonAction _btnAction = buttons[i];

                RegistButtonClickEvent(_btn_big, (o) =>
                {
                    if (_btnAction.Action != null)
                    {
                        _btnAction.Action(o);
                    }
                    if (_btnAction.BtnAction != null)
                    {
                        _btnAction.BtnAction(o, _btn_big, _btn_small);
                    }

                    // Hiding here only when there is no sub-menu; ShowChildPanel reads IsOn before
                    // it hides, so a second click closes the panel.
                    if (_btnAction.ChildButton == null) { HideChildPanel(); }
                    // The sub-menu is placed at the clicked button's world position plus a fixed
                    // offset, which differs between the big and the small button.
                    if (_btnAction.ChildButton != null)
                    {
                        //如果子按钮集合不为空则创建子按钮
                        ShowChildPanel(_btnAction, _btn_big, new Vector3(42, 25, 0));
                    }
                });
                buttonList.Add(_btn_big);

                RegistButtonClickEvent(_btn_small, (o) =>
                {
                    if (_btnAction.Action != null)
                    {
                        _btnAction.Action(o);
                    }
                    if (_btnAction.BtnAction != null)
                    {
                        _btnAction.BtnAction(o, _btn_big, _btn_small);
                    }

                    if (_btnAction.ChildButton == null) { HideChildPanel(); }
                    if (_btnAction.ChildButton != null)
                    {
                        //如果子按钮集合不为空则创建子按钮
                        ShowChildPanel(_btnAction, _btn_small, new Vector3(36, -13, 0));
                    }
                });
                buttonList.Add(_btn_small);

                // The same sprite goes into the first child of both clones; with no icon path, the
                // templates' sprite stays.
                if (string.IsNullOrEmpty(buttons[i].IconPath) == false)
                {
                    Sprite sp = Resources.Load<Sprite>(buttons[i].IconPath);
                    _btn_big.transform.GetChild(0).GetComponentInChildren<Image>().sprite = sp;
                    _btn_small.transform.GetChild(0).GetComponentInChildren<Image>().sprite = sp;
                }
            }
            else
            {
                GameObject _btn_big = CreateButton(btn_big_line);
                GameObject _btn_small = CreateButton(btn_small_line);
            }
        }
    }

    /// <summary>
    /// 创建子按钮
    /// </summary>
    private void ShowChildPanel(ButtonAction _btnAction, GameObject _btn, Vector3 _posOffset)
    {
        // IsOn must be read first because HideChildPanel clears every flag. Example: entry A is
        // open and B is clicked; B's wasOn is false, so B becomes on, A stays off, and B's
        // children are built.
        bool wasOn = _btnAction.IsOn;
        HideChildPanel();
        // At most one entry is on after this loop: all others are set false and the clicked one
        // takes the inverse of its earlier state.
        for (int i = 0; i < buttonActions.Count; i++)
        {
            if (buttonActions[i] != _btnAction)
            {
                buttonActions[i].IsOn = false;
            }
            else
            {
                _btnAction.IsOn = wasOn == false;
            }
        }
        if (_btnAction.IsOn)
        {
            Debug.Log("开启状态:" + _btnAction.ChildButton);
            CreateChildButtons(_btnAction.ChildButton, _btn.transform.position + _posOffset);
            btn_childPanel.SetActive(true);
        }
        else
        {
            ClearChildButtons();
        }
    }

    private void HideChildPanel()
    {
        ClearChildButtons();
        btn_childPanel.SetActive(false);
    }

    /// <summary>
    /// 创建子按钮
    /// </summary>
    private void CreateChildButtons(List<ButtonAction> buttons, Vector3 _pos)
    {
        // The panel is moved before the null and empty checks, so it is repositioned even when
        // there are no children.
        btn_childPanel.transform.position = _pos;
        if (buttons == null) { return; }
        if (buttons.Count <= 0) { return; }
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].Type == ButtonAction.ButtonType.Button)
            {
                GameObject _btn = CreateButton(btn_child);
                _btn.GetComponentInChildren<Text>().text = buttons[i].Name;

                ButtonAction _btnAction = buttons[i];

                // A child click runs only Action, not BtnAction, and then closes the whole
                // sub-menu.
                RegistButtonClickEvent(_btn, (o) =>
                {
                    if (_btnAction.Action != null)
                    {
                        _btnAction.Action(o);
                    }
                    HideChildPanel();
                });
                buttonChildList.Add(_btn);

                if (string.IsNullOrEmpty(buttons[i].IconPath) == false)
                {
                    Sprite sp = Resources.Load<Sprite>(buttons[i].IconPath);
                    _btn.transform.GetChild(0).GetComponentInChildren<Image>().sprite = sp;
                }
            }
            else
            {
                // Child separators are tracked in buttonChildList, so ClearChildButtons removes
                // them too.
                GameObject _btn = CreateButton(btn_child_line);
                buttonChildList.Add(_btn);
            }
        }
    }

    /// <summary>
    /// 销毁子菜单
    /// </summary>
    private void ClearChildButtons()
    {
        // Flags are reset before the early returns, so they are cleared even when no child buttons
        // exist.
        for (int i = 0; i < buttonActions.Count; i++)
        {
            buttonActions[i].IsOn = false;
        }

        if (buttonChildList == null) { return; }
        if (buttonChildList.Count <= 0) { return; }

        for (int i = 0; i < buttonChildList.Count; i++)
        {
            GameObject.Destroy(buttonChildList[i]);
        }
        buttonChildList.Clear();
    }

    /// <summary>
    /// 切换大按钮栏
    /// </summary>
    private void OnToBigClick(object p)
    {
        // Switching bars closes any open sub-menu, whose position was taken from a button on the
        // bar now hidden.
        ChangeToSmallBar(false);
        HideChildPanel();
    }

    /// <summary>
    /// 切换小按钮栏
    /// </summary>
    private void OnToSmallClick(object p)
    {
        ChangeToSmallBar(true);
        HideChildPanel();
    }
}

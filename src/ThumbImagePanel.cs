/*
 * Wraps one cloned thumbnail panel, finding its preview button, name field and selection toggle by
 * child name and forwarding their events to three public actions that the owner assigns.
 * ActiveEditor and DisactiveEditor switch between edit mode, where the name is editable and the
 * toggle is shown and reset, and view mode, where only preview works. Destroy clears the actions
 * and destroys the panel object immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SELBETO;

public class ThumbImagePanel : IDisposable
{
    public string ID; //编号
    public GameObject Panel;
    Button button_Preview;
    InputField ImageNameInputField;
    Toggle Button_Selected;
    Image thumbSprite;
    /// <summary>
    /// Set only through ImageName; typing in the field does not update it and only raises
    /// InputEndEditAction.
    /// </summary>
    string mImageName;

    //第一参bool判断是 勾选还是点击; isOn true为选中; isOn false为取消
    public Action<bool> SelectedButtonAction;
    public Action<string> InputEndEditAction;
    public Action PriviewButtonAction;

    public ThumbImagePanel(GameObject _panel)
    {
        Panel = _panel;
        // Children must be named Button_Preview, InputField and Button_Selected; the thumbnail is
        // drawn on the preview button's own Image.
        button_Preview = Panel.FindChildTrans("Button_Preview").GetComponent<Button>();
        ImageNameInputField = Panel.FindChildTrans("InputField").GetComponent<InputField>();
        Button_Selected = Panel.FindChildTrans("Button_Selected").GetComponent<Toggle>();
        thumbSprite = button_Preview.GetComponent<Image>();
        Init();
    }

    public string ImageName
    {
        get
        {
            return mImageName;
        }
        set
        {
            mImageName = value;
            // Setting text by code does not raise onEndEdit, so this does not come back as a
            // rename.
            ImageNameInputField.text = value;
        }
    }

    public Sprite ThumbImage
    {
        set
        {
            thumbSprite.sprite = value;
        }
    }

    void Init()
    {
        //勾选按钮
        Button_Selected.onValueChanged.AddListener(_isOn =>
        {
               if (SelectedButtonAction != null) SelectedButtonAction(_isOn);
        });

        //改名回调事件
        ImageNameInputField.onEndEdit.AddListener(_vlaue =>
        {
            if (InputEndEditAction != null) InputEndEditAction(_vlaue);
        });

        //图片查看页面
        button_Preview.onClick.AddListener(() =>
        {
            if (PriviewButtonAction != null) PriviewButtonAction();
        });
    }

    public void Dispose()
    {
        GameObject.DestroyImmediate(Panel);
    }

    public void SetThumbImage(Sprite _sprite)
    {
        thumbSprite.sprite = _sprite;
    }


    public void ActiveEditor()
    {
        // If the toggle was on, this fires onValueChanged with false, which removes the panel from
        // the owner's delete list.
        Button_Selected.isOn = false;
        button_Preview.interactable = false;
        ImageNameInputField.interactable = true;
        Button_Selected.gameObject.SetActive(true);
    }

    public void DisactiveEditor()
    {
        button_Preview.interactable = true;
        ImageNameInputField.interactable = false;
        Button_Selected.gameObject.SetActive(false);
    }

    public void OnSelect(bool _isOn)
    {
        // Goes through isOn with notification, so select-all takes the same SelectedButtonAction
        // path as a click.
        Button_Selected.isOn = _isOn;
    }

    /// <summary>
    /// Clears the owner's callbacks, then Dispose removes the panel with DestroyImmediate, so the
    /// object is gone before this returns.
    /// </summary>
    public void Destroy()
    {
        SelectedButtonAction = null;
        InputEndEditAction = null;
        PriviewButtonAction = null;
        this.Dispose();
    }

}

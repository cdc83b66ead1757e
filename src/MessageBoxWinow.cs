/*
 * Message box opened through UIManager with a text and optional actions as UI data. UpdateView
 * accepts a plain string or one of three MessageData shapes, taking the text, a confirm action
 * and, for the three-argument shapes, a return action; an empty text shows a prompt to check the
 * data. Confirm hides the box and runs the confirm action; Return hides it and runs the hide
 * action. Dispose drops the stored actions and data.
 */
using UnityEngine;
using UnityEngine.UI;
using SELBETO;
using UI = SELBETO.UI;

[CustomUIClass(UINameConst.MessageBoxWinow,typeof(MessageBoxWinow))]
public class MessageBoxWinow : CommonUIBase
{
    MessageData<string, System.Action> thisData;
    System.Action hideAction;
    string MessageTextValue;
    System.Action ConfirmButtonAction;

    Text MessageText; //消息文本

    public MessageBoxWinow()
    {
        UIDisType.mUIViewType = UI.UIViewType.Normal;
        UIDisType.mUIViewMode = UI.UIViewMode.ColorTransparent;
        UIDisType.mUIPierceType = UI.UIPierceType.Shelter;
    }

    //接口初始化
    public override void InitView()
    {
        base.InitView();

        // Confirm is handed to HideSelf as its action rather than called directly.
        RegistButtonClickEvent(ButtonName.Button_Confirm, p => { HideSelf(Confirm); });
        // Return hides first, then calls hideAction itself.
        RegistButtonClickEvent(ButtonName.Btn_Return, p => { HideSelf(); if (hideAction != null) hideAction(); });

        Transform MessageTextTF = UIObject.FindChildTrans(ChildrenIndex.MessageText); //消息显示
        MessageText = MessageTextTF.GetComponent<Text>();

    }

    //回收操作
    public override void Dispose()
    {
        base.Dispose();
        //其他回收
        ConfirmButtonAction = null;
        hideAction = null;
        thisData = null;
    }

    //接口界面显示
    public override void ShowView(System.Action _action = null)
    {
        // base.ShowView is not called; a non-null _action replaces the stored confirm action.
        if (UIObject != null) { UIObject.SetActive(true); }
        if (_action != null) ConfirmButtonAction = _action;
    }

    //界面刷新
    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData); //不进行判空和类型判断
        Debug.Log(UIData.GetType());
        // Types are matched exactly, so a subclass matches no branch; fields a branch does not set
        // keep earlier values, e.g. hideAction from a previous three-argument call survives a
        // plain string.
        if(UIData.GetType() == typeof(string))
        {
            MessageTextValue = UIData.ToString();
        }else if (UIData.GetType() == typeof(MessageData<string, System.Action>))
        {
            thisData = UIData as MessageData<string, System.Action>;
            MessageTextValue = thisData.Arg1;
            ConfirmButtonAction = thisData.Arg2;
        } else if(UIData.GetType() == typeof(MessageData<object, object, System.Action>))
        {
            var newData = UIData as MessageData<object, object, System.Action>;
            MessageTextValue = newData.Arg1.ToString();
            ConfirmButtonAction = newData.Arg2 as System.Action;
            hideAction = newData.Arg3;
        }
        else if (UIData.GetType() == typeof(MessageData<object, System.Action, System.Action>))
        {
            var newData = UIData as MessageData<object, System.Action, System.Action>;
            Debug.Log(UIData.GetType());
            MessageTextValue = newData.Arg1.ToString();
            ConfirmButtonAction = newData.Arg2;
            hideAction = newData.Arg3;
        }

        if (string.IsNullOrEmpty(MessageTextValue))
        {
            MessageText.text = "请检查传递数据";
        }
        else
        {
            MessageText.text = MessageTextValue;
        }
        
    }

    //发送确定消息
    void Confirm()
    {
        Debug.Log("I am type=" + GetType());
        if (ConfirmButtonAction != null)
        {
            ConfirmButtonAction();
        }
    }
}

using DG.Tweening;
using SELBETO;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;




/// <summary>
/// 按钮属性类
/// </summary>
public class ButtonAction : SELBETO.ButtonActionBase
{
    /// <summary>
    /// 按钮类型
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// 按钮
        /// </summary>
        Button,
        /// <summary>
        /// 分割线
        /// </summary>
        Line
    }

    /// <summary>
    /// 按钮类型
    /// </summary>
    public ButtonType Type;
    /// <summary>
    /// 自定义点击事件 --object-提供的参数， Gameobject-按钮， GameObject ---图片(如果有图片则与ICON的优先级相同--优先加载图片，没有则加载icon)
    /// </summary>
    public Action<object, GameObject, GameObject> BtnAction;
    /// <summary>
    /// 带有子菜单的按钮--需要将IconPath与Icon置空，尽量不使用ChildButton字段
    /// </summary>
    public List<ButtonAction> ChildButton;

    /// <summary>
    /// 是否高亮当前的按钮
    /// </summary>
    public bool IsOn;

    public ButtonAction()
            : base()
    {
        // Only this constructor sets Type; the others keep the enum default, which is also Button.
        Type = ButtonType.Button;
        IsOn = false;
    }

    /// <summary>
    /// 自动设置显示图片 --视情从Resources加载
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_action"></param>
    public ButtonAction(string _name, Action<object> _action)
        : base()
    {
        Name = _name;
        // Icon is cleared and IconPath is left unset, so the display image comes from whatever the
        // base class resolves.
        Icon = null;
        Action = _action;
        IsOn = false;
    }

    /// <summary>
    /// 从面板加载的Icon图片（保存有ICON的图片--在图片钩上读写即可--以编译为面板的格式）
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_action"></param>
    /// <param name="_icon"></param>
    public ButtonAction(string _name, Sprite _icon, Action<object> _action)
        : base()
    {
        Name = _name;
        Icon = _icon;
        Action = _action;
        IsOn = false;
    }

    /// <summary>
    /// 自动设置显示图片 --视情从Resources加载
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_action"></param>
    /// <param name="_iconPath"></param>
    public ButtonAction(string _name, string _iconPath, Action<object> _action)
        : base()
    {
        Name = _name;
        IconPath = _iconPath; ;
        Action = _action;
        IsOn = false;
    }

    /// <summary>
    /// This overload sets BtnAction instead of Action; the handler receives the argument, the
    /// button and its image object.
    /// </summary>
    public ButtonAction(string _name, string _iconPath, Action<object, GameObject, GameObject> _action)
            : base()
    {
        Name = _name;
        IconPath = _iconPath; ;
        BtnAction = _action;
        IsOn = false;
    }

    /// <summary>
    /// No action is set here; the button only carries its child list.
    /// </summary>
    public ButtonAction(string _name, string _iconPath, List<ButtonAction> _childButton)
        : base()
    {
        Name = _name;
        IconPath = _iconPath;
        ChildButton = _childButton;
        IsOn = false;
    }
}

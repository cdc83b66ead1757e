/*
 * ButtonActionBase pairs a label and an icon path with a callback. DynamicButton<T> clones a
 * template button once per entry, sets the clone's label and click callback, and loads its icon
 * from Resources when a path is given. Clones go under the template's parent and start inactive,
 * and they are tracked in buttonList so Clear can destroy them. Dispose calls Clear and then nulls
 * both lists, so CreateButtonList does nothing afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    /// <summary>
    /// 动态按钮列表（大类声明
    /// </summary>
    public class ButtonActionBase
    {
        /// <summary>
        /// 按钮文本
        /// </summary>
        public string Name;
        /// <summary>
        /// 图标
        /// </summary>
        public Sprite Icon;
        /// <summary>
        /// 图片路径
        /// </summary>
        public string IconPath;
        /// <summary>
        /// 按钮事件
        /// </summary>
        public Action<object> Action;

        /// <summary>
        /// Leaves every field null. Icon is not set by either constructor.
        /// </summary>
        public ButtonActionBase()
        { }

        public ButtonActionBase(string _name, string _iconPath, Action<object> _action)
        {
            Name = _name;
            IconPath = _iconPath;
            Action = _action;
        }
    }

    /// <summary>
    /// 动态按钮基类(需求：1个有图标和文字的按钮可以点击，点击之后出现一组vertical的按钮文字，点击文字出现图标的变化)
    /// </summary>
    public class DynamicButton<T> : IDisposable where T : ButtonActionBase
    {
        /// <summary>
        /// 操作按钮
        /// </summary>
        public GameObject Button;
        /// <summary>
        /// 动态列表数据
        /// </summary>
        public List<T> buttonActions = new List<T>();
        /// <summary>
        /// 按钮列表
        /// </summary>
        List<GameObject> buttonList = new List<GameObject>();

        public DynamicButton()
        { }

        /// <summary>
        /// The list is stored by reference, so Clear later empties the caller's own list as well.
        /// </summary>
        public DynamicButton(GameObject _btn, List<T> _btnActions)
        {
            Button = _btn;
            buttonActions = _btnActions;
        }

        public void Clear()
        {
            for (int i = 0; i < buttonList.Count; i++)
            {
                // Object.Destroy takes effect at the end of the frame, so the clones are still
                // present until then.
                UnityEngine.Object.Destroy(buttonList[i]);
            }
            buttonList.Clear();
            // Both lists are emptied, so CreateButtonList rebuilds nothing until new actions are
            // added.
            buttonActions.Clear();
        }

        public void Dispose()
        {
            Clear();
            buttonList = null;
            buttonActions = null;
        }

        /// <summary>
        /// 创建按钮
        /// </summary>
        /// <param name="_ori">Ori.</param>
        protected virtual GameObject CreateButton(GameObject _ori)
        {
            var go = GameObject.Instantiate(_ori);
            // The clone shares the template's parent, and its local pose is then reset, which
            // overrides any world pose kept by SetParent.
            go.transform.SetParent(_ori.transform.parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // Clones start hidden, so showing the list is left to the caller.
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// 创建列表
        /// </summary>
        public virtual void CreateButtonList()
        {
            if (this.buttonActions != null)
            {
                if (buttonActions.Count > 0)
                {
                    for (int i = 0; i < buttonActions.Count; i++)
                    {
                        var _temp = CreateButton(Button);
                        _temp.GetComponentInChildren<Text>().text = buttonActions[i].Name;
                        // A per-iteration copy gives each listener its own entry. Capturing i
                        // would share one loop variable that ends at Count.
                        var _btnAction = buttonActions[i];
                        _temp.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            if (_btnAction.Action != null)
                            {
                                // The callback always receives null as its argument.
                                _btnAction.Action(null);
                            }
                        });
                        buttonList.Add(_temp);

                        if (!string.IsNullOrEmpty(buttonActions[i].IconPath))
                        {
                            SetButtonSprite(_temp, buttonActions[i].IconPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置按钮图标
        /// </summary>
        /// <param name="_btn">按钮</param>
        /// <param name="_iconPath">图标路径</param>
        protected virtual void SetButtonSprite(GameObject _btn, string _iconPath)
        {
            // Only the first child is searched, so the button needs at least one child. Without a
            // RawImage the icon is skipped.
            var _icon = _btn.transform.GetChild(0).GetComponentInChildren<RawImage>();
            if (_icon == null)
            {
                return;
            }
            // A path that Resources can't find loads null, and assigning it clears the existing
            // texture.
            var _tex = Resources.Load<Texture>(_iconPath);

            _icon.texture = _tex;
        }
    }
}

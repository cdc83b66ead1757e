/*
 * Describes how a UI panel is shown: its view type, mode, hide type and stacking. The
 * parameterless form defaults these to a static, unstacked window. mUIHideType is never set by
 * either constructor, so it keeps its enum default.
 */
using UnityEngine;

namespace SELBETO.UI
{
    public class UIDisplayType
    {
        /// <summary>
        /// UI面板模式
        /// </summary>
        public UIViewType mUIViewType;
        /// <summary>
        /// 是否为静态
        /// </summary>
        public UIViewMode mUIViewMode;
        /// <summary>
        /// 隐藏方式
        /// </summary>
        public UIHideType mUIHideType;
        /// <summary>
        /// 视图是否堆叠
        /// </summary>
        public UIPierceType mUIPierceType = UIPierceType.UNSTACK;

        public UIDisplayType()
        {
            mUIViewType = UIViewType.WinDow;
            mUIViewMode = UIViewMode.STATIC;
            mUIPierceType = UIPierceType.UNSTACK;
        }

        public UIDisplayType(UIViewType _mUIViewType, UIViewMode _mUIViewMode, UIPierceType _mUIPierceType)
        {
            // This assignment is overwritten three lines below, so the passed stacking value
            // always wins.
            mUIPierceType = UIPierceType.UNSTACK;
            mUIViewType = _mUIViewType;
            mUIViewMode = _mUIViewMode;
            mUIPierceType = _mUIPierceType;
        }
    }
}

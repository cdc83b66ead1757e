using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 隐藏其他对象的命令
    /// </summary>
    public class CmdHideOtherObject : ControlBaseCommand
    {
        /// <summary>
        /// 掩藏的对象
        /// </summary>
        private List<IShowObjectView> hideObjects;
        /// <summary>
        /// 未掩藏的对象
        /// </summary>
        private List<IShowObjectView> otherObject;

        /// <summary>
        /// Both lists are kept by reference, not copied.
        /// </summary>
        public CmdHideOtherObject(List<IShowObjectView> _otherObj, List<IShowObjectView> _hideObjects)
        {
            this.otherObject = _otherObj;
            hideObjects = _hideObjects;
        }
        public override void Excute()
        {
            // Excute hides the given objects and adds them to the list passed in as the hidden
            // list.
            foreach (var item in otherObject)
            {
                item.Hide();
                hideObjects.Add(item);
            }
        }

        public override void Undo()
        {
            // Undo reverses Excute: each object is shown again and taken out of that list.
            if (otherObject == null) return;
            foreach (var item in otherObject)
            {
                item.Show();
                hideObjects.Remove(item);
            }
        }
    }
}

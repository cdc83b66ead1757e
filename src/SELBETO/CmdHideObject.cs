/*
 * Hides one view or a multi-selection as an undoable command. The constructors copy the targets
 * into selectedObjects. Excute hides each one, drops it from the caller's multi-select list and
 * appends it to the caller's hidden list. Undo shows each one again and removes it from that
 * hidden list. Both caller lists are kept by reference and changed in place.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 隐藏单个或者多选对象
    /// </summary>
    public class CmdHideObject : ControlBaseCommand
    {
        /// <summary>
        /// 多选对象
        /// </summary>
        private SimpleList<IShowObjectView> multiSelectObjects;
        /// <summary>
        /// 选择的对象
        /// </summary>
        private SimpleList<IShowObjectView> selectedObjects;
        /// <summary>
        /// 掩藏的对象列表
        /// </summary>
        private SimpleList<IShowObjectView> hideObjects;

        /// <summary>
        /// 隐藏单个对象
        /// </summary>
        /// <param name="_obj"></param>
        /// <param name="_hideObjects"></param>
        public CmdHideObject(IShowObjectView _obj, SimpleList<IShowObjectView> _hideObjects)
        {
            // The single-object form leaves multiSelectObjects null, so Excute skips the
            // multi-select removal for it.
            selectedObjects = new SimpleList<IShowObjectView>();
            selectedObjects.Add(_obj);
            this.hideObjects = _hideObjects;
        }
        /// <summary>
        /// 隐藏多选对象
        /// </summary>
        /// <param name="_selectedObjects"></param>
        /// <param name="_hideObjects"></param>
        public CmdHideObject(SimpleList<IShowObjectView>  _selectedObjects, SimpleList<IShowObjectView> _hideObjects)
        {
            // The caller's selection is kept by reference so Excute can empty it, while
            // selectedObjects gets its own copy; Undo still needs the targets after Excute has
            // removed them from the selection.
            multiSelectObjects = _selectedObjects;
            selectedObjects = new SimpleList<IShowObjectView>();
            for (int i = 0; i < _selectedObjects.Count; i++)
            {
                IShowObjectView view = _selectedObjects[i];
                selectedObjects.Add(view);
            }
            this.hideObjects = _hideObjects;
        }
        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Excute()
        {
            for (int i = 0; i < selectedObjects.Count; i++)
            {
                IShowObjectView item = selectedObjects[i];
                item.Hide();
                if (multiSelectObjects != null)
                    multiSelectObjects.Remove(item);
                Debug.Log("清除多选:" + item.ID);
                hideObjects.Add(item);
            }
        }

        /// <summary>
        /// 撤销显示
        /// </summary>
        public override void Undo()
        {
            if (selectedObjects == null) return;
            for (int i = 0; i < selectedObjects.Count; i++)
            {
                IShowObjectView view = selectedObjects[i];
                view.Show();
                // Undo does not put the views back into the multi-select list, so the selection
                // stays cleared after undoing.
                hideObjects.Remove(view);
            }
        }
    }
}

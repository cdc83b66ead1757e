/*
 * Shows one or several views as an undoable command and keeps a shared hidden-objects list in
 * step: Excute shows each target and removes it from that list, and Undo hides each again and adds
 * it back. Undo then clears and drops its own target list, so a second Undo, or an Excute after
 * Undo, returns without doing anything.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 显示单个显示对象和多个显示对象
    /// </summary>
    public class CmdShowObject : ControlBaseCommand
    {
        /// <summary>
        /// 选择的对象
        /// </summary>
        private SimpleList<IShowObjectView> selectedObjects;
        /// <summary>
        /// 掩藏的对象列表
        /// </summary>
        private SimpleList<IShowObjectView> hideObjects;


        /// <summary>
        /// 显示单个对象
        /// </summary>
        /// <param name="_obj"></param>
        /// <param name="_hideObjects"></param>
        public CmdShowObject(IShowObjectView _obj, SimpleList<IShowObjectView> _hideObjects)
        {
            selectedObjects = new SimpleList<IShowObjectView>();
            selectedObjects.Add(_obj);
            this.hideObjects = _hideObjects;
        }
        /// <summary>
        /// 显示多个对象
        /// </summary>
        /// <param name="_selectedObjects"></param>
        /// <param name="_hideObjects"></param>
        public CmdShowObject(SimpleList<IShowObjectView> _selectedObjects, SimpleList<IShowObjectView> _hideObjects)
        {
            // Targets are copied, so changes to the caller's selection list after construction do
            // not change what this command shows or hides.
            selectedObjects = new SimpleList<IShowObjectView>();
            for (int i = 0; i < _selectedObjects.Count; i++)
                selectedObjects.Add(_selectedObjects[i]);
            hideObjects = _hideObjects;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Excute()
        {
            if (selectedObjects == null || selectedObjects.Count <= 0) return;
            for (int i = 0; i < selectedObjects.Count; i++)
            {
                IShowObjectView item = selectedObjects[i];
                item.Show();
                IShowObjectView removeObj = hideObjects.Remove(item);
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
                IShowObjectView item = selectedObjects[i];
                item.Hide();
                hideObjects.Add(item);
            }
            selectedObjects.Clear();
            selectedObjects = null;
        }
    }
}

/*
 * Makes one or several views opaque as an undoable command: the constructors copy the targets into
 * a private list, Excute calls SetNoTransparent on each and Undo calls SetTransparent on each.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 单个或强制对象不透明命令
    /// </summary>
    public class CmdNoTransparent : ControlBaseCommand
    {
        /// <summary>
        /// 不透明对象
        /// </summary>
        private List<IShowObjectView> noTansparentObjects = new List<IShowObjectView>();

        /// <summary>
        ///强制不透明对象
        /// </summary>
        /// <param name="_objects"></param>
        public CmdNoTransparent(List<IShowObjectView> _objects)
        {
            // The list constructor does not check for duplicates, so a view listed twice receives
            // each call twice.
            foreach (var item in _objects)
            {
                noTansparentObjects.Add(item);
            }
        }
        /// <summary>
        /// 单个对象不透明命令
        /// </summary>
        /// <param name="_object"></param>
        public CmdNoTransparent(IShowObjectView _object)
        {
            if (!noTansparentObjects.Contains(_object))
                noTansparentObjects.Add(_object);
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Excute()
        {
            foreach (var item in noTansparentObjects)
            {
                item.SetNoTransparent();
            }
        }

        /// <summary>
        /// 撤销显示
        /// </summary>
        public override void Undo()
        {
            if (noTansparentObjects == null) return;
            foreach (var item in noTansparentObjects)
            {
                // Undo keeps no earlier state, so a view that was already opaque before Excute is
                // transparent after Undo.
                item.SetTransparent();
            }
        }
    }
}

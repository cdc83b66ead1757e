/*
 * Turns one or several views transparent as an undoable command. The targets are copied into a
 * private list at construction. Excute calls SetTransparent on each and Undo calls
 * SetNoTransparent on each, so after Undo every target is opaque whatever its earlier state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 对象透明命令
    /// </summary>
    public class CmdTransparent : ControlBaseCommand
    {
        /// <summary>
        /// 透明对象
        /// </summary>
        private List<IShowObjectView> tansparentObjects = new List<IShowObjectView>();

        /// <summary>
        ///强制透明对象
        /// </summary>
        /// <param name="_objects"></param>
        public CmdTransparent(List<IShowObjectView> _objects)
        {
            // Unlike the single-object constructor, this one has no duplicate check; a view listed
            // twice receives each call twice.
            foreach (var item in _objects)
            {
                tansparentObjects.Add(item);
            }
        }
        /// <summary>
        /// 单个对象透明命令
        /// </summary>
        public CmdTransparent(IShowObjectView _object)
        {
            if (!tansparentObjects.Contains(_object))
                tansparentObjects.Add(_object);
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Excute()
        {
            foreach (var item in tansparentObjects)
            {
                item.SetTransparent();
            }
        }

        /// <summary>
        /// 撤销显示
        /// </summary>
        public override void Undo()
        {
            if (tansparentObjects == null) return;
            foreach (var item in tansparentObjects)
            {
                item.SetNoTransparent();
            }
        }
    }
}

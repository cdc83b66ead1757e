/*
 * Shows every view in a list given at construction as an undoable command, and Undo hides the same
 * views; the list is copied, so later changes to the caller's list do not affect the command.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 显示所有对象的命令
    /// </summary>
    public class CmdShowAll : ControlBaseCommand
    {
        /// <summary>
        /// 点击的obj列表
        /// </summary>
        private SimpleList<IShowObjectView> clickObjList;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_list"></param>
        public CmdShowAll(SimpleList<IShowObjectView> _list)
        {
            // An empty input leaves clickObjList null, which makes Excute and Undo return without
            // doing anything.
            if (_list.Count <= 0) return;
            clickObjList = new SimpleList<IShowObjectView>();
            for (int i = 0; i < _list.Count; i++)
            {
                this.clickObjList.Add(_list[i]);
            }
        }
        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Excute()
        {
            if (this.clickObjList == null || this.clickObjList.Count <= 0) return;
            for (int i = 0; i < this.clickObjList.Count; i++)
            {
                this.clickObjList[i].Show();
            }
        }

        /// <summary>
        /// 撤销显示
        /// </summary>
        public override void Undo()
        {
            if (this.clickObjList == null) return;
            for (int i = 0; i < clickObjList.Count; i++)
            {
                this.clickObjList[i].Hide();
            }
        }
    }
}

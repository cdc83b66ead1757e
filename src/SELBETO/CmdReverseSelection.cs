/*
 * Command whose constructor sets nothing and whose Excute and Undo only call the
 * ControlBaseCommand versions, so its behaviour is whatever that base class does.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace SELBETO
{
    public class CmdReverseSelection : ControlBaseCommand
    {
        /// <summary>
        /// 点击的obj列表
        /// </summary>
        private List<IShowObjectView> ReverseSelectionClickObjList;

        public CmdReverseSelection()
        {
        }
        public override void Excute()
        {
            base.Excute();
        }
        /// <summary>
        /// 撤销显示
        /// </summary>
        public override void Undo()
        {
            base.Undo();
        }
    }
}

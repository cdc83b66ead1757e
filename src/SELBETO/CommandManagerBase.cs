/*
 * MonoBehaviour form of the same bounded undo history, holding at most StackCount commands (10 by
 * default, and editable in the Inspector because the field is public).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    [Obsolete]
    /// <summary>超级命令管理器</summary>
    public class CommandManagerBase : MonoBehaviour
    {
        protected List<IBaseCommand> undoCommandList = new List<IBaseCommand>();
        public int StackCount = 10;
        public void ExcuteCommand(IBaseCommand _cmd)
        {
            _cmd.Excute();
            undoCommandList.Add(_cmd);
            if (undoCommandList.Count > StackCount)
            {
                undoCommandList.RemoveAt(0);
            }
        }

        public void UndoCommand()
        {
            if (undoCommandList.Count <= 0)
            {
                return;
            }
            IBaseCommand _cmd = undoCommandList[undoCommandList.Count - 1];
            _cmd.Undo();
            // List.Remove deletes the first matching entry, so if the same command instance was
            // executed twice, undo removes the older record and leaves this one in the list.
            bool r = undoCommandList.Remove(_cmd);
        }


    }
}

/*
 * Undoable command that sets a transform's world position to the stored end on Excute and back to
 * the stored start on Undo; both positions are fixed at construction, and the transform's current
 * position is never read.
 */
using UnityEngine;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 移动模型命令
    /// </summary>
    public class CmdMoveObject : IBaseCommand
    {
        private Transform modeTrans;

        private Vector3 start;
        private Vector3 end;

        public CmdMoveObject(Transform _model, Vector3 _start, Vector3 _end)
        {
            modeTrans = _model;
            start = _start;
            end = _end;
        }

        public void Excute()
        {
            modeTrans.position = end;
        }

        public void Undo()
        {
            modeTrans.position = start;
        }
    }
}

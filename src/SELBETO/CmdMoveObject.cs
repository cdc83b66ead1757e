using UnityEngine;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    /// 拖动单个对象的命令
    /// </summary>
    public class CmdMoveObject : ControlBaseCommand
    {
        /// <summary>
        /// 移动的物体
        /// </summary>
        private Transform Target;
        /// <summary>
        /// 初始位置
        /// </summary>
        private Vector3 InitPosition;
        /// <summary>
        /// 结束位置
        /// </summary>
        private Vector3 FishPosition;
      
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_target"></param>
        /// <param name="_init"></param>
        /// <param name="_finish"></param>
        public CmdMoveObject(Transform _target, Vector3 _init, Vector3 _finish)
        {
            // Both positions are world-space values captured by the caller, so the move can be
            // replayed and undone without reading the transform.
            Target = _target;
            InitPosition = _init;
            FishPosition = _finish;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Excute()
        {
            Target.position = FishPosition;
        }
        /// <summary>
        /// 撤销显示
        /// </summary>
        public override void Undo()
        {
            // Undo puts the world position back to where the drag started.
            if (Target == null) return;
            Target.position = InitPosition;
        }
    }
}

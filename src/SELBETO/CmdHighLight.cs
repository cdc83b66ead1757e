using UnityEngine;
using DG.Tweening;

namespace SELBETO
{
    /// <summary>
    ///单个对象高亮命令
    /// </summary>
    public class CmdHighLight : ControlBaseCommand
    {
        //需要高亮的对象        
        public IShowObjectView CmdObject;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_obj"></param>
        public CmdHighLight(IShowObjectView _obj)
        {
            CmdObject = _obj;
        }
        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Excute()
        {
            CmdObject.DisplayHighLight();
        }
        /// <summary>
        /// 撤销显示
        /// </summary>
        public override void Undo()
        {
            // Guards only Undo; Excute uses the object without a null check.
            if (CmdObject == null) return;
            CmdObject.DisplayNormal();
        }
    }
}

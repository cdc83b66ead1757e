using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 工程内对应场景使用的模型 配置文件数据
    /// </summary>
    [SerializeField]
    public class SceneModelInfo 
    {
        /// <summary>
        /// 模型路径
        /// </summary>
        public string modelPath;
        /// <summary>
        /// 加载对应场景
        /// 0:AR、1:VR
        /// </summary>
        public int senceNum;
    }

}

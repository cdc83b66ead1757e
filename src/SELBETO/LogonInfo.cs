using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// Holds settings used for model verification, created as an asset from the editor menu.
    /// </summary>
    [CreateAssetMenu(menuName = "创建模型验证加密key信息")]
    public class LogonInfo : ScriptableObject
    {
        /// <summary>
        /// 加密
        /// </summary>
        public string password;
        /// <summary>
        /// 秘钥
        /// </summary>
        public string key;
        /// <summary>
        /// 起始位置
        /// </summary>
        public int startPostion;
        /// <summary>
        /// 字符长度
        /// </summary>
        public int length;
    }
}

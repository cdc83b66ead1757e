using UnityEngine;
using System;

namespace SELBETO
{
    /// <summary>
    /// 通过ScriptableObject类型存储AssetBundle相关设置
    /// </summary>
    [Serializable]
    public class AssetBundleSetting : ScriptableObject
    {
        /// <summary>
        /// 顶层目录名
        /// </summary>
        public string Path;
        /// <summary>
        /// 加密key
        /// </summary>
        public string EncryptKey;
        /// <summary>
        /// 加密IV
        /// </summary>
        public string EncryptIV;
    }
} 

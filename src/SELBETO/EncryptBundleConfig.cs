using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 保存资源AssetBundle信息的一张表
    /// </summary>
    [Serializable]
    public class EncryptBundleConfig : ScriptableObject
    {
        /// <summary>
        /// 资源列表
        /// </summary>
        public List<AssetBundleInfo> assetBundleInfos = new List<AssetBundleInfo>();
    }
}

using System;
using System.Collections.Generic;

namespace SELBETO
{
  

    /// <summary>
    /// 资源AssetBundle信息
    /// </summary>
    [Serializable]
    public class AssetBundleInfo
    {
        /// <summary>
        /// 资源名称
        /// </summary>
        public string AssetName;
        /// <summary>
        /// resource相对路径
        /// </summary>
        public string BundleName;
        /// <summary>
        /// 资源类型
        /// </summary>
        public string ABType;

        /// <summary>
        /// Like AssetInfo, but it also stores an asset type string.
        /// </summary>
        public AssetBundleInfo(string _assetName, string _bdName, string _type)
        {
            AssetName = _assetName;
            BundleName = _bdName;
            ABType = _type;
        }
    }

    /// <summary>
    /// 保存资源AssetBundle信息的一张表
    /// </summary>
    public class AssetBundleConfig
    {
        /// <summary>
        /// 资源列表
        /// </summary>
        public List<AssetBundleInfo> assetBundleInfos = new List<AssetBundleInfo>();
    }

} 

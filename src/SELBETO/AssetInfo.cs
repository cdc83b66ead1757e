/*
 * Defines a serializable record that pairs an asset name with its bundle name, and a
 * ScriptableObject that stores a list of these records as an editable asset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 资源AssetBundle信息
    /// </summary>
    [Serializable]
    public class AssetInfo  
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
        /// Stores both names as given, with no check for null or empty values.
        /// </summary>
        public AssetInfo(string _assetName,string _bundleName)
        {
            AssetName = _assetName;
            BundleName = _bundleName;
        }
    }

    /// <summary>
    /// 保存资源AssetBundle信息的一张表
    /// </summary>
    [Serializable]
    public class AssetInfoList:ScriptableObject
    {
        /// <summary>
        /// 资源列表
        /// </summary>
        public List<AssetInfo> AssetInfos = new List<AssetInfo>();
    }
} 

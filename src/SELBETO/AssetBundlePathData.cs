/*
 * Maps short path names to full paths through a serializable list of PathData pairs, so the
 * mapping can live in a ScriptableObject asset that Unity's inspector can edit. Add, Remove and
 * Get each search the list linearly by ShortPath using ordinal string equality. Add refuses a
 * short path that is already present, so entries added through it stay unique per key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace SELBETO
{
    /*
     * 主要用于给编辑器增加ScriptableObject的类
     * 因为编辑器都不支持Dictionary类型，所以增加了以下类型
     */
    [Serializable]
    public class PathData
    {
        public string ShortPath;
        public string FullPath;

        public PathData(string _shortPath, string _fullPath)
        {
            this.ShortPath = _shortPath;
            this.FullPath = _fullPath;
        }
    }

    /// <summary>
    /// Holds the same PathList shape as AssetBundlePathData but does not derive from
    /// ScriptableObject.
    /// </summary>
    public class AssetBundlePathInfo
    {
        public List<PathData> PathList = new List<PathData>();
    }

    /// <summary>
    /// 路径配置文件
    /// </summary>
    [Serializable]
    public class AssetBundlePathData : ScriptableObject
    {
        [SerializeField]
        public List<PathData> PathList = new List<PathData>();

        /// <summary>
        /// 获取完整路径
        /// </summary>
        /// <param name="_shortPath"></param>
        /// <returns></returns>
        public string Get(string _shortPath)
        {
            // Returns the full path of the first entry whose ShortPath matches, or an empty string
            // when none does, so callers cannot tell a missing key from a stored empty path.
            string fp = "";
            for (int i = 0; i < PathList.Count; i++)
            {
                if (PathList[i].ShortPath == _shortPath)
                {
                    fp = PathList[i].FullPath;
                    break;
                }
            }
            return fp;
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="_shortPath">短路径名</param>
        /// <param name="_fullPath">完整路径</param>
        public void Add(string _shortPath, string _fullPath)
        {
            // Duplicates are ignored rather than overwritten: Add("a","x") followed by
            // Add("a","y") leaves Get("a") returning "x".
            if (!Contains(_shortPath))
            {
                PathData pd = new PathData(_shortPath, _fullPath);
                PathList.Add(pd);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="_shortPath">短路径名</param>
        public void Remove(string _shortPath)
        {
            if (this.Contains(_shortPath))
            {
                Debug.Log("Remove " + _shortPath);
                // Only the first matching entry is removed, and idx stays -1 if no entry matched.
                int idx = -1;
                for (int i = 0; i < PathList.Count; i++)
                {
                    if (PathList[i].ShortPath == _shortPath)
                    {
                        idx = i;
                        break;
                    }
                }

                if (idx != -1)
                {
                    PathList.RemoveAt(idx);
                }
            }
        }

        /// <summary>
        /// 是否包含某个路径
        /// </summary>
        /// <param name="_shortPath">短路径名</param>
        /// <returns>是否包含</returns>
        public bool Contains(string _shortPath)
        {
            foreach (var path in PathList)
            {
                if (path.ShortPath == _shortPath)
                {
                    return true;
                }
            }

            return false;
        }
    }
} 

/*
 * Serializable metadata for saved screenshots (ID, name, time, thumbnail path and full path), plus
 * ThumbInfoData, a list with lookups by ID. Every lookup scans the list from the front and
 * compares IDs with string equality, taking the first match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    /// <summary>
    /// 截图的缩略图信息表
    /// </summary>
    [Serializable]

    public class ThumbInfo
    {
        //截屏保存的索引
        public string ID;
        //截屏文件的名字
        public string Name;
        //截屏文件的保存时间
        public string Time;
        //截屏文件的缩略路径
        public string ThumbPath;
        //截屏文件的原始路径
        public string Path;

        public ThumbInfo()
        {

        }
    }

    public class ThumbInfoData
    {
        /// <summary>
        /// 截图信息列表
        /// </summary>
        [UnityEngine.SerializeField]
        public List<ThumbInfo> ScreenShotInfoList;

        public ThumbInfoData()
        {
            ScreenShotInfoList = new List<ThumbInfo>();
        }

        public void Add(ThumbInfo _info)
        {
            ScreenShotInfoList.Add(_info);
        }
        public void Remove(string _id)
        {
            // Returning right after Remove leaves the foreach before it moves on over the changed
            // list, which would throw. Only the first entry with that ID is removed, and a missing
            // ID does nothing.
            foreach (var info in ScreenShotInfoList)
            {
                if (info.ID == _id)
                {
                    var result = ScreenShotInfoList.Remove(info);
                    return;
                }
            }
        }

        public ThumbInfo GetInfo(string _id)
        {
            // Stays null when no entry has the given ID.
            ThumbInfo result = null;
            foreach (var info in ScreenShotInfoList)
            {
                if (info.ID == _id)
                {
                    result = info;
                    break;
                }
            }

            return result;
        }

        public int GetIndex(string _id)
        {
            for (int i = 0; i < ScreenShotInfoList.Count; i++)
            {
                if (ScreenShotInfoList[i].ID == _id)
                {
                    return i;
                }
            }

            // When no ID matches, 0 is returned.
            return 0;
        }
    }
}

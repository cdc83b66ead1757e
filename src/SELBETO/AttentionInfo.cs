/*
 * A [Serializable] record of five fields for one attention entry, plus AttentionInfoList, a
 * wrapper holding a list of these entries that starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    /// <summary>
    /// 注意事项展示面板的类
    /// </summary>
    [Serializable]
    public class AttentionInfo
    {
        public string ID;
        public string Name;
        public string Belong;
        public bool IsRight;
        public string Info;

        public AttentionInfo()
        {

        }
    }

    [Serializable]
    public class AttentionInfoList
    {
        public List<AttentionInfo> AttentionInfos = new List<AttentionInfo>();
    }
}

/*
 * Stores hotspot groups, each holding point entries whose Position, Forward, Style and Type are
 * kept as strings, and indexes the groups by their Id. Two queries scan every group's points in
 * list order. ContainsType reports whether any point has a given Type. ContainsID returns the Type
 * of the first typed point with a given Id. Neither query uses the index, so both work before Init
 * runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace SELBETO.Anatomy
{
    [Serializable]
    public class HotPointInfo
    {
        public string Id;
        public string Position;
        public string Forward;
        public string Style;
        public string Type;
    }

    [Serializable]
    public class HotPointInfoList
    {
        public string Id;
        public string Type;
        [SerializeField]
        public List<HotPointInfo> HotPointInfos = new List<HotPointInfo>();
    }


    [Serializable]
    public class ModelHotPointList : DataInfoBase<HotPointInfoList>
    {
        public override void Init()
        {
            dicInfo.Clear();
            foreach (HotPointInfoList o in InfoList)
            {
                // When two groups share an Id, the first group is kept and later ones are ignored.
                if (!dicInfo.ContainsKey(o.Id))
                    dicInfo.Add(o.Id, o);
            }
        }

        /// <summary>
        /// 有没有填加对应type的热点
        /// </summary>
        public bool ContainsType(string _type)
        {
            Debug.Log(_type);
            // A null or empty type never matches, so the scan is skipped.
            if (string.IsNullOrEmpty(_type))
                return false;

            foreach (HotPointInfoList list in InfoList)
            {
                foreach (HotPointInfo info in list.HotPointInfos)
                {
                    // Points with a null Type are skipped rather than compared.
                    if (info.Type != null && info.Type.Equals(_type))
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 通过ID查找它是Type类型的是，mark点还是hotpoint
        /// </summary>
        public string ContainsID(string _id)
        {
            Debug.Log(_id);
            if (string.IsNullOrEmpty(_id))
                return null;

            foreach (HotPointInfoList list in InfoList)
            {
                foreach (HotPointInfo info in list.HotPointInfos)
                {
                    // A point counts only when its Type is set, so a matching Id whose Type is
                    // null is passed over.
                    if (info.Type != null)
                    {
                        if (info.Id.Equals(_id))
                        {
                            return info.Type;
                        }
                    }
                }
            }
            // null means _id was empty or no typed point carries this Id.
            return null;
        }

    }
}

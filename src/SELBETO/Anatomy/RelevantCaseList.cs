/*
 * Defines clinical case records and model relation records. Each list indexes its records by Id on
 * Init and keeps the first record when an Id repeats. A relation links a model Id to a ResumeId.
 * GetResumeID reads that link from the index, while ModelMenuMsgControl scans InfoList to go the
 * other way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace SELBETO.Anatomy
{
    [Serializable]
    public class RelevantCase
    {
        public string Id;
        public string Title;
        public string Resume;
    }

    /// <summary>
    /// 临床病例与解剖模型关系
    /// </summary>
    public class RelevantCaseList : DataInfoBase<RelevantCase>
    {
        public override void Init()
        {
            dicInfo.Clear();
            foreach (RelevantCase rc in InfoList)
            {
                // When two cases share an Id, the first one is kept and later ones are skipped.
                if (!dicInfo.ContainsKey(rc.Id))
                    dicInfo.Add(rc.Id, rc);
            }
        }
    }



    /// <summary>
    /// 模型之间的关系
    /// </summary>
    [Serializable]
    public class ModelRealtaionInfo
    {
        public string Id;
        public string NameCN;
        public string NameEN;
        public string ResumeId;
        /// <summary>
        /// Starts empty, so a record without related ids still has a usable list.
        /// </summary>
        public List<string> ReleationIds = new List<string>();
    }

    [Serializable]
    public class ModelRealtaionInfoList : DataInfoBase<ModelRealtaionInfo>
    {
        public override void Init()
        {
            dicInfo.Clear();
            foreach (ModelRealtaionInfo o in InfoList)
            {
                if (!dicInfo.ContainsKey(o.Id))
                    dicInfo.Add(o.Id, o);
            }
        }

        public string GetResumeID(string id)
        {
            // Reads only the index, so it gives null before Init runs or for an unknown id.
            if (dicInfo.ContainsKey(id))
            {
                return dicInfo[id].ResumeId;
            }
            return null;
        }
    }
}

/*
 * Defines the serialized data behind a model: a recursive tree of catalog node ids, part records
 * with their neighbouring parts, and descriptive model information. Both collection types index
 * their records by Id on Init and keep the first record when an Id repeats.
 * ModelInfomationCollection.GetInfo searches InfoList directly instead of the index, so it returns
 * the first list entry with the Id even when Init has not run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace SELBETO.Anatomy
{
    /// <summary>
    /// 关联目录与模型关系
    /// </summary>
    [Serializable]
    public class ModelTreeStuctureInfo
    {
        public string Id;   //目录节点ID
        [SerializeField]
        public List<ModelTreeStuctureInfo> Children; //孩子节点列表
        /// <summary>
        /// Starting each node with an empty list lets Add be called on a new node without a null
        /// check.
        /// </summary>
        public ModelTreeStuctureInfo()
        {
            Children = new List<ModelTreeStuctureInfo>();
        }
        public void Add(ModelTreeStuctureInfo _info)
        {
            Children.Add(_info);
        }
    }

    /// <summary>
    /// 模型部件信息
    /// </summary>
    [Serializable]
    public class ModelPart
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id;
        /// <summary>
        /// 序号
        /// </summary>
        public string Index;
        /// <summary>
        /// 部件位置
        /// </summary>
        public string BodyPosition;
        /// <summary>
        /// 相邻的模型
        /// </summary>
        public string[] AdjoiningModles;

    }

    [Serializable]
    public class ModelPartCollection : DataInfoBase<ModelPart>
    {
        public override void Init()
        {
            dicInfo.Clear();
            foreach (ModelPart ins in InfoList)
            {
                // A part whose Id is already indexed is skipped.
                if (!dicInfo.ContainsKey(ins.Id))
                    dicInfo.Add(ins.Id, ins);
            }
        }
    }


    [Serializable ]
    public class ModelInfomation
    {
        public string Id;
        public string NameCN;
        public string NameEN;
        public string AudioPath;
        public string Resume;
    }
    [Serializable]
    public class ModelInfomationCollection : DataInfoBase<ModelInfomation>
    {
        public override void Init()
        {
            dicInfo.Clear();
            foreach (ModelInfomation ins in InfoList)
            {
                // Same first-wins rule as the other collections.
                if (!dicInfo.ContainsKey(ins.Id))
                    dicInfo.Add(ins.Id, ins);
            }
        }

        public ModelInfomation GetInfo(string _id)
        {
            for (int i = 0; i < InfoList.Count; i++)
            {
                // string.Equals accepts null on either side, so a null _id matches the first entry
                // whose Id is also null.
                if (string.Equals(InfoList[i].Id, _id))
                {
                    return InfoList[i];
                }
            }
            // null when no entry matches.
            return null;
        }
    }

}

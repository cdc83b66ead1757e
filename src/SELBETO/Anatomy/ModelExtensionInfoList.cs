/*
 * Describes extension entries attached to a model (Chinese and English names, thumbnail, video and
 * audio paths, content) and indexes them by Id. The string Type field converts to and from
 * ModelExtensionTypeEnum by member name.
 */
using UnityEngine;
using System;

namespace SELBETO.Anatomy
{
    [Serializable]
    public class ModelExtensionInfo
    {
        public string Id;
        public string NameCN;
        public string NameEN;
        public string Type;
        public string ThumbPath;
        public string videoPath;
        public string audioPath;
        public string Content;
        public static string GetTypeName(int _num)
        {
            // Returns null when _num matches no enum member.
            return Enum.GetName(typeof(ModelExtensionTypeEnum), _num);
        }
        public int GetTypeIndex()
        {
            // Enum.Parse is case-sensitive here and throws if Type is null or is not a member
            // name.
            return (int)Enum.Parse(typeof(ModelExtensionTypeEnum), Type);
        }
    }

    [Serializable]
    public class ModelExtensionInfoList : DataInfoBase<ModelExtensionInfo>
    {
        public override void Init()
        {
            dicInfo.Clear();
            foreach (ModelExtensionInfo o in InfoList)
            {
                // When two entries share an Id, the first one is kept and later ones are skipped.
                if (!dicInfo.ContainsKey(o.Id))
                    dicInfo.Add(o.Id, o);
            }
        }

        public ModelExtensionInfo GetInfo(string id)
        {
            // Reads only the index built by Init, so it returns null before Init runs or for an
            // unknown id.
            if (dicInfo.ContainsKey(id))
            {
                return dicInfo[id];
            }
            return null;

        }
    }
}

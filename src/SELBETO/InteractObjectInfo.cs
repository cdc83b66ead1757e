/*
 * Plain serializable records: InteractObjectInfo describes one marked object by ID, type, name and
 * content, and InteractObjectData holds a list of them plus three button strings, in a form
 * Unity's JsonUtility can read and write.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SELBETO
{
    //标记类
    [Serializable]
    public class InteractObjectInfo
    {
        //名字
        public string Name;
        //id
        public string ID;
        //类型
        public string Type;
        //内容
        public string Content;


        /// <summary>
        /// The parameterless constructor builds an empty record; the other leaves Content unset and
        /// defaults type and name to null.
        /// </summary>
        public InteractObjectInfo() { }
        public InteractObjectInfo(string _id, string _type = null, string _name = null)
        {
            this.ID = _id;
            this.Type = _type;
            this.Name = _name;
        }
    }
    //标记存储类
    [Serializable]
    public class InteractObjectData
    {
        public string BtnAudio;
        public string BtnPhoto;
        public string BtnDetail;
        /// <summary>
        /// Initialised to an empty list, so a new InteractObjectData can take entries without a
        /// null check.
        /// </summary>
        public List<InteractObjectInfo> IObjectInfos = new List<InteractObjectInfo>();
    }
}

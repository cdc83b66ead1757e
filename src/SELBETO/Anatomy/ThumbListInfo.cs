/*
 * Declares the serializable thumbnail record, a set of plain string fields for id, name, info,
 * relative resource path and text content, and its list container built on DataInfoBase.
 */
using System;


namespace SELBETO.Anatomy
{
    //缩略图信息
    [Serializable]
    public class ThumbData
    {
        //项Id
        public string Id;
        //项名称
        public string Name;
        //项信息
        public string Info;
        //项资源相对路径
        public string Path;

        //项内容--针对文本类可做了解
        public string Content;
    }
    [Serializable]
    public class ThumbListInfo : DataInfoBase<ThumbData>
    {

    }
}

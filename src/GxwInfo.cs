using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root record pairing a model's own description with its parts. The Serializable attribute lets
/// Unity's serializer and JsonUtility handle these public fields.
/// </summary>
[System.Serializable]
public class GxwModelInfo
{
    public ParentInfo parentInfo;
    public ChildInfo childInfo;
}

[System.Serializable]
public class ChildInfo
{
    /// <summary>
    /// Initialized here so a new ChildInfo holds an empty list rather than null.
    /// </summary>
    public List<EveryChild> everyChild = new List<EveryChild>();
}

[System.Serializable]
public class EveryChild
{
    public int IDpart;
    /// <summary>
    /// 中文名称
    /// </summary>
    public string nameChinese;
    /// <summary>
    /// 英文名称
    /// </summary>
    public string nameEnglish;
    /// <summary>
    /// 简介
    /// </summary>
    public string introduce;
    /// <summary>
    /// 语音
    /// </summary>
    public string voice;
    /// <summary>
    /// 视频地址
    /// </summary>
    public string video;
    /// <summary>
    /// 图集
    /// </summary>
    public string picture;
    /// <summary>
    /// 模型路径
    /// </summary>
    public string objPath;
}

/// <summary>
/// Carries the same descriptive fields as EveryChild, but has no IDpart and no objPath.
/// </summary>
[System.Serializable]
public class ParentInfo
{
    /// <summary>
    /// 中文名称
    /// </summary>
    public string nameChinese;
    /// <summary>
    /// 英文名称
    /// </summary>
    public string nameEnglish;
    /// <summary>
    /// 简介
    /// </summary>
    public string introduce;
    /// <summary>
    /// 语音
    /// </summary>
    public string voice;
    /// <summary>
    /// 视频地址
    /// </summary>
    public string video;
    /// <summary>
    /// 图集
    /// </summary>
    public string picture;
}

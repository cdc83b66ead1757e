using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 视频信息结构
/// </summary>
[Serializable]
public class VideoInfo
{
    /// <summary>
    /// id
    /// </summary>
    public string ID;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 路径
    /// </summary>
    public string Path;
    /// <summary>
    /// 缩略图
    /// </summary>
    public string Thumb;
    /// <summary>
    /// 标签
    /// </summary>
    public List<string> Tag;
}

/// <summary>
/// 视频信息列表
/// </summary>
[Serializable]
public class VideoData
{
    /// <summary>
    /// Initialised so a deserialised or fresh object never has a null list.
    /// </summary>
    public List<VideoInfo> VideoInfoList = new List<VideoInfo>();
}

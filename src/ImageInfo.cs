using System;
using System.Collections.Generic;

/// <summary>
/// Name and Path are shared by every image record; Path is relative to StreamingAssets.
/// </summary>
[Serializable]
public class ImageInfoBase
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 路径
    /// </summary>
    public string Path;
}

/// <summary>
/// 扩展字段
/// </summary>
[Serializable]
public class ImageInfo : ImageInfoBase
{
    /// <summary>
    /// ID
    /// </summary>
    public string ID;
    /// <summary>
    /// 缩略图路径
    /// </summary>
    public string Thumb;

    /// <summary> 标签 </summary>
    public List<string> Tag;
}

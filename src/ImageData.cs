using System;
using System.Collections.Generic;

/// <summary>
/// 图片库整体数据目录对象
/// </summary>
[Serializable]
public class ImageData
{
    /// <summary> 图片信息集合 </summary>
    public List<ImageInfo> VideoInfoList = new List<ImageInfo>();
}

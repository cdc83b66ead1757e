using System;
using System.Collections.Generic;

/// <summary>
/// One paragraph of an illustrated text, with optional images.
/// </summary>
[Serializable]
public class ParagraphsItem
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 描述内容
    /// </summary>
    public string Content;
    /// <summary>
    /// 图片信息集合
    /// </summary>
    public List<ImageInfo> Images;
}

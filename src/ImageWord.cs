using System;
using System.Collections.Generic;
/// <summary>
/// 图文详情数据
/// </summary>
[Serializable]
public class ImageWord
{
    /// <summary>
    /// 标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 段落集
    /// </summary>
    public List<ParagraphsItem> Paragraphs = new List<ParagraphsItem>();
}

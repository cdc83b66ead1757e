/*
 * Model record with id, name and index strings and a list of same-typed children.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 模型数据
/// </summary>
public interface IModeData
{
    String ID { get; set; }

    string Name { get; set; }

    string Index { set; get; } 

    List<IModeData> ChildData { get; set; }

}

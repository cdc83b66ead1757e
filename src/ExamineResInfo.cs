using UnityEngine;
using System;

/// <summary>
/// Serializable so model entries can be read from data tables and shown in the inspector.
/// </summary>
[Serializable]
public class ExamineResInfo
{
    /// <summary>
    /// 模型id
    /// </summary>
    public string Id;

    /// <summary>
    /// 模型名字
    /// </summary>
    public string Name;
}

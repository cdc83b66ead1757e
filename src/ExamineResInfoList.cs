/*
 * Serializable container for a list of ExamineResInfo entries, each holding a model id and a name.
 */
using System.Collections.Generic;
using UnityEngine;
using SELBETO.Anatomy;

[System.Serializable]
public class ExamineResInfoList : DataInfoBase<ExamineResInfo>
{
    /// <summary>
    /// 模型点列表
    /// </summary>
    public List<ExamineResInfo> examineResInfos = new List<ExamineResInfo>();
}

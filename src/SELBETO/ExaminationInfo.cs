/*
 * [Serializable] question record with its answer texts and the option numbers counted as right,
 * plus ExaminationData, the list wrapper that ExamQuestion fills from JSON via JsonUtility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    /// <summary>
    /// 考试题目的数据类
    /// </summary>
    [Serializable]
    public class ExaminationInfo
    {
        public string ID;
        public string Question;
        public List<string> Answer;
        public List<int> RightOption;

        public ExaminationInfo()
        {

        }
    }

    [Serializable]
    public class ExaminationData
    {
        public List<ExaminationInfo> ExaminationInfoList = new List<ExaminationInfo>();
    }
}

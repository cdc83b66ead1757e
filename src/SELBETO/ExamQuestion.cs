/*
 * Holds one exam. It turns each ExaminationInfo of an ExaminationData into a QuestionItem and
 * keeps a current index, Num. The data is passed in directly, or read as JSON through the
 * IFileOperation taken from SimpleContext. The navigation methods move Num, clamp it to the
 * question range and hand the chosen item to SetQuestionAction, which the caller supplies, while
 * Judge grades the item at Num. Clear drops the items, the callback and the data and resets Num to
 * 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using SELBETO;

namespace SELBETO
{
    /// <summary>
    /// 考试题目类的封装
    /// </summary>
    public class ExamQuestion
    {
        /// <summary>
        /// 当前题目序列
        /// </summary>
        public int Num;
        /// <summary>
        /// 题目数据
        /// </summary>
        private ExaminationData mExaminationData;
        public ExaminationData ExaminationData { get => mExaminationData; set => mExaminationData = value; }
        /// <summary>
        /// 题目序列
        /// </summary>
        public List<QuestionItem> QuestionItemList;
        /// <summary>
        /// 预处理一个文件的相关操作, 读写文件等操作
        /// </summary>
        private IFileOperation fileOperation;
        /// <summary>
        /// 在切换题过的时候去处理
        /// </summary>
        public Action<QuestionItem> SetQuestionAction;

        #region ABOUT

        /// <summary>
        /// 这种方式是通过直接设置数据来，虽然会有强依赖的行为。但是也有好的
        /// 1. 可以更好地让相关的类去处理相关的问题，这样就不需要解耦了。
        /// 2. 因为我们就做个软件，所以是可以这么设计的。
        /// </summary>
        public ExamQuestion()
        {
            QuestionItemList = new List<QuestionItem>();
            // Only this constructor resolves fileOperation, and SetData(string) reads the file
            // through it.
            fileOperation = SimpleContext.Get<IFileOperation>();
        }

        public ExamQuestion(ExaminationData _examinationData)
        {
            QuestionItemList = new List<QuestionItem>();
            SetData(_examinationData);
        }
        #endregion

        ~ExamQuestion()
        {
            Clear();
        }
        /// <summary>
        /// 设置数据集，设置每个问题集
        /// </summary>
        /// <param name="_examinationData"></param>
        public void SetData(ExaminationData _examinationData)
        {
            if (_examinationData == null)
            {
                Debug.LogError("设置失败，_examinationData数据不能为空");
                return;
            }

            this.mExaminationData = _examinationData;
            // Items are appended, not replaced, so calling SetData again without Clear keeps the
            // earlier questions in front of the new ones.
            foreach (var info in _examinationData.ExaminationInfoList)
            {
                QuestionItem qi = new QuestionItem(info);
                QuestionItemList.Add(qi);
            }
        }

        /// <summary>
        /// 设置数据集，设置每个问题集
        /// </summary>
        /// <param name="_dataPath"></param>
        public void SetData(string _dataPath)
        {
            SetData(GetQuestionData(_dataPath));
        }

        /// <summary>
        /// 设置具体的问题,我们可以在这儿使用到UI函数来处理哦
        /// </summary>
        /// <param name="_item"></param>
        public void SetQuestion(QuestionItem _item)
        {
            // Without a handler the item is silently dropped, though SetQuestion(int) has already
            // updated Num by then.
            if (SetQuestionAction != null)
            {
                this.SetQuestionAction(_item);
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < QuestionItemList.Count; i++)
            {
                QuestionItemList[i] = null;
            }

            QuestionItemList.Clear();
            SetQuestionAction = null;
            mExaminationData = null;
            Num = 0;
        }

        /// <summary>
        /// 设置具体的问题,我们可以在这儿使用到UI函数来处理哦
        /// </summary>
        /// <param name="_num"></param>
        public void SetQuestion(int _num)
        {
            Num = _num;
            SetQuestion(GetQuestionItem(_num));
        }

        /// <summary>
        /// 设置下一条问题
        /// </summary>
        public void SetNextQuestion()
        {
            Num += 1;
            // Clamp keeps Num inside the question range: with 5 questions, Num 4 becomes 5 and is
            // clamped back to 4, so the last question is shown again instead of failing.
            Num = Mathf.Clamp(Num, 0, mExaminationData.ExaminationInfoList.Count - 1);
            SetQuestion(Num);
        }

        /// <summary>
        /// 设置上一条问题
        /// </summary>
        public void SetLastQuestion()
        {
            Num -= 1;
            // At the first question Num goes to -1 and is clamped back to 0, so the first question
            // is shown again.
            Num = Mathf.Clamp(Num, 0, mExaminationData.ExaminationInfoList.Count - 1);
            SetQuestion(Num);
        }

        /// <summary>
        /// 获取指定序列的题目
        /// </summary>
        /// <param name="_num"></param>
        /// <returns></returns>
        public QuestionItem GetQuestionItem(int _num)
        {
            // The List indexer throws ArgumentOutOfRangeException for an index outside 0..Count-1,
            // and SetQuestion(int) passes its argument here without clamping.
            return this.QuestionItemList[_num];
        }

        /// <summary>
        /// 判断当前题目的正确与否
        /// </summary>
        public void Judge()
        {
            // Grades whichever question Num points at, so it has to run before Num moves to
            // another question.
            this.GetQuestionItem(Num).Judge();
        }

        /// <summary>
        /// 读取题目数据
        /// </summary>
        /// <param name="_dataPath"></param>
        /// <returns></returns>
        protected ExaminationData GetQuestionData(string _dataPath)
        {
            //不使用直接加载，而是使用文件请求的方式加载
            ExaminationData _info = JsonUtility.FromJson<ExaminationData>(fileOperation.ReadFile(_dataPath));
            Debug.Log(_info.ExaminationInfoList.Count);
            return _info;
        }

    }
}

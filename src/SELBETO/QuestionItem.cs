/*
 * Wraps one ExaminationInfo and records which option numbers the user has picked. AddOption and
 * RemoveOption keep the picks as a list without duplicates. Judge then compares the picks to
 * RightOption, stores the outcome in IsRight, sets IsFinish and hands the result to FinishAction.
 * Judge does not clear the picks, so judging again uses the same selections.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace SELBETO
{
    /// <summary>
    /// 单个试题的封装
    /// </summary>
    public class QuestionItem
    {
        /// <summary>
        /// 记录已经选中的选项
        /// </summary>
        private List<int> optionList;
        /// <summary>
        /// 加载题目的通过
        /// </summary>
        public ExaminationInfo Info;

        private bool mIsFinisth;
        /// <summary>
        /// 判断完题目之后需要执行的回调函数
        /// </summary>
        public Action<bool> FinishAction;

        public bool IsFinish { get => mIsFinisth; }

        private bool mIsRight;
        public bool IsRight { get => mIsRight; }

        public QuestionItem(ExaminationInfo _info)
        {
            Info = _info;
            this.optionList = new List<int>();
        }

        ~QuestionItem()
        {
            optionList = null;
        }

        /// <summary>
        /// 添加已经确定的选项
        /// </summary>
        /// <param name="_option"></param>
        public void AddOption(int _option)
        {
            Debug.Log("当前选中的选项是" + _option);
            // Adding a number that is already picked does nothing, and the count test in Judge
            // relies on that.
            if (!optionList.Contains(_option))
            {
                optionList.Add(_option);
            }
        }

        /// <summary>
        /// 去除已经确定的选项
        /// </summary>
        /// <param name="_option"></param>
        public void RemoveOption(int _option)
        {
            Debug.Log("当前删除选中的选项是" + _option);
            if (optionList.Contains(_option))
            {
                optionList.Remove(_option);
            }
        }

        /// <summary>
        /// 计算题目的正确性，在外部切换题目之前
        /// </summary>
        public void Judge()
        {
            bool _result = true;
            // The answer is right only when the pick count equals RightOption's count and every
            // pick is in RightOption. Since picks are unique, RightOption {1,3} with picks {3,1}
            // is right, picks {1} fail on the count, and picks {1,2} fail on 2.
            if (optionList.Count == this.Info.RightOption.Count)
            {
                for (int i = 0; i < optionList.Count; i++)
                {
                    if (!Info.RightOption.Contains(optionList[i]))
                    {
                        _result = false;
                        break;
                    }
                }
            }
            else
            {
                _result = false;
            }

            mIsRight = _result;
            mIsFinisth = true;

            if (FinishAction != null)
            {
                FinishAction(_result);
            }
        }
    }
}

/*
 * Shows one exam question at a time from the shared ExamQuestion object, rebuilding option toggles
 * and a right-answer list from template objects each time a question is delivered. InitView
 * registers SetQuestionPanel as the question callback, requests question 0 and routes the confirm,
 * previous and next buttons to ExamQuestion. Each option toggle adds or removes its 1-based number
 * on the QuestionItem. The item's FinishAction, set each time a question is shown, displays the
 * right or wrong icon and the right answers, then locks the options once the question is judged.
 */
using SELBETO;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 答题框
/// </summary>
[CustomUIClass("QuestonWinow", typeof(QuestonWinow))]
public class QuestonWinow : CommonUIBase
{
    private GameObject item_option;
    private Scrollbar scrollbar;

    private Button btn_close;
    private Button btn_confirm;
    private Button btn_next;
    private Button btn_last;

    /// <summary>
    /// Sets the display type, double view mode and no click penetration for this window.
    /// </summary>
    public QuestonWinow()
    {
        UIDisType.mUIViewType = SELBETO.UI.UIViewType.OtherView;
        UIDisType.mUIViewMode = SELBETO.UI.UIViewMode.DoubleView;
        UIDisType.mUIPierceType = SELBETO.UI.UIPierceType.NO_Penetrate;
    }

    //选项
    private List<GameObject> optionList = new List<GameObject>();

    private GameObject item_rightAnswer;
    private GameObject rightIcon;
    private GameObject wrongIcon;

    /// <summary>
    /// Clones of item_rightAnswer currently shown, destroyed before each rebuild.
    /// </summary>
    private List<GameObject> rightAnswerList = new List<GameObject>();

    private AttentionInfoList attentionData;
    private ExaminationData data;
    private ExamQuestion examQuestion;

    private Text QuestionText;
    //部分界面是需要全局使用的
    public override void Dispose()
    {
        base.Dispose();
        // Assumes InitView has run, since examQuestion is assigned only there.
        examQuestion.Clear();
        examQuestion = null;
    }

    public override void InitView()
    {
        base.InitView();


        scrollbar = Util.FindChildTrans(UIObject, "Scrollbar").GetComponent<Scrollbar>();
        item_option = Util.FindChildTrans(UIObject, "Option").gameObject;



        btn_close = Util.FindChildTrans(UIObject, "CloseButton").GetComponent<Button>();
        btn_confirm = Util.FindChildTrans(UIObject, "ConfirmButton").GetComponent<Button>();

        //下一题
        btn_next = Util.FindChildTrans(UIObject, "NextButton").GetComponent<Button>();
        //上一题
        btn_last = Util.FindChildTrans(UIObject, "LastButton").GetComponent<Button>();

        item_rightAnswer = Util.FindChildTrans(UIObject, "RightAnswer").gameObject;
        rightIcon = Util.FindChildTrans(UIObject, "RightIconImage").gameObject;
        wrongIcon = Util.FindChildTrans(UIObject, "WrongIconImage").gameObject;

        QuestionText = Util.FindChildTrans(UIObject, "Panel_Anwser/Scrollbar/QuestionImage/QuestionText").GetComponent<Text>();

        examQuestion = AppFacade.GetObject<ExamQuestion>();

        // Registered before the data check, so the window can still be closed when ExaminationData
        // is null.
        RegistButtonClickEvent(btn_close.gameObject, (p) =>
        {
            MonoSingleton<UIManager>.Instance.HideUIView<QuestonWinow>();
        });
        // On missing data InitView stops here, leaving confirm, previous and next without handlers
        // and no question requested.
        if(examQuestion.ExaminationData ==null)
        {
            Debug.LogError("数据集为空");
            return;
        }
        // Assigned before SetQuestion(0) so the callback is in place when the first question is
        // requested.
        examQuestion.SetQuestionAction = SetQuestionPanel;

        examQuestion.SetQuestion(0);

        RegistButtonClickEvent(btn_confirm.gameObject, (p) =>
        {
            examQuestion.Judge();
        });

        //上一题
        RegistButtonClickEvent(btn_last.gameObject, (p) =>
        {
            examQuestion.SetLastQuestion();
        });
        //下一题
        RegistButtonClickEvent(btn_next.gameObject, (p) =>
        {
            examQuestion.SetNextQuestion();
        });
    }

    private void SetQuestionPanel(QuestionItem _item)
    {
        QuestionText.text = _item.Info.Question;

        // Confirm is usable only for an unanswered item.
        btn_confirm.interactable = _item.IsFinish ==false;

        // Old option clones are destroyed and the list is cleared before rebuilding, so only the
        // current question's options remain.
        for (int i = 0; i < optionList.Count; i++)
        {
            UnityEngine.Object.Destroy(optionList[i]);
        }
        optionList.Clear();

        List<string> _options = _item.Info.Answer;
        for (int i = 0; i < _options.Count; i++)
        {
            GameObject _o = UnityEngine.Object.Instantiate(item_option);
            // SetParent keeps world scale by default, so localScale is reset to one after
            // reparenting.
            _o.transform.SetParent(item_option.transform.parent);
            _o.transform.localScale = Vector3.one;

            _o.transform.Find("Label").GetComponent<Text>().text = _options[i];
            // The Checkmark text shows the option's 1-based number: the first answer string shows
            // 1.
            _o.transform.Find("Checkmark").GetComponent<Text>().text = (i + 1).ToString();

            _o.SetActive(true);

            optionList.Add(_o);

            Toggle _t = _o.GetComponent<Toggle>();
            
            //1.绑定事件
            if (_item.IsFinish==false)
            {
                // Copied on each iteration, because a lambda capturing i would see the loop's
                // final value; the third option therefore always adds or removes 3.
                int _optionNum = i + 1;
                _t.onValueChanged.AddListener((p) =>
                {
                    if(p)
                    {
                        _item.AddOption(_optionNum);
                    }
                    else
                    {
                        _item.RemoveOption(_optionNum);
                    }
                });
            }
            else
            {
                _t.interactable = false;
            }
        }

        // A finished item is shown in its judged state: locked options, the right answers and the
        // icon chosen by IsRight.
        if (_item.IsFinish==true)
        {
            CreateRightAnswer(_item.Info.RightOption);
            //显示正确答案
            wrongIcon.SetActive(_item.IsRight == false);
            rightIcon.SetActive(_item.IsRight == true);
        }
        else
        {
            wrongIcon.SetActive(false);
            rightIcon.SetActive(false);

            // An unfinished item clears any right answers left by a previously shown question.
            for (int i = 0; i < rightAnswerList.Count; i++)
            {
                UnityEngine.Object.Destroy(rightAnswerList[i]);
            }
            rightAnswerList.Clear();
        }

        // Reassigned each time the item is displayed, so the handler refers to the current option
        // clones; p is the judgement result that picks the icon.
        _item.FinishAction = (p) =>
        {
            //设置完成情况--批记当前作答的情况

            if(p==false)
            {
                Debug.Log("错误的题目");
            }
            wrongIcon.SetActive(p == false);
            rightIcon.SetActive(p == true);

            btn_confirm.interactable = false;

            //创建文本
            CreateRightAnswer(_item.Info.RightOption);

            //禁止修改
            for (int i = 0; i < optionList.Count; i++)
            {
                optionList[i].GetComponent<Toggle>().interactable = false;
            }
        };

    }



    /// <summary>
    /// Rebuilds the right-answer list from option numbers: for [1, 3] it destroys the old clones
    /// and creates two items labelled 1 and 3.
    /// </summary>
    private void CreateRightAnswer( List<int> _content)
    {
        Debug.Log("创建正确答案");
        for (int i = 0; i < rightAnswerList.Count; i++)
        {
            UnityEngine.Object.Destroy(rightAnswerList[i]);
        }
        rightAnswerList.Clear();

        for (int i = 0; i < _content.Count; i++)
        {
            GameObject _o = UnityEngine.Object.Instantiate(item_rightAnswer);
            _o.transform.SetParent(item_rightAnswer.transform.parent);
            _o.transform.localScale = Vector3.one;

            _o.GetComponentInChildren<Text>().text = _content[i].ToString() ;
            _o.SetActive(true);

            rightAnswerList.Add(_o);
        }
    }

    /// <summary>
    /// Adds nothing to the base update.
    /// </summary>
    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
    }
}

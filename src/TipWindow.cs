/*
 * Shows a short text notice that fades and slides in, holds, then slides up and fades out.
 * UpdateView sets the text and calls Open, whose tween completion callbacks arm a countdown that
 * Update advances each frame; after 1.5 seconds Close starts the exit tweens. With null data the
 * view is shown but the text and animation are left as they were.
 */
using DG.Tweening;
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示框
/// </summary>
[CustomUIClass("TipWindow", typeof(TipWindow))]
public class TipWindow : CommonUIBase
{
    /// <summary>
    /// 提示文本
    /// </summary>
    private Text guidText;

    /// <summary>
    /// 是否关闭
    /// </summary>
    private bool isClose;

    /// <summary>
    /// 计时
    /// </summary>
    private float time;

    /// <summary>
    /// 关闭缓动动画
    /// </summary>
    private DG.Tweening.Tweener closeTweener;

    public TipWindow()
    {
        UIPath = "UI/TipWindow";
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.SingleInstantiate;
        UIDisType.mUIPierceType = UIPierceType.Pierce_1;
    }
    public override void InitView()
    {
        base.InitView();
        guidText = UIObject.GetComponentInChildren<Text>();
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        ShowView();

        if (_uiData == null) { return; }
        guidText.text = _uiData.ToString();

        Open();
    }

    /// <summary>
    /// 打开
    /// </summary>
    private void Open()
    {
        isClose = false;
        time = 0;

        if (closeTweener != null)
        {
            // Kill(true) completes a running exit tween first, so a new message cuts the previous
            // fade-out short before fading in.
            closeTweener.Kill(true);
        }

        // Both tweens last one second and each completion resets the timer, so the 1.5 second hold
        // counts from the later finish.
        UIObject.GetComponent<CanvasGroup>().DOFade(1, 1).OnComplete(() =>
        {
            isClose = true;
            time = 0;
        });
        UIObject.transform.GetComponent<RectTransform>().DOAnchorPosY(0, 1, true).OnComplete(()=> 
        {
            isClose = true;
            time = 0;
        });

    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void Close()
    {
        closeTweener = UIObject.transform.GetComponent<RectTransform>().DOAnchorPosY(100, 1f, true);
        closeTweener = UIObject.GetComponent<CanvasGroup>().DOFade(0, 1f);
    }

    public override void Update()
    {
        if (isClose)
        {
            time += Time.deltaTime;
            if(time > 1.5f)
            {
                Close();
                time = 0;
                isClose = false;
            }
        }
    }
}

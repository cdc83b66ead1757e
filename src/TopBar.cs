/*
 * Top navigation bar that builds its menu buttons from the global TopBarActions through a
 * DynamicButton, using the btn_menu object as its template, and shows the module name from
 * TopBarModuleName. Dispose releases the DynamicButton after the base view.
 */
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顶部导航栏
/// </summary>
[CustomUIClass("TopBar", typeof(TopBar))]
public class TopBar : CommonUIBase
{
    /// <summary>
    /// 按钮
    /// </summary>
    private GameObject button;

    /// <summary>
    /// 模块名称文本
    /// </summary>
    private Text guidText;

    /// <summary>
    /// 动态按钮
    /// </summary>
    private DynamicButton<ButtonActionBase> dynamicButton;

    public TopBar()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.AdditiveInstantiate;
        UIDisType.mUIPierceType = UIPierceType.Pierce_1;
    }

    public override void InitView()
    {
        base.InitView();
        button = Util.FindChildTrans(UIObject, "btn_menu").gameObject;
        guidText = Util.FindChildTrans(UIObject, "Text").GetComponent<Text>();

        // The global action list is read here in InitView, so it has to be filled before the bar
        // initialises.
        dynamicButton = new DynamicButton<ButtonActionBase>(button, UIGlobeVariable.TopBarActions);
        dynamicButton.CreateButtonList();

        SetModuleName();
    }

    /// <summary>
    /// 设置模块名称
    /// </summary>
    private void SetModuleName()
    {
        string moduleName = UIGlobeVariable.TopBarModuleName;
        // A null or empty name hides the label's parent object; otherwise the parent is shown
        // again before the text is set.
        if (string.IsNullOrEmpty(moduleName))
        {
            guidText.text = "";
            guidText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            guidText.transform.parent.gameObject.SetActive(true);
            guidText.text = moduleName;
        }

    }

    //界面释放
    public override void Dispose()
    {
        base.Dispose();
        dynamicButton.Dispose();
    }
}

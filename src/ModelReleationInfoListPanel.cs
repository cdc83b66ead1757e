/*
 * Declares a popup panel that is registered by its UI class name. Its view setup does nothing
 * beyond the base initialization.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;

[CustomUIClass("ModelReleationInfoListPanel", typeof(ModelReleationInfoListPanel))]
public class ModelReleationInfoListPanel : AnatomyModelToolUIBase
{
    private string infoId;

    public ModelReleationInfoListPanel()
    {
        UIDisType.mUIViewType = UIViewType.Popup;
    }
    public override void InitView()
    {
        base.InitView();
    }
}

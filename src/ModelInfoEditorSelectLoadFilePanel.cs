/*
 * Two-button panel for choosing what to open. One button loads an extracted folder into the
 * anatomy manager; the other picks an unzip file and may raise a message window. Either way the
 * panel hides afterwards.
 */
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using SOLNEREX.VRDRMU.Config;

[CustomUIClass("ModelInfoEditorSelectLoadFilePanel", typeof(ModelInfoEditorSelectLoadFilePanel))]
public class ModelInfoEditorSelectLoadFilePanel : ModelZipUIViewBase
{

    public ModelInfoEditorSelectLoadFilePanel()
    {
    }
    public override void InitView()
    {
        base.InitView();

        RegistButtonClickEvent("LoadExtractionButton", (p) =>
        {
            string filePath = SimpleContext.Get<IZIP>().SelectZipFolder();
            // A cancelled or empty selection loads nothing but still closes the panel.
            if (!string.IsNullOrEmpty(filePath))
            {
                MonoSingleton<SELBETO.Anatomy.AnatomyManager>.Instance.Load(filePath);
            }
            MonoSingleton<UIManager>.Instance.HideUI(SELBETO.UI.UIPath.ModelInfoEditorSelectLoadFileWindow,null);
        });

        RegistButtonClickEvent("LoadModelButton", (p) =>
        {
            string unzipPath = Path.GetFileName(SimpleContext.Get<IZIP>().SelectUnzipFile());
            // Only the file name is tested; when it contains ConfigPATH.UNOTIME_LONGNAME, that
            // constant and the name go to the message window as Arg1 and Arg2.
            if (unzipPath.Contains(ConfigPATH.UNOTIME_LONGNAME))
            {
                ManagerCenter.Dispatch(MsgConst.ShowMsgWindow, "", new MessageData<object, object>(ConfigPATH.UNOTIME_LONGNAME, unzipPath));
            }
            MonoSingleton<UIManager>.Instance.HideUI(SELBETO.UI.UIPath.ModelInfoEditorSelectLoadFileWindow,null);
        });
    }
}

/*
 * Window with one input field that shows whatever string UpdateView receives; both buttons only
 * hide it. ConfigContent loads Text/List.txt from streaming assets into the field, and
 * UpdateConfig writes totalContent back to that same file, one entry per line.
 */
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using System;

[CustomUIClass("ConfigFileNameWindow", typeof(ConfigFileNameWindow))]
public class ConfigFileNameWindow : ModelZipUIViewBase
{
    private InputField content;
    private List<string> totalContent = new List<string>();
    public ConfigFileNameWindow()
    {
    }
    public override void InitView()
    {
        base.InitView();
        content = Util.FindChildTrans(UIObject, "TotalContent").GetComponent<InputField>();
        RegistButtonEvent("确认", EventTriggerType.PointerClick, (p) =>
        {
            MonoSingleton<UIManager>.Instance.HideUI(SELBETO.UI.UIPath.ConfigFileNameWindow,null);
        });
        RegistButtonEvent("取消", EventTriggerType.PointerClick, (p) =>
        {
            MonoSingleton<UIManager>.Instance.HideUI(SELBETO.UI.UIPath.ConfigFileNameWindow,null);
        });
    }




    public override void ShowView(Action _action = null)
    {
        base.ShowView(_action);
    }
    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        // This is a direct cast, so a non-string payload throws InvalidCastException.
        string str = (string)_uiData;
        content.text = str;
    }

    private string ConfigContent()
    {
        string str = FileUtil.ReadFileNoCompress(Application.streamingAssetsPath + "/Text/List.txt");
        Debug.Log(str);
        content.text = str;
        return str;
    }

    private void UpdateConfig()
    {
        // An empty list skips the write, so the file is not overwritten with nothing; otherwise
        // File.WriteAllLines replaces its whole content with the collected lines.
        if(totalContent.Count > 0)
        {
            File.WriteAllLines(Application.streamingAssetsPath + "/Text/List.txt", totalContent.ToArray());
        }
    }


}

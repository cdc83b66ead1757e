/*
 * Lets the user name the output zip and choose its folder. The folder is kept in PlayerPrefs under
 * "OutPath" and the full target in IZIP.ZipPath. UpdateView fills the name from the incoming data
 * and previews the full path. Editing the name normalises it to end in ".zip" and updates both the
 * preview and ZipPath. The choose button only updates the preview and a pending folder. Confirm
 * stores that folder, and both Confirm and Cancel hide the window. GetSavePath prefers OutPath and
 * otherwise uses ZipPath's directory.
 */
using DG.Tweening;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

namespace SELBETO
{
    // 压缩包名称输入窗口
    [CustomUIClass("ZipCompressWindow", typeof(ZipCompressWindow))]
    public class ZipCompressWindow : ModelZipUIViewBase
    {
        InputField zipInputName;
        Text curPath;
        /// <summary>
        /// Folder picked in the dialog. It is persisted only when Confirm is pressed.
        /// </summary>
        string path;

        public override void InitView()
        {
            base.InitView();

            zipInputName = Util.FindChildTrans(UIObject, "InputField_Folder").GetComponent<InputField>();
            // The name field stays locked until ShowView enables it.
            zipInputName.interactable = false;
            curPath = Util.FindChildTrans(UIObject, "CurPath").GetComponent<Text>();

            RegistButtonEvent("Button_ChoosePath", EventTriggerType.OnDown, (parentItem) =>
            {
                path = DialogUtil.OpenDirDlg();
                if (!string.IsNullOrEmpty(path))
                {
                    // Preview only: nothing is stored until Confirm.
                    curPath.text = Path.Combine(path, zipInputName.text);
                }
            });

            RegistButtonEvent("Button_Confirm", EventTriggerType.OnDown, (parentItem) =>
            {
                if (!string.IsNullOrEmpty(path))
                {
                    // An empty pick leaves any earlier OutPath in place.
                    PlayerPrefs.SetString("OutPath", path);
                }
                MonoSingleton<UIManager>.Instance.HideUI("ZipCompressWindow");
            });

            RegistButtonEvent("Button_Cancel", EventTriggerType.OnDown, (parentItem) =>
            {
                MonoSingleton<UIManager>.Instance.HideUI("ZipCompressWindow");
            });

            zipInputName.onEndEdit.AddListener((p) =>
            {
                p = p.Trim();
                if (!string.IsNullOrEmpty(p))
                {
                    // The name is split on dots. "heart.zip" has two parts and is rebuilt as
                    // "heart.zip", while "heart" has one part and becomes "heart.zip".
                    string[] strs = p.Split(new char[1] { '.' });
                    if (strs.Length == 2)
                    {
                        // A name such as "heart.rar" clears both the field and the preview and
                        // leaves ZipPath unchanged.
                        if (strs[1] != "zip")
                        {
                            zipInputName.text = null;
                            curPath.text = null;
                            return;
                        }
                        else
                        {
                            zipInputName.text = strs[0] + ".zip";
                        }
                    }
                    else
                    {
                        zipInputName.text = zipInputName.text + ".zip";
                    }

                    curPath.text = Path.Combine(GetSavePath(), zipInputName.text);

                    Debug.Log("curPath:" + curPath.text);
                    // The normalised full path becomes IZIP's target, so the compress handler in
                    // the folder window uses it.
                    SimpleContext.Get<IZIP>().ZipPath = curPath.text;
                }
            });
        }

        public override void ShowView(Action _action = null)
        {
            base.ShowView(_action);
            zipInputName.interactable = true;
        }

        public override void UpdateView(object _uiData = null)
        {
            base.UpdateView(_uiData);
            // The zip file name sent by the folder window arrives here and is cast to string.
            zipInputName.text = (string)_uiData;

            Debug.Log(zipInputName.text);

            if (!string.IsNullOrEmpty(GetSavePath()) && !string.IsNullOrEmpty(zipInputName.text))
            {
                curPath.text = Path.Combine(GetSavePath(), zipInputName.text);
            }
            else
            {
                curPath.text = null;
            }

            Debug.Log("curPath.text:" + curPath.text);
        }

        private string GetSavePath()
        {
            string path = PlayerPrefs.GetString("OutPath");
            // PlayerPrefs.GetString returns "" for a missing key, so with no saved OutPath the
            // directory of the current ZipPath is used.
            if (path == "")
            {
                path = Path.GetDirectoryName(SimpleContext.Get<IZIP>().ZipPath);
            }
            return path;
        }
    }
}

/*
 * Shows progress while a zip is unpacked and then loads the unpacked assets through
 * AnatomyManager. The config button starts decompression through the IZIP service, and isLoading
 * makes repeat clicks do nothing until the load callback or HideView clears it. Update polls IZIP
 * every frame. A new file name takes a pooled or newly cloned text line, and the current line
 * shows "name: N%". HideView deactivates the lines and resets index so they are reused, while
 * Dispose destroys them.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELBETO;
using SELBETO.Anatomy;

namespace SELBETO
{
    // 读取zip解压出来的资源
    [CustomUIClass("ReadZipAssetWindow", typeof(ReadZipAssetWindow))]
    public class ReadZipAssetWindow : ModelZipUIViewBase
    {
        /// <summary>
        /// Container that every cloned progress line is parented under.
        /// </summary>
        Transform parent;
        /// <summary>
        /// Template line: it is hidden in InitView and only its clones are shown.
        /// </summary>
        Text text;
        Text filePathText;
        /// <summary>
        /// Next slot in textList to use. HideView resets it to 0, so the pooled lines are reused
        /// from the start when the window next opens.
        /// </summary>
        private int index;
        List<GameObject> textList = new List<GameObject>();
        private string tempUnzipPath;
        private bool isLoading;
        /// <summary>
        /// Last file name seen. Only a change of name opens a new line, so a name that repeats
        /// across frames keeps updating one line.
        /// </summary>
        private string lastText;

        public override void InitView()
        {
            base.InitView();
            filePathText = Util.FindChildTrans(UIObject, "UIAssetsPath").GetComponent<Text>();
            parent = Util.FindChildTrans(UIObject, "parent");
            text = Util.FindChildTrans(UIObject, "UIAssetsPathCell").GetComponent<Text>();
            text.gameObject.SetActive(false);

            RegistButtonClickEvent("Button_ConfigZipPath", ButtonJump);
        }

        public override void UpdateView(object _uiData = null)
        {
            base.UpdateView(_uiData);
            // _uiData is cast directly, so anything other than a string or null throws
            // InvalidCastException.
            filePathText.text = (string)_uiData;
        }

        public override void HideView(Action _action = null)
        {
            base.HideView(_action);
            tempUnzipPath = null;
            filePathText.text = null;
            for (int i = 0; i < textList.Count; i++)
            {
                textList[i].SetActive(false);
            }
            index = 0;
            isLoading = false;
        }

        public override void Dispose()
        {
            base.Dispose();
            for (int i = 0; i < textList.Count; i++)
            {
                UnityEngine.GameObject.Destroy(textList[i]);
            }
            textList.Clear();
        }

        public override void Update()
        {
            // Read every frame: a name change creates a line, and the percentage is refreshed on
            // the current line.
            string str = SimpleContext.Get<IZIP>().GetCurZipFileName;
            CreatText(str);

            tempUnzipPath = SimpleContext.Get<IZIP>().LoadZipTempPath;
            // When IZIP reports a temp path, the load starts. Its callback re-enables the button
            // and hides ZipUIView.
            if (tempUnzipPath != null)
            {
                Debug.LogFormat("SimpleContext.Get<IZIP>().LoadZipTempPath: {0}", tempUnzipPath);
                MonoSingleton<AnatomyManager>.Instance.Load(tempUnzipPath, () =>
                {
                    isLoading = false;
                    MonoSingleton<UIManager>.Instance.HideUI(UIEnum.ZipUIView);
                });
                tempUnzipPath = null;
            }
        }

        private void CreatText(string mText)
        {
            if (mText != lastText)
            {
                lastText = mText;
                // A change to null is recorded but opens no line, so the previous line keeps being
                // updated.
                if (mText != null)
                {
                    UnityEngine.Debug.Log("文件名：" + mText);
                    CreatText();
                }
            }

            if (curText != null)
            {
                // The result looks like "heart: 42%", with GetProcess supplying the ": 42%" part.
                curText.text = mText + GetProcess();
            }
        }

        Text curText;
        private void CreatText()
        {
            // A pooled line is reused only while index is below Count - 1. For example, with 3
            // pooled lines, slots 0 and 1 are reused and slot 2 clones a new line.
            if (index < textList.Count - 1)
            {
                curText = textList[index].GetComponent<Text>();
                textList[index].SetActive(true);
            }
            else
            {
                GameObject tempText = UnityEngine.GameObject.Instantiate(text.gameObject);
                tempText.SetActive(true);
                // The localScale reset follows SetParent, so the clone shows at unit scale under
                // the new parent.
                tempText.transform.SetParent(parent);
                tempText.transform.localScale = UnityEngine.Vector3.one;
                curText = tempText.GetComponent<Text>();
                textList.Add(tempText);
            }
            index++;
        }

        // 解压进度百分比文字
        private string GetProcess()
        {
            return ": " + SimpleContext.Get<IZIP>().GetDecompProcess.ToString() + "%";
        }

        private void ButtonJump(object p)
        {
            if (!isLoading)
            {
                isLoading = true;
                SimpleContext.Get<IZIP>().Decompression();
            }
        }
    }
}

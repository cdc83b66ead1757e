/*
 * Builds a list of folder rows to pack into one zip, each with a toggle that marks the main
 * folder, and drives compression through IZIP. ShowView resets IZIP and seeds the list with the
 * model path as main plus each sub-directory of its assets folder. The choose button adds more
 * rows. Turning a toggle on relabels that row as main, moves the visible clear button to it, and
 * sets IZIP.ZipPath to that folder plus ".zip". The Button_Clear handler collects the rows into a
 * main path and sub-folder entries, hands them to IZIP and compresses. Update polls save progress
 * into the tip text.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Loxodon.Framework.Asynchronous;
using SELBETO;

namespace SELBETO
{
    [CustomUIClass("ViewZipModelWindow", typeof(ViewZipModelWindow))]
    public class ViewZipModelWindow : ModelZipUIViewBase
    {
        /// <summary>
        /// Hidden template row, cloned once per folder.
        /// </summary>
        private GameObject itemFileObj;
        private Transform parentItem;
        private Text warningText;

        List<GameObject> itemFileUIObjList = new List<GameObject>();
        /// <summary>
        /// Title and clear button of the row last marked main. They let a newly chosen main row
        /// relabel the old one and hide its button.
        /// </summary>
        private Text lastTitleText;
        private GameObject lastButtonClear;
        /// <summary>
        /// When true, the compress handler only logs and does nothing else.
        /// </summary>
        private bool isFileOk;

        public override void InitView()
        {
            base.InitView();
            itemFileObj = Util.FindChildTrans(UIObject, "item_file").gameObject;
            if (itemFileObj != null)
            {
                itemFileObj.SetActive(false);
            }
            parentItem = Util.FindChildTrans(UIObject, "Content");
            warningText = Util.FindChildTrans(UIObject, "TXT_Tips").GetComponent<Text>();

            RegistButtonEvent("Button_ChooseFolder", EventTriggerType.OnDown, ButtonSelectPath);
            RegistButtonEvent("Button_CreatZip", EventTriggerType.OnDown, (p) =>
            {
                string zipName = Path.GetFileName(SimpleContext.Get<IZIP>().ZipPath);

                // Opens the zip-name window. Its UpdateView casts this file name to string to fill
                // the name field.
                ManagerCenter.Dispatch(AreaCode.UI, "1", new MessageData<object, object>(UIEnum.ZipCompressWindow, zipName));
            });
            RegistButtonEvent("Button_Clear", EventTriggerType.OnDown, SelectClearSavePath);
            RegistButtonEvent("Button_Jump", EventTriggerType.OnDown, (p) =>
            {
                MonoSingleton<UIManager>.Instance.HideUI(UIEnum.ZipUIView);
            });
        }

        private void CreatItemFileUI(string path, bool isMain = false)
        {
            // Duplicates are matched by folder name, not full path, so a folder with the same name
            // elsewhere is skipped.
            if (!isExistsPath(path))
            {
                GameObject item = UnityEngine.GameObject.Instantiate(itemFileObj);
                item.transform.SetParent(parentItem);
                item.transform.localScale = UnityEngine.Vector3.one;
                item.SetActive(true);
                // The row's name carries the full folder path. isExistsPath and the compress
                // handler read the path back from it.
                item.name = path;
                itemFileUIObjList.Add(item);

                Text tPath = Util.FindChildTrans(item, "Text_Path").GetComponent<Text>();
                tPath.text = path;
                Toggle toggle = Util.FindChildTrans(item, "ToggleObj").GetComponent<Toggle>();
                Text title = Util.FindChildTrans(item, "Title").GetComponent<Text>();
                Button buttonClear = Util.FindChildTrans(item, "Button_Clear").GetComponent<Button>();

                toggle.isOn = isMain;
                if (isMain)
                {
                    buttonClear.gameObject.SetActive(true);
                    lastButtonClear = buttonClear.gameObject;
                    title.text = "主文件夹";
                    lastTitleText = title;
                    // For example, the path C:/models/heart gives ZipPath C:/models/heart.zip.
                    SimpleContext.Get<IZIP>().ZipPath = path + ".zip";
                }
                else
                {
                    buttonClear.gameObject.SetActive(false);
                    title.text = "子文件夹";
                }
                buttonClear.onClick.AddListener(() =>
                {
                    // The row is removed from the list before it is destroyed, so later loops
                    // never reach a destroyed object.
                    bool isDroped = itemFileUIObjList.Remove(item);

                    UnityEngine.Object.Destroy(item);
                });

                // The toggle's name also carries the path, and the listener builds ZipPath from
                // it.
                toggle.name = tPath.text;
                toggle.onValueChanged.AddListener(isOn =>
                {
                    Debug.Log(tPath.text);

                    Text titleTxt = Util.FindChildTrans(toggle.gameObject, "Title").GetComponent<Text>();
                    Button button_Clear = Util.FindChildTrans(toggle.gameObject.transform.parent.gameObject, "Button_Clear").GetComponent<Button>();
                    if (isOn)
                    {
                        titleTxt.text = "主文件夹";
                        if (lastTitleText != null)
                        {
                            lastTitleText.text = "子文件夹";
                        }
                        lastTitleText = titleTxt;
                        button_Clear.gameObject.SetActive(true);

                        if (lastButtonClear != null)
                        {
                            lastButtonClear.SetActive(false);
                        }
                        lastButtonClear = button_Clear.gameObject;
                        SimpleContext.Get<IZIP>().ZipPath = toggle.name + ".zip";
                    }
                    else
                    {
                        // Turning a toggle off only relabels its row. ZipPath keeps the last main
                        // value until another toggle turns on.
                        titleTxt.text = "子文件夹";
                        button_Clear.gameObject.SetActive(false);
                    }
                });
            }
            else
            {
                Debug.Log("已存在文件夹：" + path);
            }
        }

        public override void Update()
        {
            float process = SimpleContext.Get<IZIP>().GetSaveProcess;
            // A value of 0 leaves the tip text untouched. Values below 100 show "name: N%".
            if (process != 0)
            {
                if (process < 100)
                {
                    string zipName = SimpleContext.Get<IZIP>().GetCurZipFileName;
                    warningText.text = zipName + ": " + process.ToString() + "%";
                }
                else if (process == 100)
                {
                    Debug.Log("解压完成");
                    warningText.text = "解压成功：" + process.ToString() + "%";

                    if (SimpleContext.Get<IZIP>().CompressMultiSuccess)
                    {
                        // The zip's directory is handed to OpenURL. The success flag is then
                        // cleared, so the folder opens once per successful multi-compress.
                        Application.OpenURL(Path.GetDirectoryName(SimpleContext.Get<IZIP>().ZipPath));
                        SimpleContext.Get<IZIP>().CompressMultiSuccess = false;
                    }
                }
            }
        }

        public override void ShowView(Action _action = null)
        {
            base.ShowView(_action);
            // IZIP is reset before any rows are built, so it does not carry over the previous
            // session's list.
            SimpleContext.Get<IZIP>().Init();

            string loadModelPath = ViewModelBinder.Get<SELBETO.Anatomy.AnatomyViewModel>().LoadModelPath;
            if (!string.IsNullOrEmpty(loadModelPath))
            {
                CreatItemFileUI(loadModelPath, true);
                string path = loadModelPath + "/assets";    // assets
                if (Directory.Exists(path))
                {
                    DirectoryInfo dir = new DirectoryInfo(path);
                    DirectoryInfo[] dirInfo = dir.GetDirectories();
                    for (int i = 0; i < dirInfo.Length; i++)
                    {
                        // Each sub-folder of assets becomes a non-main row. Any whose folder name
                        // is already listed is skipped.
                        CreatItemFileUI(dirInfo[i].FullName);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("路径不存在：" + loadModelPath + "/assets");
                }
            }
        }

        public override void HideView(Action _action = null)
        {
            base.HideView(_action);
            // Rows are destroyed rather than pooled, and IZIP is cleared, so the next ShowView
            // rebuilds everything from scratch.
            for (int i = 0; i < itemFileUIObjList.Count; i++)
            {
                UnityEngine.GameObject.Destroy(itemFileUIObjList[i]);
            }
            itemFileUIObjList.Clear();
            SimpleContext.Get<IZIP>().Clear();
        }

        private bool isExistsPath(string path)
        {
            bool isExists = false;
            for (int i = 0; i < itemFileUIObjList.Count; i++)
            {
                if (Path.GetFileName(itemFileUIObjList[i].name) == Path.GetFileName(path))
                {
                    isExists = true;
                    break;
                }
            }
            return isExists;
        }

        private void ButtonSelectPath(object p)
        {
            string zipPath = SimpleContext.Get<IZIP>().SelectZipFolder();
            if (string.IsNullOrEmpty(zipPath))
            {
                return;
            }
            // The first folder picked into an empty list becomes main; after that, picks are
            // added as sub-folders.
            if (itemFileUIObjList.Count > 0)
            {
                CreatItemFileUI(zipPath);
            }
            else
            {
                CreatItemFileUI(zipPath, true);
            }
        }

        private void SelectClearSavePath(object parentItem)
        {
            if (!isFileOk)
            {
                // IZIP's earlier list is cleared before the new main and sub lists are handed
                // over.
                SimpleContext.Get<IZIP>().Clear();

                Debug.Log("准备压缩...");
                string mainPath = null;
                List<ZipFileInfo> zipFileInfos = new List<ZipFileInfo>(5);

                for (int i = 0; i < itemFileUIObjList.Count; i++)
                {
                    GameObject item = itemFileUIObjList[i];

                    // The first Toggle in each row decides its role. If several rows are on, the
                    // last one becomes mainPath; if none is on, mainPath stays null.
                    if (item.GetComponentsInChildren<Toggle>()[0].isOn)
                    {
                        mainPath = item.name;
                        Debug.Log("主文件夹：" + item.name);
                        continue;
                    }
                    else
                    {
                        // The entry gets the full path twice and the folder name once. For
                        // example, D:/m/assets/skin gives the name "skin".
                        ZipFileInfo zipFile = new ZipFileInfo(item.name, item.name, Path.GetFileName(item.name));
                        zipFileInfos.Add(zipFile);
                    }
                }

                SimpleContext.Get<IZIP>().GetZipList(mainPath, zipFileInfos);

                // OutPath is saved by the zip-name window. When it is set, the zip goes there
                // under ZipPath's file name: OutPath E:/out with ZipPath C:/models/heart.zip gives
                // E:/out/heart.zip.
                string outPath = PlayerPrefs.GetString("OutPath");
                string zipAbsolutePath = SimpleContext.Get<IZIP>().ZipPath;
                if (!string.IsNullOrEmpty(outPath))
                {
                    zipAbsolutePath = Path.Combine(outPath, Path.GetFileNameWithoutExtension(zipAbsolutePath) + ".zip");
                }
                Debug.Log("zipPath:" + zipAbsolutePath);
                if (File.Exists(zipAbsolutePath))
                {
                    // When the target file already exists, compression runs only if the Confirm
                    // window invokes this callback.
                    ManagerCenter.Dispatch(AreaCode.UI, "1", new MessageData<object, object, Action>(UIEnum.Confirm, zipAbsolutePath, () =>
                    {
                        SimpleContext.Get<IZIP>().CompressMulti();
                    }));
                }
                else
                {
                    SimpleContext.Get<IZIP>().CompressMulti();
                }
            }
            else
            {
                Debug.Log("文件格式错误。。。");
            }
        }
    }
}

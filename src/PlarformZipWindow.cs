/*
 * Builds a Unity window that gathers model-package folders for Windows desktop, Android and iOS
 * and zips them one platform at a time. Folders appear as rows cloned from a hidden template, one
 * column per platform. Each row's GameObject name holds its folder path, and rows at the same
 * index across the three lists are treated as the same model. Picking a folder for one platform
 * derives the other platforms' paths by swapping the platform name inside the path, then
 * ListModelIsSame marks matching rows and decides whether saving is allowed. Saving copies desktop
 * files into the mobile folders and zips the desktop list; Update then starts the Android and iOS
 * zips in turn as each compression finishes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TouchScript;
using HighlightingSystem;
using SELBETO;
using System;

[CustomUIClass("PlarformZipWindow", typeof(PlarformZipWindow))]
public class PlarformZipWindow : ModelZipUIViewBase
{
    /// <summary>
    /// Platform names double as path markers: paths are tested and rewritten by plain,
    /// case-sensitive substring matching on these strings, and comparing against them selects the
    /// zip file suffix.
    /// </summary>
    const string StandaloneWindows64 = "StandaloneWindows64";
    const string iOS = "iOS";
    const string Android = "Android";
    /// <summary>
    /// Status line that Update fills with zip progress.
    /// </summary>
    private Text Text_info;
    /// <summary>
    /// Column parents for rows; CreatItemFileUI gives new toggles the ToggleGroup found on the
    /// column.
    /// </summary>
    private Transform pc_content;
    private Transform android_content;
    private Transform ios_content;

    /// <summary>
    /// Current folder per platform; SetModelPath fills the two the user did not pick, or sets them
    /// to null when the picked path lacks its own platform name.
    /// </summary>
    private string pc_modelPath = null;
    private string android_modelPath = null;
    private string ios_modelPath = null;

    /// <summary>
    /// Rows of each column in display order; index i across the three lists is treated as one
    /// model, and each GameObject's name is the folder path it stands for.
    /// </summary>
    private List<GameObject> PcModelPathList = new List<GameObject>();
    private List<GameObject> AndroidModelPathList = new List<GameObject>();
    private List<GameObject> IOSModelPathList = new List<GameObject>();
    /// <summary>
    /// Last row created as main per column: slot 0 desktop, 1 iOS, 2 Android.
    /// </summary>
    private GameObject[] lastMainItemArray = new GameObject[3];
    /// <summary>
    /// Hidden template under the desktop column that every row is cloned from.
    /// </summary>
    private GameObject itemObj;

    /// <summary>
    /// True only when ListModelIsSame found no unmatched mobile row; the Save button refuses to run
    /// while it is false.
    /// </summary>
    private bool isSave = false;
    /// <summary>
    /// Path of the main desktop row; all three zip names are built by appending a platform suffix
    /// to it.
    /// </summary>
    private string zipRootPath = null;
    /// <summary>
    /// Counts ZipFile calls in the current save so Update knows which platform to zip next.
    /// </summary>
    private int platformCount = 0;

    public override void InitView()
    {
        base.InitView();
        Text_info = Util.FindChildTrans(UIObject, "Text_info").GetComponent<Text>();
        pc_content = Util.FindChildTrans(UIObject, "content_pc");
        android_content = Util.FindChildTrans(UIObject, "content_android");
        ios_content = Util.FindChildTrans(UIObject, "content_ios");
        // The template sits under the desktop column and is hidden so only its clones are visible.
        itemObj = Util.FindChildTrans(pc_content.gameObject, "item").gameObject;
        itemObj.SetActive(false);
        // Removes any rows left from an earlier use before the buttons are wired.
        ClearAll();
        // Each pick button opens a folder chooser for one platform.
        RegistButtonClickEvent("button_0", (p)=> { SelectButtonModelPath(StandaloneWindows64); });
        RegistButtonClickEvent("button_1", (p) => { SelectButtonModelPath(Android); });
        RegistButtonClickEvent("button_2", (p) => { SelectButtonModelPath(iOS); });
        RegistButtonEvent("button_Save", EventTriggerType.PointerClick, ( parentItem)=>
        {
            // Saving needs matched rows (isSave) and at least one desktop row; otherwise only a
            // log line is written.
            if (isSave)
            {
                if (PcModelPathList.Count > 0)
                {
                    // typeStr collects the names of mobile platforms with no rows; with both
                    // columns empty it reads AndroidiOS before the warning text is appended.
                    string typeStr = null;
                    if (AndroidModelPathList.Count == 0)
                    {
                        typeStr = Android;
                    }
                    if (IOSModelPathList.Count == 0)
                    {
                        if (typeStr != null)
                        {
                            typeStr += iOS;
                        }
                        else
                        {
                            typeStr = iOS;
                        }
                    }
                    // The zip service is initialised on both paths, before either the warning
                    // dialog or the direct start.
                    SimpleContext.Get<IZIP>().Init();
                    if (typeStr != null)
                    {
                        typeStr += "平台模型包不存在，是否继续保存？";
                        // With a platform missing, the user must confirm in a dialog; its callback
                        // starts the save only on confirmation.
                        ManagerCenter.Dispatch(AreaCode.UI, Global.UI.OPEN_WINDOW, new MessageData<object, object, Action>(Global.Platform.PLATFORM_MODEL_ILLEGAL, typeStr, () =>
                        {
                            StartZipAndSave();
                        }));
                    }
                    else
                    {
                        StartZipAndSave();
                    }
                    
                }
                else
                {
                    Debug.Log("模型保存未就绪");
                }
            }
            else
            {
                Debug.Log("模型保存未就绪");
            }
            
        });
        RegistButtonEvent("button_open", EventTriggerType.PointerClick, (parentItem) =>
         {
             // Only the last segment of the current zip path is passed to the open-zip window.
             string floder1 = Path.GetFileName(SimpleContext.Get<IZIP>().ZipPath);
             ManagerCenter.Dispatch(AreaCode.UI, Global.UI.OPEN_WINDOW, new MessageData<object, object>(Global.AnatomyData.OPEN_MODELZIP, floder1));
         });
        RegistButtonEvent("button_back", EventTriggerType.PointerClick, (parentItem) =>
         {
             UIManager.Instance.HideUI(WindowID.PlarformZipWindow, null);
         });
    }

    /// <summary>
    /// 开始压缩保存指定平台
    /// </summary>
    private void StartZipAndSave()
    {
        // Resetting the counter is what lets Update chain Android and iOS after this desktop zip;
        // copying first places the desktop files in the mobile folders before any of them is
        // zipped.
        platformCount = 0;
        CopyDataByPCModel();
        ZipFile(PcModelPathList, (StandaloneWindows64));
    }

    private void ZipFile(List<GameObject> _itemList,string typePath)
    {
        // The shared zip service is cleared, then its output path is set from zipRootPath plus a
        // platform suffix, so m/StandaloneWindows64/heart gives
        // m/StandaloneWindows64/heart_Android.zip for Android.
        SimpleContext.Get<IZIP>().Clear();
        if (typePath==StandaloneWindows64)
        {
            SimpleContext.Get<IZIP>().ZipPath = zipRootPath + "_StandaloneWindows64.zip";
        }
        else if (typePath == Android)
        {
            SimpleContext.Get<IZIP>().ZipPath = zipRootPath + "_Android.zip";
        }
        else if (typePath == iOS)
        {
            SimpleContext.Get<IZIP>().ZipPath = zipRootPath + "_iOS.zip";
        }
        Debug.Log("保存路径：" + SimpleContext.Get<IZIP>().ZipPath);
        string rootPath = null;
        List<ZipFileInfo> fileList = new List<ZipFileInfo>(_itemList.Count - 1);
        // The row whose toggle is on becomes the root passed to GetZipList; every other row is
        // listed as a file entry. With no row toggled on, rootPath stays null.
        foreach (GameObject item in _itemList)
        {
            Toggle toggle = item.GetComponentsInChildren<Toggle>()[0];
            if (toggle.isOn)
            {
                rootPath = item.name;
                Debug.Log("rootPath==" + item.name);
                continue;
            }
            // Each entry takes the folder path for its first two values and the folder name for
            // the third.
            ZipFileInfo fileInfo = new ZipFileInfo(item.name, item.name, Path.GetFileName(item.name));
            fileList.Add(fileInfo);
        }
        List<ZipFileInfo> fileList2 = SimpleContext.Get<IZIP>().GetZipList(rootPath, fileList);
        // A non-empty "OutPath" preference is the folder CompressMulti writes to: the same file name
        // is looked up under that folder instead of next to zipRootPath.
        string savePath = PlayerPrefs.GetString("OutPath");
        string zupPath = SimpleContext.Get<IZIP>().ZipPath;
        if (!string.IsNullOrEmpty(savePath))
        {
            zupPath = Path.Combine(savePath, Path.GetFileName(zupPath));
        }
        Debug.Log("zupPath==" + zupPath);
        // Only the desktop zip asks before replacing an existing output file, and then compression
        // starts from the dialog's callback; mobile zips start straight away.
        if (typePath==StandaloneWindows64)
        {
            if (File.Exists(zupPath))
            {
                ManagerCenter.Dispatch(AreaCode.UI, Global.UI.OPEN_WINDOW, new MessageData<object, object, Action>(Global.AnatomyData.OPEN_INFORMATION_BOX, zupPath, () =>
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
            SimpleContext.Get<IZIP>().CompressMulti();
        }
        // The counter rises as soon as compression is requested, even while the overwrite dialog
        // is still open.
        platformCount += 1;
    }

    private void SelectButtonModelPath(string typePath)
    {
        
        // A cancelled or empty selection leaves all state unchanged.
        string path = SimpleContext.Get<IZIP>().SelectZipFolder();
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        // The picked path is stored for its platform and the other two are derived from it.
        if (typePath== StandaloneWindows64)
        {
            pc_modelPath = path;
            SetModelPath(path, StandaloneWindows64);
        }
        else if (typePath == iOS)
        {
            ios_modelPath = path;
            SetModelPath(path, iOS);
        }
        else if (typePath == Android)
        {
            android_modelPath = path;
            SetModelPath(path, Android);
        }
        // The desktop row is handled first and stops the whole pick when the desktop path is null
        // or lacks the desktop marker; IsNormFolder shows a dialog only in the second case. The
        // first row in an empty desktop column becomes main.
        if (PcModelPathList.Count == 0)
        {
            if (IsNormFolder(pc_modelPath) != null)
            {
                return;
            }
            GameObject obj1 = CreatItemFileUI(pc_modelPath, pc_content, StandaloneWindows64, true);
        }
        else
        {
            if (IsNormFolder(pc_modelPath) != null)
            {
                return;
            }
            // Later desktop rows are added only when no listed row has the same folder name.
            if (!isExistsModelPath(pc_modelPath, PcModelPathList,StandaloneWindows64))
            {
                GameObject obj1 = CreatItemFileUI(pc_modelPath, pc_content, StandaloneWindows64);
            }
        }
        // Mobile rows follow the same rule; null paths and folders missing on disk create nothing
        // because CreatItemFileUI returns null for them.
        if (AndroidModelPathList.Count == 0)
        {
            GameObject obj2 = CreatItemFileUI(android_modelPath, android_content, Android,true);
        }
        else if(!isExistsModelPath(android_modelPath, AndroidModelPathList, Android))
        {
            GameObject obj2 = CreatItemFileUI(android_modelPath, android_content, Android);
        }
        if (IOSModelPathList.Count == 0)
        {
            GameObject obj3 = CreatItemFileUI(ios_modelPath, ios_content, iOS,true);
        }
        else if (!isExistsModelPath(ios_modelPath, IOSModelPathList, iOS))
        {
            GameObject obj3 = CreatItemFileUI(ios_modelPath, ios_content, iOS);
        }
        // Row matching and isSave are recomputed after every pick.
        ListModelIsSame();
    }

    //判定路径文件是否存有相同路径
    private bool isExistsModelPath(string path, List<GameObject> _list,string typePath)
    {
        if (path==null)
        {
            return true;
        }
        string name = Path.GetFileName(path);

        for (int i = 0; i < _list.Count; i++)
        {
            // Matches by folder-name equality, so "arm" counts as present when a
            // listed folder is "arm". A null path is reported as existing, which stops an item
            // from being created for it.
            if (name == Path.GetFileName(_list[i].name))
            {
                return true;
            }
        }
        return false;
    }

    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        // Rows, save readiness and the zip counter are reset so the next opening starts empty.
        ClearAll();
        isSave = false;
        platformCount = 0;
    }

    public override void ShowView(Action _action = null)
    {
        base.ShowView(_action);
        // The desktop path comes from the model loaded in the anatomy view model; nothing is built
        // when it is empty.
        pc_modelPath = ViewModelBinder.Get<SELBETO.Anatomy.AnatomyViewModel>().LoadModelPath;
        if (!string.IsNullOrEmpty(pc_modelPath))
        {
            // Only a path containing the desktop marker is used, otherwise IsNormFolder shows its
            // warning. All three rows are created as main, and mobile rows appear only if their
            // derived folders exist.
            if (IsNormFolder(pc_modelPath) == null)
            {
                SetModelPath(pc_modelPath, StandaloneWindows64);
                GameObject obj1 = CreatItemFileUI(pc_modelPath, pc_content, StandaloneWindows64, true);
                CreatItemFileUI(android_modelPath, android_content, Android, true);
                CreatItemFileUI(ios_modelPath, ios_content, iOS, true);
                bool isSame = ListModelIsSame();
            }
        }
        
    }

    public override void Update()
    {
        // Polls the zip service every frame; a progress of 0 is treated as idle and leaves the
        // text unchanged.
        float progress = SimpleContext.Get<IZIP>().GetSaveProcess;
        if (progress != 0)
        {
            if (progress<1)
            {
               string zipFileName= SimpleContext.Get<IZIP>().GetCurZipFileName;
                // The raw progress value is printed followed by a percent sign.
                Text_info.text = zipFileName + ":进度：" + progress.ToString() + "%";
            }
            else if(progress == 1)
            {
                Debug.Log("进度：" + 1);
                Text_info.text =  "完成：进度：" + progress.ToString() + "%";
                // Clearing the success flag below makes the finishing step run once per
                // compression; later frames at progress 1 only rewrite the text.
                if (SimpleContext.Get<IZIP>().CompressMultiSuccess)
                {
                    // Opens the folder holding the zip just written.
                    Application.OpenURL(Path.GetDirectoryName(SimpleContext.Get<IZIP>().ZipPath));
                    SimpleContext.Get<IZIP>().CompressMultiSuccess = false;
                    // Platforms are zipped one after another: desktop is started by
                    // StartZipAndSave, then each completed compression here starts the next.
                    // platformCount 1 means desktop finished, so Android follows; 2 means Android
                    // finished, so iOS follows. An empty Android list passes straight on to iOS.
                    if (platformCount <= 2)
                    {
                        if (platformCount == 1)
                        {
                            if (AndroidModelPathList.Count > 0)
                            {
                                // ZipFile raises the count to 2, so the next completion reaches
                                // the iOS branch.
                                ZipFile(AndroidModelPathList, (Android));
                            }
                            else if (IOSModelPathList.Count > 0)
                            {
                                // Setting 2 first makes ZipFile raise the count to 3, so nothing
                                // follows iOS.
                                platformCount = 2;
                                ZipFile(IOSModelPathList, (iOS));
                            }
                        }
                        else if (platformCount == 2)
                        {
                            if (IOSModelPathList.Count > 0)
                            {
                                // ZipFile raises the count to 3, which ends the chain.
                                ZipFile(IOSModelPathList, (iOS));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建条目
    /// </summary>
    /// <param name="typePath">平台名</param>
    private GameObject CreatItemFileUI(string path,Transform parent,string typePath,bool isMain=false)
    {
        // Null paths and folders that do not exist on disk produce no row and return null.
        if (IsExitFold(path)!=null)
        {
            return null;
        }
        GameObject item = GameObject.Instantiate(itemObj);
        item.transform.SetParent(parent);
        // Local scale is set back to one because SetParent keeps the world transform by default.
        item.transform.localScale = Vector3.one;
        var toggle = Util.FindChildTrans(item, "Toggle").GetComponent<Toggle>();
        // Joining the column's ToggleGroup limits each column to one toggled-on row.
        toggle.group = parent.GetComponent<ToggleGroup>();
        // The initial state is set before the listener is added below, so creating a main row does
        // not run SetToggle.
        toggle.isOn = isMain;
        GameObject btn_del = Util.FindChildTrans(item, "btn_del").gameObject;
        item.SetActive(true);
        // The folder path is stored in the GameObject name; the other methods read it back from
        // item.name.
        item.name = path;
        Util.FindChildTrans(item, "text_path").GetComponent<Text>().text = path;
        Text text_tip= Util.FindChildTrans(item, "text_tip").GetComponent<Text>();
        Util.FindChildTrans(item, "bg_select").gameObject.SetActive(false);
        // A main desktop row also becomes zipRootPath.
        if (isMain)
        {
            text_tip.text = "主模型";
            if (typePath == StandaloneWindows64)
            {
                zipRootPath = path;
            }
        }
        else
        {
            text_tip.text = "待更新";
        }
        // The delete button captures this row and its platform.
        RegistButtonClickEvent(btn_del, (p)=> { ClearItem(item,typePath); });
        // Switching a row on relabels it, updates zipRootPath for desktop rows and switches off
        // the rows at the same index in the other two columns; switching off only relabels.
        toggle.onValueChanged.AddListener((p) =>
        {
            Text text = Util.FindChildTrans(toggle.gameObject, "Text").GetComponent<Text>();
            if (p)
            {
                text.text = "主模型";
                if (typePath == StandaloneWindows64)
                {
                    zipRootPath = path;
                }
                SetToggle(item, typePath);
            }
            else
            {
                text.text = "待更新";
            }
        });
        // The row is appended at the end of its column, so its list index is the row number used
        // for matching.
        switch (typePath)
        {
            case StandaloneWindows64:
                PcModelPathList.Add(item);
                if (isMain)
                {
                    lastMainItemArray[0] = item;
                }
                break;
            case iOS:
                IOSModelPathList.Add(item);
                if (isMain)
                {
                    lastMainItemArray[1] = item;
                }
                break;
            case Android:
                AndroidModelPathList.Add(item);
                if (isMain)
                {
                    lastMainItemArray[2] = item;
                }
                break;
            default:
                break;
        }
        return item;
    }

    //清除被选的条目
    private void ClearItem(GameObject _item,string typePath)
    {
        // The folder name is read before the row is destroyed and is used to find the same model
        // in the other columns.
        string pcName = Path.GetFileName(_item.name);
        int index = 0;
        switch (typePath)
        {
            case StandaloneWindows64:
                // Removing a row also removes the row at the same index in each other column, but
                // only when that row's folder name is equal. With desktop [a, b] and Android [a,
                // b], deleting desktop b at index 1 also deletes Android b.
                index= PcModelPathList.IndexOf(_item);
                bool isRemove1= PcModelPathList.Remove(_item);
                // Unity defers the actual destruction, but the row has already left the list, so
                // later logic does not see it.
                GameObject.Destroy(_item);
                if (AndroidModelPathList.Count > index)
                {
                    if (pcName == Path.GetFileName(AndroidModelPathList[index].name))
                    {
                        GameObject.Destroy(AndroidModelPathList[index]);
                        AndroidModelPathList.RemoveAt(index);
                    }
                }
                if (IOSModelPathList.Count > index)
                {
                    if (pcName == Path.GetFileName(IOSModelPathList[index].name))
                    {
                        GameObject.Destroy(IOSModelPathList[index]);
                        IOSModelPathList.RemoveAt(index);
                    }
                }
                break;
            case iOS:
                index = IOSModelPathList.IndexOf(_item);
                bool isRemove2 = IOSModelPathList.Remove(_item);
                GameObject.Destroy(_item);
                if (AndroidModelPathList.Count > index)
                {
                    if (pcName == Path.GetFileName(AndroidModelPathList[index].name))
                    {
                        GameObject.Destroy(AndroidModelPathList[index]);
                        AndroidModelPathList.RemoveAt(index);
                    }
                }
                if (PcModelPathList.Count > index)
                {
                    if (pcName == Path.GetFileName(PcModelPathList[index].name))
                    {
                        GameObject.Destroy(PcModelPathList[index]);
                        PcModelPathList.RemoveAt(index);
                    }
                }
                break;
            case Android:
                index = AndroidModelPathList.IndexOf(_item);
                bool isRemove3 = AndroidModelPathList.Remove(_item);
                GameObject.Destroy(_item);
                if (IOSModelPathList.Count > index)
                {
                    if (pcName == Path.GetFileName(IOSModelPathList[index].name))
                    {
                        GameObject.Destroy(IOSModelPathList[index]);
                        IOSModelPathList.RemoveAt(index);
                    }
                }
                if (PcModelPathList.Count > index)
                {
                    if (pcName == Path.GetFileName(PcModelPathList[index].name))
                    {
                        GameObject.Destroy(PcModelPathList[index]);
                        PcModelPathList.RemoveAt(index);
                    }
                }
                break;
            default:
                break;
        }
        // Matching is recomputed because rows below the removed index have moved up one place.
        bool isSame = ListModelIsSame();
    }

    //模型为主模型，将只能选中该平台的主模型
    private void SetToggle(GameObject _item,string typePath)
    {
        // The row index is taken from the clicked row's own column and applied to the other two.
        int index = 0;
        switch (typePath)
        {
            case StandaloneWindows64:
                index = PcModelPathList.IndexOf(_item);
                SetToggle(index, AndroidModelPathList);
                SetToggle(index, IOSModelPathList);
                break;
            case iOS:
                index = IOSModelPathList.IndexOf(_item);
                SetToggle(index, AndroidModelPathList);
                SetToggle(index, PcModelPathList);
                break;
            case Android:
                index = AndroidModelPathList.IndexOf(_item);
                SetToggle(index, IOSModelPathList);
                SetToggle(index, PcModelPathList);
                break;
            default:
                break;
        }
    }

    private void SetToggle(int index,List<GameObject> list)
    {
        // Columns shorter than the index are left alone.
        if (list.Count > index)
        {
            //修改条目
            Util.FindChildTrans(list[index], "Toggle").GetComponent<Toggle>().isOn = false;
        }
    }

    //清除
    private void ClearAll()
    {
        // Destroys every row GameObject, then empties the lists; lastMainItemArray and zipRootPath
        // keep their values.
        for (int i = 0; i < PcModelPathList.Count; i++)
        {
            GameObject.Destroy(PcModelPathList[i]);
        }
        for (int i = 0; i < AndroidModelPathList.Count; i++)
        {
            GameObject.Destroy(AndroidModelPathList[i]);
        }
        for (int i = 0; i < IOSModelPathList.Count; i++)
        {
            GameObject.Destroy(IOSModelPathList[i]);
        }
        PcModelPathList.Clear();
        AndroidModelPathList.Clear();
        IOSModelPathList.Clear();
    }

    private string IsNormFolder(string path)
    {
        // Returns null when the path is accepted; any non-null return means rejected. A null path
        // yields a fixed message with no dialog, and a path without the desktop marker is returned
        // itself after a warning dialog.
        string illegalStr = null;
        if (path==null)
        {
            return "对象为null";
        }
        if (!path.Contains(StandaloneWindows64))
        {
            illegalStr = path; 
            Debug.LogErrorFormat("对象：{0} 不存在 ：{1}平台", path, StandaloneWindows64);
            string des = path + "\n该路径不存在标准模型包；\n请选择正确路径";
            ManagerCenter.Dispatch(AreaCode.UI, Global.UI.OPEN_WINDOW, new MessageData<object, object>(Global.Platform.PLATFORM_MODEL_ILLEGAL, des));
        }
        return illegalStr;
    }

    private string IsExitFold(string _path)
    {
        // Same convention as IsNormFolder: null means the folder exists, a missing folder returns
        // its path after a warning log, and a null path returns a fixed message.
        string noExits = null;
        if (_path==null)
        {
            return "对象为null";
        }
        if (!Directory.Exists(_path))
        {
            noExits = _path;
            Debug.LogWarningFormat("文件：{0} 不存在", noExits);
        }
        return noExits;
    }

    private void SetModelPath(string path, string typePath)
    {
        // Every occurrence of the picked platform's name is replaced to get the sibling paths, so
        // a/StandaloneWindows64/heart gives a/Android/heart and a/iOS/heart. The picked platform's
        // own field is not set here; callers set it.
        switch (typePath)
        {
            case StandaloneWindows64:
                if (path.Contains(StandaloneWindows64))
                {
                    android_modelPath = path.Replace(StandaloneWindows64, Android);
                    ios_modelPath = path.Replace(StandaloneWindows64, iOS);
                }
                else
                {
                    android_modelPath = null;
                    ios_modelPath = null;
                }
                break;
            case iOS:
                if (path.Contains(iOS))
                {
                    pc_modelPath = path.Replace(iOS, StandaloneWindows64); 
                    android_modelPath = path.Replace(iOS, Android);
                }
                else
                {
                    pc_modelPath = null;
                    android_modelPath = null;
                }
                break;
            case Android:
                if (path.Contains(Android))
                {
                    pc_modelPath = path.Replace(Android, StandaloneWindows64);
                    ios_modelPath = path.Replace(Android, iOS);
                }
                else
                {
                    pc_modelPath = null;
                    ios_modelPath = null;
                }
                break;
            default:
                break;
        }
        Debug.LogFormat("pc_modelPath=={0}\nandroid_modelPath=={1}\nios_modelPath=={2}", pc_modelPath, android_modelPath, ios_modelPath);
    }

    private string GetTypePathByModelPath(string path)
    {
        // Checks markers in the order desktop, iOS, Android and returns the first found; a path
        // with none is returned unchanged rather than null.
        if (path.Contains(StandaloneWindows64))
        {
            return StandaloneWindows64;
        }
        else if (path.Contains(iOS))
        {
            return iOS;
        }
        else if (path.Contains(Android))
        {
            return Android;
        }
        return path;
    }

    //（非全）判定标题是否相同，需要保证相同项一一对应
    private bool ListModelIsSame()
    {
        //先获取PC端已发布的模型包，通过对比PC端包匹配，确定移动端需要更新的包
        isSave = true;
        // isSave starts true and any unmatched mobile row clears it. Mobile rows beyond the
        // desktop count are marked unmatched first, then each row i is compared with desktop row
        // i. Shorter mobile columns do not clear isSave, and the method returns true in every
        // case.
        SetModelPathState(AndroidModelPathList);
        SetModelPathState(IOSModelPathList);
        for (int i = 0; i < PcModelPathList.Count; i++)
        {
            string pcName = Path.GetFileName(PcModelPathList[i].name);
            if (i < AndroidModelPathList.Count)
            {
                SetModelPathState(AndroidModelPathList[i], pcName);
            }
            if (i < IOSModelPathList.Count)
            {
                SetModelPathState(IOSModelPathList[i], pcName);
            }
        }
        return true;
    }

    //设置对应项的模型是否更新
    private void SetModelPathState(GameObject item,string PCModelName=null)
    {
        // bg_select is shown for a mobile row that matches its desktop row and hidden otherwise; a
        // null desktop name means no desktop row exists at that index.
        GameObject obj_SaveTip = Util.FindChildTrans(item, "bg_select").gameObject;
        if (PCModelName == null)
        {
            obj_SaveTip.SetActive(false);
            isSave = false;
        }
        else
        {
            // The match is a substring test on the desktop folder name: desktop heart_v2 matches a
            // mobile folder named heart, while desktop heart does not match heart_v2.
            if (PCModelName.Contains(Path.GetFileName(item.name)))
            {
                obj_SaveTip.SetActive(true);
            }
            else
            {
                obj_SaveTip.SetActive(false);
                isSave = false;
            }
        }
    }
    private void SetModelPathState(List<GameObject> _list)
    {
        // Starts at the desktop count, so only mobile rows without a desktop partner are marked.
        for (int i = PcModelPathList.Count; i < _list.Count; i++)
        {
            Debug.Log("SetModelPathState_null" + _list[i]);
            SetModelPathState(_list[i]);
        }
    }

    //将pc端模型拷贝到移动端条目中的目录下，保证一致性
    private void CopyDataByPCModel()
    {
        // Rows are paired by index: desktop row i feeds Android row i and iOS row i when those
        // exist.
        for (int i = 0; i < PcModelPathList.Count; i++)
        {
            string pc_path = PcModelPathList[i].name;
            DirectoryInfo diry1 = new DirectoryInfo(pc_path);
            // Only files directly in the desktop folder are considered, not subfolders.
            FileInfo[] fileInfos = diry1.GetFiles();
            for (int j = 0; j < fileInfos.Length; j++)
            {
                string fileName = fileInfos[j].Name;
                // A file is copied when its name contains the desktop marker and, ignoring case,
                // contains neither ab_ nor metadata; it keeps its name and overwrites any file of
                // that name in the target.
                if (fileName.Contains(StandaloneWindows64))
                {
                    if (!fileName.ToLower().Contains("ab_"))
                    {
                        if (!fileName.ToLower().Contains("metadata"))
                        {
                            Debug.Log(" 拷贝文件 =="+ fileName);
                            if (AndroidModelPathList.Count > i)
                            {
                                string dir1 = Path.Combine(AndroidModelPathList[i].name, fileName);
                                File.Copy(fileInfos[j].FullName, dir1, true);
                            }
                            if (IOSModelPathList.Count > i)
                            {
                                string dir2 = Path.Combine(IOSModelPathList[i].name, fileName);
                                File.Copy(fileInfos[j].FullName, dir2, true);
                            }
                        }
                    }
                }
            }
            // The metadata bundle is looked for beside the folder, not inside it: folder m/heart
            // gives m/heart_StandaloneWindows64metadata.assetbundle. It is copied under a fixed
            // name into a meta subfolder of each mobile row, and that subfolder is created when
            // missing.
            string metapath = pc_path + "_StandaloneWindows64metadata.assetbundle";
            if (File.Exists(metapath))
            {
                Debug.Log(" 拷贝文件="+ metapath);
                if (AndroidModelPathList.Count > i)
                {
                    if (!Directory.Exists(AndroidModelPathList[i].name + "/meta"))
                    {
                        Directory.CreateDirectory(AndroidModelPathList[i].name + "/meta");
                    }
                    string dir1 = Path.Combine(AndroidModelPathList[i].name, "meta\\_StandaloneWindows64metadata.assetbundle");
                    File.Copy(metapath, dir1, true);
                }
                if (IOSModelPathList.Count > i)
                {
                    if (!Directory.Exists(IOSModelPathList[i].name + "/meta"))
                    {
                        var yy = Directory.CreateDirectory(IOSModelPathList[i].name + "/meta");
                    }
                    string dir2 = Path.Combine(IOSModelPathList[i].name, "meta\\_StandaloneWindows64metadata.assetbundle");
                    File.Copy(metapath, dir2, true);
                }
            }
        }
    }

}

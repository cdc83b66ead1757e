/*
 * Keeps a table of extension-info records in step with the view model's ModelListInfos list by
 * cloning the hidden InfoItem template once per record. itemList and idList are parallel: the row
 * at index i shows the record whose Id is at idList[i], and the list's add, remove, update and
 * replace events change both lists together. Records come from a JSON file whose path is
 * remembered in PlayerPrefs, or Info.json in the folder above LoadModelPath when none is stored.
 * Import picks a new file, and Save writes the list back to that same path. Rows are destroyed on
 * hide and rebuilt on show.
 */
using DigitalOpus.MB.Core;
using DG.Tweening;
using Ionic.Zip;
using Loxodon.Framework.Contexts;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

[CustomUIClass("ModelToolDataMgrWindow", typeof(ModelToolDataMgrWindow))]
public class ModelToolDataMgrWindow : AnatomyModelToolUIBase
{
    GameObject infoItem;
    InputField input_search;
    Button btn_add;
    Button btn_import;
    Button btn_save;
    Button btn_close;
    public AnatomyViewModel anatomyViewModel;
    ModelToolViewModel modelToolViewModel;
    private IFileOperation fileOperation;

    /// <summary>
    /// Parallel to idList: both are appended in OnAdd and removed at the same index, so finding an
    /// Id in idList gives the row to change in itemList.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    private List<string> idList = new List<string>();
    private ModelToolEditorMgr modelToolEditorMgr;
    /// <summary>
    /// Snapshot read from disk by InitModelList; ShowView copies it into the view model only when
    /// that list is empty, and it stays null when the file is missing.
    /// </summary>
    private ModelExtensionInfoList modelListInfo;
    public ModelToolDataMgrWindow()
    {
        UIDisType.mUIViewType = UIViewType.SingleUI_RemoveStack_CloseAll;
    }

    public override void InitView()
    {
        fileOperation = SimpleContext.Get<IFileOperation>();
        modelToolEditorMgr = SimpleContext.Get<ModelToolEditorMgr>();
        base.InitView();
        anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        modelToolViewModel = ViewModelBinder.Get<ModelToolViewModel>();
        infoItem = UIObject.transform.FindChildByName("InfoItem").gameObject;
        input_search = UIObject.transform.FindChildByName<InputField>("Input_Search");
        btn_add = UIObject.transform.FindChildByName<Button>("btn_Add");
        btn_import = UIObject.transform.FindChildByName<Button>("btn_Import");
        btn_save = UIObject.transform.FindChildByName<Button>("btn_Save");
        btn_close = UIObject.transform.FindChildByName<Button>("btn_Close");
        // These four subscriptions turn list edits made by other windows into row changes here;
        // Dispose removes the same four.
        modelToolViewModel.ModelListInfos.OnValueChanged += OnValueChanged;
        modelToolViewModel.ModelListInfos.OnAdd += OnAdd;
        modelToolViewModel.ModelListInfos.OnRemove += OnRemove;
        modelToolViewModel.ModelListInfos.OnUpdate += OnUpdateAt;

        btn_close.onClick.AddListener(()=> { HideSelf(null); });
        btn_import.onClick.AddListener(() => { Load(); });
        btn_save.onClick.AddListener(() => { Save(); });
        btn_add.onClick.AddListener(()=>
        {
            // The new record goes only into ModelEditorInfo and is not added to the list here; the
            // add window appends its own record with its own Id.
            ModelExtensionInfo model = new ModelExtensionInfo()
            {
                Id = Util.CreateIDByTime()
            };

            modelToolViewModel.ModelEditorInfo.Value = model;
            ManagerCenter.Dispatch(AnatomyModelToolConst.OpenWindow, UIView.OPEN, UIViewConst.ModelToolInfoAdd);            
        });
        InitModelList();
    }
    
    private void InitModelList()
    {
        // Path order: the path stored by Load, else Info.json in the folder that holds
        // LoadModelPath (for "models/heart" that is "models/Info.json"). A missing file returns
        // early and leaves modelListInfo as it was.
        string url = PlayerPrefs.GetString(AnatomyModelToolConst.ANATOMY_MODEL_EXTENSION_INFO);
        if (string.IsNullOrEmpty(url))
        {
            url = Path.GetDirectoryName(ViewModelBinder.Get<AnatomyViewModel>().LoadModelPath) + "/Info.json";
        }
        if (!File.Exists(url))
        {
            return;
        }

        var info = fileOperation.ReadFile(url);
        modelListInfo = JsonUtility.FromJson<ModelExtensionInfoList>(info);
    }

    public override void Dispose()
    {
        base.Dispose();
        modelToolViewModel.ModelListInfos.OnValueChanged -= OnValueChanged;
        modelToolViewModel.ModelListInfos.OnAdd -= OnAdd;
        modelToolViewModel.ModelListInfos.OnRemove -= OnRemove;
        modelToolViewModel.ModelListInfos.OnUpdate -= OnUpdateAt;
    }
    private void Load()
    {
        string url = PlayerPrefs.GetString(AnatomyModelToolConst.ANATOMY_MODEL_EXTENSION_INFO);
        if (string.IsNullOrEmpty(url))
        {
            url = Path.GetDirectoryName(ViewModelBinder.Get<AnatomyViewModel>().LoadModelPath) + "/Info.json";
        }

        // ZipUtils.Open is given the folder of the current path and a *.json filter; an empty
        // result leaves both the list and the stored path untouched.
        string path = ZipUtils.Open(Path.GetDirectoryName(url), "*.json");
       
        if (!string.IsNullOrEmpty(path))
        {
            // Backslashes are normalised before the path is stored, so later Save and
            // InitModelList calls use this exact file.
            path = path.Replace("\\", "/");
            Debug.Log(path);
            PlayerPrefs.SetString(AnatomyModelToolConst.ANATOMY_MODEL_EXTENSION_INFO, path);
            string text = fileOperation.ReadFile(path);
            Debug.Log(text);
            ModelExtensionInfoList ml = JsonUtility.FromJson<ModelExtensionInfoList>(text);
            
            // The whole list is replaced, not merged, so records missing from the file drop out of
            // the view model.
            modelToolViewModel.ModelListInfos.Value = ml.InfoList;
        }
    }

    private void Save()
    {
        // An empty list returns early, so deleting every row and then saving never writes an empty
        // list over the file.
        if (modelToolViewModel.ModelListInfos.Count <= 0) return;
        string url = PlayerPrefs.GetString(AnatomyModelToolConst.ANATOMY_MODEL_EXTENSION_INFO);
        if (string.IsNullOrEmpty(url))
        {
            url = Path.GetDirectoryName(ViewModelBinder.Get<AnatomyViewModel>().LoadModelPath) + "/Info.json";
        }        
        // Writes to the same path that Load and InitModelList read, so a save followed by the next
        // load round-trips the list.
        modelToolEditorMgr.SaveOpenData<ModelExtensionInfoList,ModelExtensionInfo>(url, modelToolViewModel.ModelListInfos.Value);
    }
    private void OnValueChanged(List<ModelExtensionInfo> _oldList, List<ModelExtensionInfo> _newList)
    {
        // Every existing row is destroyed first so a replaced list leaves no stale rows; a null
        // new list only clears the table.
        for (int i = 0; i < itemList.Count; i++)
        {
            UnityEngine.Object.Destroy(itemList[i]);
        }
        itemList.Clear();
        idList.Clear();

        if (_newList == null) return;
        foreach(var item in _newList)
        {
            OnAdd(item);
        }
    }
    private void OnAdd(ModelExtensionInfo _info)
    {
        // The clone is parented under the template's parent and reset to zero position and unit
        // scale so it sits in the same layout as the template.
        var go = UnityEngine.Object.Instantiate(infoItem);
        go.transform.parent = infoItem.transform.parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        // Txt_ID shows a 1-based row number taken from the current row count, so the third record
        // added shows 3; Txt_Id shows the record's own Id. The number is set once here, and
        // neither OnRemove nor OnUpdateAt changes it.
        go.transform.FindChildByName<Text>("Txt_ID").text = (idList.Count + 1).ToString();
        go.transform.FindChildByName<Text>("Txt_Id").text = _info.Id;
        go.transform.FindChildByName<Text>("Txt_NameCN").text = _info.NameCN;
        go.transform.FindChildByName<Text>("Txt_NameEN").text = _info.NameEN;
        go.transform.FindChildByName<Text>("Txt_Type").text = _info.Type;
        go.transform.FindChildByName<Text>("Txt_Content").text = _info.Content;
        // The delete closure removes this exact record object from the view-model list; destroying
        // the row is left to the OnRemove handler.
        go.transform.FindChildByName<Button>("Btn_Delete").onClick.AddListener(() =>
        {
            modelToolViewModel.ModelListInfos.Remove(_info);
        });
        go.transform.FindChildByName<Button>("Btn_Edit").onClick.AddListener(() => 
        {
            UpdateItem(_info);
        });
        itemList.Add(go);
        idList.Add(_info.Id);
    }
    private void UpdateItem(ModelExtensionInfo _old)
    {
        modelToolViewModel.ModelEditorInfo.Value = _old;
        ManagerCenter.Dispatch(AnatomyModelToolConst.OpenWindow, UIView.OPEN, UIViewConst.ModelToolInfoWindow);
    }
    private void OnRemove(ModelExtensionInfo _old)
    {
        int index = -1;
        // The row is found by Id, and the first match wins; an Id not in the table is ignored.
        // DestroyImmediate removes the row at once, and then both lists drop the same index.
        for(int i = 0; i < idList.Count; i++)
        {           
            if(idList[i] == _old.Id)
            {
                index = i;
                break;
            }
        }
        if (index == -1) return;
        UnityEngine.Object.DestroyImmediate(itemList[index]);
        itemList.RemoveAt(index);
        idList.RemoveAt(index);
    }
    private void OnUpdateAt(ModelExtensionInfo _old, ModelExtensionInfo _new)
    {
        int index = -1;
        for (int i = 0; i < idList.Count; i++)
        {
            if (idList[i] == _old.Id)
            {
                index = i;
                break;
            }
        }
        if (index == -1) return;
        Debug.Log(index + " update: "+ _old.Id);
        // The old closures captured the old record, so both buttons are cleared and rewired to
        // _new; without this, Delete and Edit would keep acting on the replaced object. Txt_ID
        // keeps its row number.
        idList[index] = _new.Id;
        var go = itemList[index];
        go.transform.FindChildByName<Button>("Btn_Delete").onClick.RemoveAllListeners();
        go.transform.FindChildByName<Button>("Btn_Edit").onClick.RemoveAllListeners();

        go.transform.FindChildByName<Text>("Txt_Id").text = _new.Id;
        go.transform.FindChildByName<Text>("Txt_NameCN").text = _new.NameCN;
        go.transform.FindChildByName<Text>("Txt_NameEN").text = _new.NameEN;
        go.transform.FindChildByName<Text>("Txt_Type").text = _new.Type;
        go.transform.FindChildByName<Text>("Txt_Content").text = _new.Content;
        go.transform.FindChildByName<Button>("Btn_Delete").onClick.AddListener(() =>
        {
            modelToolViewModel.ModelListInfos.Remove(_new);
        });
        go.transform.FindChildByName<Button>("Btn_Edit").onClick.AddListener(() => { UpdateItem(_new); });
    }

    /// <summary>
    /// Loads from disk only when the list is empty; otherwise rows are rebuilt from the list the
    /// view model holds.
    /// </summary>
    public override void ShowView(Action _action = null)
    {
        base.ShowView(_action);
        // On a first show with an empty list, the file is read and its records are loaded. On
        // later shows the list already holds records, so the rows come from the list and the file
        // is not read again.
        if (modelToolViewModel.ModelListInfos.Count == 0)
        {
            InitModelList();
        }
        else
        {
            OnValueChanged(null, modelToolViewModel.ModelListInfos.Value);
            return;
        }
        if (modelListInfo == null) return;
        var list = modelListInfo.InfoList;
        if (list == null) return;
        // Clears any rows left over before the rebuild, then hands the file's list to the view
        // model so later shows take the else branch.
        for (int i = 0; i < itemList.Count; i++)
        {
            UnityEngine.Object.Destroy(itemList[i]);
        }
        itemList.Clear();
        idList.Clear();

        foreach (var item in list)
        {
            OnAdd(item);
        }

        modelToolViewModel.ModelListInfos.Value = list;
    }
    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        // Rows are destroyed on every hide and ShowView rebuilds them, so no row object lasts
        // beyond one showing.
        for (int i = 0; i < itemList.Count; i++)
        {
            UnityEngine.Object.Destroy(itemList[i]);
        }
        itemList.Clear();
        idList.Clear();
    }
}

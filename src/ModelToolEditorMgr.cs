/*
 * Drives the model info editor by connecting input and view-model events. The constructor
 * registers both view models, starts in Modify mode, and subscribes to raycast key clicks, anatomy
 * load events, selection changes and model-view list changes. A load reset disposes hotpoint views
 * and clears both view models; a completed load fills extension and relation infos from data
 * tables and then builds hotpoints. Selecting an object picks or creates its relation info, the
 * Save methods write JSON files, and SetModeInfoEditorMode swaps the current model views between
 * hotpoints and anatomy views.
 */
using System;
using System.Collections.Generic;
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;

public class ModelToolEditorMgr : IDisposable
{
    private RayCast rayCast;
    private AnatomyViewModel anatomyViewModel;
    private ModelToolViewModel modelToolViewModel;

    private GameObject EditorHotpoint;

    private HotpointModelShower HotpointModelShower;
    public ModelToolEditorMgr()
    {
        modelToolViewModel = ViewModelBinder.Add<ModelToolViewModel>();
        anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();
        // Modify is the mode in which CreateHotCamera accepts clicks; Otherwise makes it return
        // early.
        modelToolViewModel.infoEditorEnumType = InfoEditorEnumType.Modify;
        rayCast = SimpleContext.Get<RayCast>();
        EditorHotpoint = Resources.Load<GameObject>("ModelTool/PlaceHotpoint");


        var lsner = rayCast as IRayCastKeyDown;

        HotpointModelShower = new HotpointModelShower();
        
        lsner.KeyClickEvent += CreateHotCamera;

        anatomyViewModel.LoadReset += LoadModelReset;
        anatomyViewModel.LoadModelCompleted += LoadModelCompleted;

        // The callback gets the old and new selected object each time currentSelectObject changes.
        anatomyViewModel.Bind<GameObject>(nameof(anatomyViewModel.currentSelectObject), SelectModelObject);

        anatomyViewModel.CurrentAnatomyModelViews.OnValueChanged += UpdateModelViewList;
        anatomyViewModel.CurrentSelectedAnatomyModelViews.OnValueChanged += UpdateSelectedModelViewList;
    }

    ~ModelToolEditorMgr()
    {
        Dispose();
    }

    /// <summary>
    /// Removes the handlers the constructor attached to anatomyViewModel; the finalizer also calls
    /// this.
    /// </summary>
    public void Dispose()
    {
        anatomyViewModel.LoadReset -= LoadModelReset;
        anatomyViewModel.LoadModelCompleted -= LoadModelCompleted;
        anatomyViewModel.UnBind<GameObject>(nameof(anatomyViewModel.currentSelectObject), SelectModelObject);
        anatomyViewModel.CurrentAnatomyModelViews.OnValueChanged -= UpdateModelViewList;
        anatomyViewModel.CurrentSelectedAnatomyModelViews.OnValueChanged -= UpdateSelectedModelViewList;
    }

    private void LoadModelReset()
    {
        // Hotpoint views are disposed before modelToolViewModel.Clear empties the list, which
        // would otherwise lose the references.
        foreach (var item in modelToolViewModel.HotpointModelViews)
        {
            item.Dispose();
        }
        anatomyViewModel.Clear();
        modelToolViewModel.Clear();

        HotpointModelShower.Reset();
    }

    private ModelRealtaionInfoList modelRealtaionInfoList;
    private ModelExtensionInfoList modelExtensionInfoList;
    private void LoadModelCompleted()
    {

        // Either table may come back null, and each branch then falls back to an empty list or
        // dictionary.
        modelRealtaionInfoList = DataManager.Instance.GetTable<ModelRealtaionInfoList>(Constants.FilePath_ModelRealtaionInfoList);

        modelExtensionInfoList = DataManager.Instance.GetTable<ModelExtensionInfoList>(Constants.FilePath_ModelExtensionInfoList);
        if (modelExtensionInfoList != null)
        {
            modelToolViewModel.ModelExtensionInfos.Value = modelExtensionInfoList.InfoList;
        }
        else
        {
            modelToolViewModel.ModelExtensionInfos.Value = new System.Collections.Generic.List<ModelExtensionInfo>();
        }
        
        if (modelRealtaionInfoList != null)
        {
            // Built with the indexer so duplicate Ids keep the last entry instead of making Add
            // throw; for example, two infos with Id "A" leave only the second.
            System.Collections.Generic.Dictionary<string,ModelRealtaionInfo> dicInfo= new System.Collections.Generic.Dictionary<string, ModelRealtaionInfo>();
            foreach(var item in modelRealtaionInfoList.InfoList)
            {
                dicInfo[item.Id] = item;
            }

            modelToolViewModel.ModelRealtaionInfoDictionary.Clear();
            foreach(var item in dicInfo)
            {
                modelToolViewModel.ModelRealtaionInfoDictionary.Add(item.Key,item.Value);
            }
            
        }
        else
        {
            modelToolViewModel.ModelRealtaionInfoDictionary.Clear();
        }
        // Hotpoints are built only after both tables are in place.
        HotpointModelShower.CreateHotpoints();
    }




    private void SelectModelObject(GameObject _oldObj, GameObject _newObj)
    {
        if (_newObj != null)
        {

            ManagerCenter.Dispatch(MsgConst.ShowMsg, (int)MsgParam.TipType.Bubble, "选中模型");
            string s_Name =  _newObj.name;
            // Relation infos are keyed by GameObject name, so objects sharing a name share one
            // entry.
            if (modelToolViewModel.ModelRealtaionInfoDictionary.ContainsKey(s_Name))
            {
                modelToolViewModel.CurrentSelectModelRealtaionInfo.Value = modelToolViewModel.ModelRealtaionInfoDictionary[s_Name];
            }
            else
            {
                // An unknown name gets a new info holding only the Id, stored so later selections
                // of that name reuse it.
                ModelRealtaionInfo info = new ModelRealtaionInfo();
                info.Id = s_Name;
                modelToolViewModel.CurrentSelectModelRealtaionInfo.Value = info;
                modelToolViewModel.ModelRealtaionInfoDictionary[s_Name] = info;
            }


        }
        else
        {
            // A deselect caused by clicking UI keeps the current info; any other deselect clears
            // it.
            if(SELBETO.UI.UIUtil.CheckUIRayCast())
            {
                return;
            }
            modelToolViewModel.CurrentSelectModelRealtaionInfo.Value = null;

        }

    }



    public void SaveData<T, U>(string _fileName, List<U> _list)
        where T : DataInfoBase<U>, new()
        where U : class
    {
        // The path is the loaded model path plus the file name, with "@Assets/" turned into "/";
        // for example, "Data@Assets/Heart" and "a.json" give "Data/Heart/a.json".
        string basePath = anatomyViewModel.LoadModelPath + "/" + _fileName;
        basePath = basePath.Replace("@Assets/", "/");

        // The list is wrapped in a T because JsonUtility does not serialize a bare list as the
        // top-level value.
        T t = new T();
        t.InfoList = _list;
        string content = JsonUtility.ToJson(t);

        SimpleContext.Get<IFileOperation>().WriteFile(basePath, content);
    }

    
    public string SaveOpenData<T, U>(string filePath, List<U> _list)
    where T : DataInfoBase<U>, new()
    where U : class
    {
        string basePath = filePath;

        // An empty path writes nothing and is returned unchanged; otherwise the rewritten path is
        // returned after the file is written and its folder opened.
        if (!string.IsNullOrEmpty(basePath))
        {
            basePath = basePath.Replace("@Assets/", "/");

            Debug.Log(basePath);
            T t = new T();
            t.InfoList = _list;
            string content = JsonUtility.ToJson(t);
            
            SimpleContext.Get<IFileOperation>().WriteFile(basePath, content);

            Application.OpenURL(System.IO.Path.GetDirectoryName(basePath));
        }

        return basePath;
    }


    public void SaveJsonData<T>(string _fileName, T _data) where T : class
    {
        string basePath = anatomyViewModel.LoadModelPath + "/" + _fileName;
        basePath = basePath.Replace("@Assets/", "/");


        // Serializes the object itself, with no wrapper, using the same path rule as SaveData.
        string content = JsonUtility.ToJson(_data);

        SimpleContext.Get<IFileOperation>().WriteFile(basePath, content);
    }


    private void UpdateModelViewList(System.Collections.Generic.List<IAnatomyModelView> _old, System.Collections.Generic.List<IAnatomyModelView> _new)
    {
        // A null new list leaves CurrentModelViews as it was.
        if (_new == null)
        {
            return;
        }

        // Copied element by element because a List<IAnatomyModelView> cannot be assigned to a
        // List<IModelView>.
        System.Collections.Generic.List<IModelView> list = new System.Collections.Generic.List<IModelView>();
        foreach(IAnatomyModelView arg in _new)
        {
            list.Add(arg);
        }

        anatomyViewModel.CurrentModelViews.Value = list;
    }

    private void UpdateSelectedModelViewList(System.Collections.Generic.List<IAnatomyModelView> _old, System.Collections.Generic.List<IAnatomyModelView> _new)
    {
        // Same copy as UpdateModelViewList, this time feeding CurrentSelectedModelViews.
        System.Collections.Generic.List<IModelView> list = new System.Collections.Generic.List<IModelView>();
        foreach (IAnatomyModelView arg in _new)
        {
            list.Add(arg);
        }

        anatomyViewModel.CurrentSelectedModelViews.Value = list;
    }


    public void SetModeInfoEditorMode(InfoEditorEnumType _type)
    {
        // Modify shows the hotpoints and makes them the current views; Otherwise hides them and
        // restores the anatomy views; other values do nothing.
        if (InfoEditorEnumType.Modify == _type)
        {
            System.Collections.Generic.List<IModelView> list = new System.Collections.Generic.List<IModelView>();
            foreach (IModelView arg in modelToolViewModel.HotpointModelViews)
            {
                
                arg.Show();
                list.Add(arg);
            }
            anatomyViewModel.CurrentModelViews.Value = list;
        }
        else if (InfoEditorEnumType.Otherwise == _type)
        {
            foreach (IModelView arg in modelToolViewModel.HotpointModelViews)
            {
                arg.Hide();
            }

            System.Collections.Generic.List<IModelView> list = new System.Collections.Generic.List<IModelView>();
            foreach (IAnatomyModelView arg in anatomyViewModel.CurrentAnatomyModelViews)
            {
                list.Add(arg);
            }
            anatomyViewModel.CurrentModelViews.Value = list;
        }
    }




    private void CreateHotCamera(object hit )
    {
        Debug.Log("锚点创建响应");
        // Clicks are ignored in Otherwise mode and when nothing was hit.
        if (modelToolViewModel.infoEditorEnumType == InfoEditorEnumType.Otherwise)
        {
            return;
        }

        if(hit == null )
        {
            return;
        }

        // This is an as-cast, so a hit of another type reaches CreateHotpoint as null.
        RayHitClass hitValue = hit as RayHitClass;

        HotpointModelShower.CreateHotpoint(hitValue);

    }


}

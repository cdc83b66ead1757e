/*
 * Provides the model info editor's top bar. Its buttons load a model from a chosen zip folder,
 * open the model info creation view, save editor data, quit the application and open the capture
 * view. Services come from SimpleContext in the constructor, and view models come from
 * ViewModelBinder in InitView. Each handler reads the view models when it is clicked. Saving
 * writes up to three files: the relation infos, the extension infos that those relations
 * reference, and the hotpoints grouped by their parent transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;

[CustomUIClass("ModelInfoEditorTopBar", typeof(ModelInfoEditorTopBar))]
public class ModelInfoEditorTopBar : AnatomyModelToolUIBase
{
    AnatomyViewModel anatomyViewModel;
    ModelToolViewModel modelToolViewModel;
    ModelToolEditorMgr modelToolEditorMgr;
    IFileOperation fileOperation;

    private string infoId;

    public ModelInfoEditorTopBar()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        fileOperation = SimpleContext.Get<IFileOperation>();
        modelToolEditorMgr = SimpleContext.Get<ModelToolEditorMgr>();
    }

    public override void InitView()
    {
        anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        modelToolViewModel = ViewModelBinder.Get<ModelToolViewModel>();
        base.InitView();

        RegistButtonClickEvent("createFromZip", (o) => {
            string path = SimpleContext.Get<IZIP>().SelectZipFolder();
            // A null or empty path means no folder was chosen, so nothing is loaded.
            if (!string.IsNullOrEmpty(path))
                MonoSingleton<AnatomyManager>.Instance.Load(path);
        });

        RegistButtonClickEvent("createNewModelInfo", (o) => {
            ManagerCenter.Dispatch(UIEventDispatcher.UIEvent_Show_View, "", ModelInfoEditor.ModelInfoToolView_303);
        });

        // The visible button is shown only when ModelToolConfig.ShowData is set.
        UIObject.transform.FindChildByName("visible").gameObject.SetActive(ModelToolConfig.ShowData);
        RegistButtonClickEvent("visible", (o) => {
        });

        RegistButtonClickEvent("saveModelData", (o) => {
            // extInfos stays null when there are no relation infos, and that skips the extension
            // save below.
            ObservableList<ModelExtensionInfo> extInfos = null;
            if (modelToolViewModel.ModelRealtaionInfoDictionary.Count >= 1)
            {
                extInfos = new ObservableList<ModelExtensionInfo>();
                List<ModelRealtaionInfo> relInfos = new List<ModelRealtaionInfo>();
                foreach (var relInfo in modelToolViewModel.ModelRealtaionInfoDictionary.Value)
                {
                    Debug.Log(relInfo.Value.Id);
                    relInfos.Add(relInfo.Value);
                    // A list entry is taken when its Id equals this relation's ResumeId, or else
                    // when it equals any of its ReleationIds. For a relation with ResumeId A and
                    // ReleationIds B and C, the list entries A, B and D yield A and B.
                    for (int i = 0; i < modelToolViewModel.ModelListInfos.Count; i++)
                    {
                        string listId = modelToolViewModel.ModelListInfos[i].Id;
                        if (relInfo.Value.ResumeId == listId)
                        {
                            extInfos.Add(modelToolViewModel.ModelListInfos[i]);
                        }
                        else
                        {
                            for (int j = 0; j < relInfo.Value.ReleationIds.Count; j++)
                            {
                                if (relInfo.Value.ReleationIds[j] == listId)
                                {
                                    extInfos.Add(modelToolViewModel.ModelListInfos[i]);
                                }
                            }
                        }
                    }
                }
                // All relation infos are written to the relation list file, even when none of them
                // matched a list entry.
                modelToolEditorMgr.SaveData<ModelRealtaionInfoList, ModelRealtaionInfo>(Constants.FilePath_ModelRealtaionInfoList + ".dat", relInfos);
            }
            if (extInfos != null)
            {
                // The extension file is written only when at least one list entry matched.
                if (extInfos.Count > 0)
                {
                    modelToolEditorMgr.SaveData<ModelExtensionInfoList, ModelExtensionInfo>(Constants.FilePath_ModelExtensionInfoList + ".dat", extInfos.Value);
                }
            }

            if (modelToolViewModel.HotpointModelViews.Count >= 1)
            {
                Dictionary<string, HotPointInfoList> lstHotPointInfo = new Dictionary<string, HotPointInfoList>();
                foreach (IModelView mv in modelToolViewModel.HotpointModelViews)
                {
                    // A hotpoint with no entry in dicHotpointInfo gets an empty style and the type
                    // hotpoint.
                    string style = string.Empty;
                    string type = "hotpoint";
                    if (modelToolViewModel.dicHotpointInfo.ContainsKey(mv.ID))
                    {
                        style = modelToolViewModel.dicHotpointInfo[mv.ID].Style;
                        type = modelToolViewModel.dicHotpointInfo[mv.ID].Type;
                    }
                    // Position is stored relative to the parent transform. Forward records the
                    // transform's up axis. Both are converted to strings.
                    HotPointInfo hpInfo = new HotPointInfo()
                    {
                        Id = mv.ID,
                        Style = style,
                        Position = Util.Vector3ToString(mv.Trans.localPosition),
                        Forward = Util.Vector3ToString(mv.Trans.up),
                        Type = type,
                    };
                    // Hotpoints are grouped by the name of their parent transform. Two hotpoints
                    // under one parent and one under another give two lists, holding two and one
                    // hotpoints.
                    string key = mv.Trans.parent.name;
                    if (lstHotPointInfo.ContainsKey(key))
                    {
                        lstHotPointInfo[key].HotPointInfos.Add(hpInfo);
                    }
                    else
                    {
                        HotPointInfoList hpListInfo = new HotPointInfoList()
                        {
                            Id = key,
                            Type = string.Empty,
                            HotPointInfos = new List<HotPointInfo>(),
                        };
                        hpListInfo.HotPointInfos.Add(hpInfo);
                        lstHotPointInfo.Add(key, hpListInfo);
                    }
                }
                ModelHotPointList list = new ModelHotPointList();
                foreach (var a in lstHotPointInfo)
                {
                    list.InfoList.Add(a.Value);
                }
                // This file is written with SaveJsonData, while the other two use SaveData.
                modelToolEditorMgr.SaveJsonData<ModelHotPointList>(AnatomyConfig.HOTPOINT + ".dat", list);
            }
        });

        RegistButtonClickEvent("quieApp", (o) => {
            // Runs a garbage collection and then asks Unity to quit.
            GC.Collect();
            UnityEngine.Application.Quit();
        });
        
        RegistButtonClickEvent("Capture", (o) => {
            // The views currently shown are frozen before the capture view opens over them.
            MonoSingleton<UIManager>.Instance.FreezeCurrentShowUIViews();
            MonoSingleton<UIManager>.Instance.ShowUIView<ModelToolEditorCapture>();
        });
    }
}

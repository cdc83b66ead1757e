/*
 * Lists ModelExtensionInfo entries as clones of a template item. Clicking an item merges that
 * entry into the currently selected relation info. The panel stays in sync with ModelListInfos
 * through its value-changed, add, remove and update events. ShowView rebuilds the list from
 * ModelListInfos, or from ModelExtensionInfos when ModelListInfos is empty, and HideView destroys
 * every clone. itemList and idList run in parallel: the same index always refers to the same
 * displayed entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;

[CustomUIClass("ModelResumeInfoListPanel", typeof(ModelResumeInfoListPanel))]
public class ModelResumeInfoListPanel : AnatomyModelToolUIBase
{
    private string lastID;

    private GameObject infoItem;

    /// <summary>
    /// Every method that adds, removes or clears entries updates both lists together, so their
    /// indexes stay aligned.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();
    private List<string> idList = new List<string>();

    private ModelToolViewModel modelToolViewModel;

    private string infoId;
    public ModelResumeInfoListPanel()
    {
        UIDisType.mUIViewType = UIViewType.Fixed;
        modelToolViewModel = ViewModelBinder.Get<ModelToolViewModel>();
    }
    public override void InitView()
    {
        base.InitView();
        // The template item is only a prototype. Each entry is an active copy of it placed under
        // the same parent.
        infoItem = UIObject.transform.FindChildByName("infoItem").gameObject;
        // These subscriptions need the view model fetched in the constructor.
        modelToolViewModel.ModelListInfos.OnValueChanged += OnValueChanged;
        modelToolViewModel.ModelListInfos.OnAdd += OnAdd;
        modelToolViewModel.ModelListInfos.OnRemove += OnRemove;
        modelToolViewModel.ModelListInfos.OnUpdate += OnUpdateAt;

        RegistButtonClickEvent("close", (o) => {
            HideSelf(null);
        });

        RegistButtonClickEvent("createModelRelationInfo", (o) => {
            // The panel hides itself before the relation panel is shown.
            HideSelf(null);
            ManagerCenter.Dispatch(UIEventDispatcher.UIEvent_Show_View, "", ModelInfoEditor.ModelReleationInfoListPanel_301);
        });

        RegistButtonClickEvent("createModelInfo", (o) => {
            ModelExtensionInfo info = new ModelExtensionInfo()
            {
                Id = Util.CreateIDByTime(),
            };
            // The new info with a time-based id is stored in ModelEditorInfo before the editor
            // view opens, so the editor starts with it.
            modelToolViewModel.ModelEditorInfo.Value = info;
            ManagerCenter.Dispatch(UIEventDispatcher.UIEvent_Show_View, "", ModelInfoEditor.ModelEditorInfo_305);
        });
    }
    /// <summary>
    /// Destroys every clone and clears both lists. A null new list leaves the panel empty;
    /// otherwise each entry is re-added through OnAdd.
    /// </summary>
    private void OnValueChanged(List<ModelExtensionInfo> _oldList, List<ModelExtensionInfo> _newList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject.Destroy(itemList[i]);
        }
        itemList.Clear();
        idList.Clear();
        if (_newList == null)
        {
            return;
        }
        foreach (ModelExtensionInfo _info in _newList)
        {
            OnAdd(_info);
        }
    }
    /// <summary>
    /// Creates one item for an entry and records its id at the same index as its GameObject.
    /// </summary>
    private void OnAdd(ModelExtensionInfo _info)
    {
        // Returns early when any stored id contains this entry's id, so an entry that is already
        // shown is not added twice.
        for (int i = 0; i < idList.Count; i++)
        {
            if (idList[i].Contains(_info.Id))
            {
                return;
            }
        }
        GameObject go = GameObject.Instantiate(infoItem);
        // The clone goes under the template's parent with a reset position and scale, so it lands
        // in the same layout.
        go.transform.parent = infoItem.transform.parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        go.transform.FindChildByName<Text>("NameText").text = _info.NameCN;
        string typeName = "";
        // Maps the four known type codes to display labels. Any other type leaves the label empty.
        switch (_info.Type)
        {
            case "View":
                typeName = "视图";
                break;
            case "Annotation":
                typeName = "注释";
                break;
            case "TypeTwoActor":
                typeName = "演示";
                break;
            case "Video":
                typeName = "视频";
                break;
        }
        go.transform.FindChildByName<Text>("TypeText").text = typeName;
        itemList.Add(go);
        // The click handler captures this entry, so clicking the item passes it to AddInfoEvent.
        go.GetComponent<Button>().onClick.AddListener(() => {
            AddInfoEvent(_info);
        });
        idList.Add(_info.Id);
    }

    /// <summary>
    /// Looks up the entry by exact id. An unknown id is ignored. Otherwise the clone and the id are
    /// removed at the same index.
    /// </summary>
    private void OnRemove(ModelExtensionInfo _old)
    {
        int index = -1;
        for(int i=0;i<idList.Count;i++)
        {
            if (string.Equals(idList[i], _old.Id))
            {
                index = i;
                break;
            }
        }
        if (index == -1) return;
        GameObject.DestroyImmediate(itemList[index]);
        itemList.RemoveAt(index);
        idList.RemoveAt(index);
    }
    /// <summary>
    /// Keeps the existing GameObject but points it at the new entry. The stored id changes from the
    /// old id to the new one, and the click handler is replaced so it passes the new entry.
    /// </summary>
    private void OnUpdateAt(ModelExtensionInfo _old,ModelExtensionInfo _new)
    {
        int index = -1;
        for (int i = 0; i < idList.Count; i++)
        {
            if(string.Equals(idList[i],_old.Id))
            {
                index = i;
                break;
            }
        }
        if (index == -1) return;
        Debug.Log(index + "   " + _old.Id);
        idList[index] = _new.Id;

        GameObject go = itemList[index];
        Button btn = go.GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        go.transform.FindChildByName<Text>("NameText").text = _new.NameCN;
        go.transform.FindChildByName<Text>("TypeText").text = _new.Type;
        btn.onClick.AddListener(()=> { AddInfoEvent(_new); });
    }

    /// <summary>
    /// Prefers ModelListInfos and falls back to ModelExtensionInfos. If the chosen list is null,
    /// the current items are kept as they are.
    /// </summary>
    public override void ShowView(Action _action = null)
    {
        base.ShowView(_action);
        List<ModelExtensionInfo> infos = null;
        if(modelToolViewModel.ModelListInfos.Count > 0)
        {
            infos = modelToolViewModel.ModelListInfos.Value;
        }
        else
        {
            infos = modelToolViewModel.ModelExtensionInfos.Value;
        }
        if (infos == null) return;
        for(int i = 0; i < itemList.Count; i++)
        {
            GameObject.Destroy(itemList[i]);
        }
        itemList.Clear();
        idList.Clear();
        foreach (ModelExtensionInfo _info in infos)
        {
            OnAdd(_info);
        }
    }

    /// <summary>
    /// Destroys every clone when the panel hides, so the next ShowView starts from an empty list.
    /// </summary>
    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject.Destroy(itemList[i]);
        }
        itemList.Clear();
        idList.Clear();
    }

    /// <summary>
    /// Needs CurrentSelectModelRealtaionInfo.Value to be set. It builds a new relation info that
    /// copies Id and names from the selected one. For example, with a selected ResumeId R1 and
    /// ReleationIds X, clicking a View entry V makes V the ResumeId, while clicking an Annotation
    /// entry Y keeps R1 and gives ReleationIds X and Y.
    /// </summary>
    private void AddInfoEvent(ModelExtensionInfo _extInfo)
    {
        ModelRealtaionInfo info = new ModelRealtaionInfo();
        if (_extInfo.Type == "View")
        {
            info.Id = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.Id;
            info.ResumeId = _extInfo.Id;
            info.NameCN = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.NameCN;
            info.NameEN = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.NameEN;
            info.ReleationIds = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.ReleationIds;
        }
        else
        {
            info.Id = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.Id;
            info.ResumeId = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.ResumeId;
            info.NameCN = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.NameCN;
            info.NameEN = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.NameEN;
            if (modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.ReleationIds.Count > 0)
            {
                info.ReleationIds = modelToolViewModel.CurrentSelectModelRealtaionInfo.Value.ReleationIds;
                if (!info.ReleationIds.Contains(_extInfo.Id))
                {
                    info.ReleationIds.Add(_extInfo.Id);
                }
            }
            else
            {
                info.ReleationIds.Add(_extInfo.Id);
            }
        }
        // The clicked entry is added to ModelExtensionInfos. The new relation info then replaces
        // the selected value.
        modelToolViewModel.ModelExtensionInfos.Add(_extInfo);
        modelToolViewModel.CurrentSelectModelRealtaionInfo.Value = info;

    }
}

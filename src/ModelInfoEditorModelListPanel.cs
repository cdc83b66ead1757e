/*
 * Shows one row per model view in the anatomy view model, cloned from an info template or a
 * hotpoint template depending on the editor mode, and keeps each row's name and colour in step
 * with the model relation info dictionary. InitView must run before any event arrives: it finds
 * the templates, panels and toggles, then subscribes handlers to model-view list changes,
 * relation-info changes, reset and the selected object, and Dispose removes the same handlers.
 * Rows are tracked twice: itemList holds every clone so Clear can destroy them, and dicItem maps a
 * view ID to its row for updates, highlighting and removal. Clicking a row selects that view's
 * object and broadcasts a message chosen by the current mode.
 */
using SELBETO.Anatomy;
using SELBETO.UI;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Loxodon.Log;
using SELBETO;

[CustomUIClass(@"ModelInfoEditorModelListPanel", typeof(ModelInfoEditorModelListPanel))]
public class ModelInfoEditorModelListPanel : AnatomyModelToolUIBase
{
    AnatomyViewModel anatomyViewModel;
    ModelToolViewModel modelToolViewModel;


    GameObject infoItemObject;
    GameObject hotpointItemObject;

    IMessenger messenger;
    /// <summary>
    /// Messenger and editor manager come from SimpleContext here; the two view models are only
    /// fetched in InitView.
    /// </summary>
    public ModelInfoEditorModelListPanel() : base()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        messenger = SimpleContext.Get<IMessenger>();
        modelToolEditorMgr = SimpleContext.Get<ModelToolEditorMgr>();
    }

    Toggle toggle_infoEditor;
    Toggle toggle_hotpointEditor;


    Transform modelListPanel;
    Transform hotpointListPanel;

    ModelToolEditorMgr modelToolEditorMgr;
    string infoId;

    /// <summary>
    /// Every clone made by AddItem, including one whose ID is already in dicItem; Clear destroys
    /// them all.
    /// </summary>
    List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Maps a view ID to its row transform; when an ID repeats, the first row's entry is kept.
    /// </summary>
    Dictionary<string, Transform> dicItem = new Dictionary<string, Transform>();


    public override void InitView()
    {
        anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        modelToolViewModel = ViewModelBinder.Get<ModelToolViewModel>();
        base.InitView();
        infoItemObject = UIObject.transform.FindChildByName(@"template_InfoItemObject").gameObject;
        hotpointItemObject = UIObject.transform.FindChildByName(@"template_HotpointItemObject").gameObject;

        toggle_infoEditor = UIObject.transform.FindChildByName<Toggle>(@"toggle_infoEditor");
        toggle_hotpointEditor = UIObject.transform.FindChildByName<Toggle>(@"toggle_hotpointEditor");

        modelListPanel = UIObject.transform.FindChildByName(@"ModelListPanel");
        hotpointListPanel = UIObject.transform.FindChildByName(@"HotpointListPanel");

        // Only the model list panel is switched on at start; the hotpoint panel keeps its authored
        // state until a toggle is pressed.
        modelListPanel.gameObject.SetActive(true);

        // Dispose removes the LoadReset, CurrentModelViews, info dictionary and currentSelectObject
        // handlers.
        anatomyViewModel.LoadReset += OnReset;
        anatomyViewModel.CurrentModelViews.OnValueChanged += UpdateList;
        anatomyViewModel.CurrentModelViews.OnAdd += AddItem;
        anatomyViewModel.CurrentModelViews.OnRemove += RemoveItem;

        modelToolViewModel.ModelRealtaionInfoDictionary.OnUpdate += UpdateItemInfo;
        modelToolViewModel.ModelRealtaionInfoDictionary.OnAdd += AddItemInfo;
        modelToolViewModel.ModelRealtaionInfoDictionary.OnRemove += RemoveItemInfo;

        anatomyViewModel.Bind<GameObject>(@"currentSelectObject", UpdateClickObject);

        // Each toggle writes the mode twice, as InfoEditorType (1 for info, 2 for hotpoint) and as
        // the enum, tells the manager, and swaps the visible panel. Existing rows are not rebuilt;
        // AddItem reads the enum when it runs, so only rows added afterwards use the new mode's
        // template.
        RegistButtonClickEvent(@"toggle_infoEditor", s => {
            modelToolViewModel.InfoEditorType.Value = 1;
            modelToolViewModel.infoEditorEnumType = InfoEditorEnumType.InfoEditor;
            modelToolEditorMgr.SetModeInfoEditorMode(modelToolViewModel.infoEditorEnumType);
            modelListPanel.gameObject.SetActive(true);
            hotpointListPanel.gameObject.SetActive(false);
        });
        RegistButtonClickEvent(@"toggle_hotpointEditor", s => {
            modelToolViewModel.InfoEditorType.Value = 2;
            modelToolViewModel.infoEditorEnumType = InfoEditorEnumType.HotpointEditor;
            modelToolEditorMgr.SetModeInfoEditorMode(modelToolViewModel.infoEditorEnumType);
            modelListPanel.gameObject.SetActive(false);
            hotpointListPanel.gameObject.SetActive(true);
        });

    }

    public override void Dispose()
    {
        base.Dispose();
        anatomyViewModel.LoadReset -= OnReset;
        anatomyViewModel.CurrentModelViews.OnValueChanged -= UpdateList;
        anatomyViewModel.CurrentModelViews.OnAdd -= AddItem;
        anatomyViewModel.CurrentModelViews.OnRemove -= RemoveItem;

        modelToolViewModel.ModelRealtaionInfoDictionary.OnUpdate -= UpdateItemInfo;
        modelToolViewModel.ModelRealtaionInfoDictionary.OnAdd -= AddItemInfo;
        modelToolViewModel.ModelRealtaionInfoDictionary.OnRemove -= RemoveItemInfo;

        anatomyViewModel.UnBind<GameObject>(@"currentSelectObject", UpdateClickObject);
    }

    /// <summary>
    /// Destroys every tracked row and empties both collections, so the next AddItem starts with an
    /// empty index.
    /// </summary>
    void Clear()
    {
        foreach (var o in itemList)
        {
            MonoBehaviour.Destroy(o);
        }

        itemList.Clear();
        dicItem.Clear();
    }

    /// <summary>
    /// Turns on the Toggle of the row whose ID equals the new selected object's name; a null
    /// selection or a name with no row leaves all toggles as they are.
    /// </summary>
    void UpdateClickObject(GameObject _oldObj, GameObject _newObj)
    {
        if (_newObj == null)
        {
            return;
        }
        var name = _newObj.name;
        if (dicItem.ContainsKey(name))
        {
            dicItem[name].GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Rebuilds all rows from the new list. It stops at the first null entry after logging its
    /// 1-based position: for [a, null, b] it builds a row for a, logs 2 and gives b no row.
    /// </summary>
    void UpdateList(List<IModelView> _old, List<IModelView> _new)
    {
        Clear();
        int count = 0;
        foreach (var o in _new)
        {
            count += 1;
            if (o == null)
            {
                Debug.Log(count);
                return;
            }
            AddItem(o);
        }
    }



    /// <summary>
    /// The template is chosen from the editor mode at the time of the call. Assigning
    /// transform.parent keeps the clone's world transform, so local position and scale are reset to
    /// zero and one afterwards.
    /// </summary>
    void AddItem(IModelView _view)
    {
        var _id = _view.ID;
        GameObject _item = null;
        if (modelToolViewModel.infoEditorEnumType == InfoEditorEnumType.HotpointEditor)
        {
            _item = MonoBehaviour.Instantiate(hotpointItemObject);
            _item.transform.parent = hotpointItemObject.transform.parent;
            
        }
        else
        {
            _item = MonoBehaviour.Instantiate(infoItemObject);
            _item.transform.parent = infoItemObject.transform.parent;
        }
        _item.transform.localPosition = Vector3.zero;
        _item.transform.localScale = Vector3.one;

        _item.SetActive(true);
        var trans = _item.transform;
        
        var tex_Name = _item.transform.FindChildByName<Text>(@"text_chineseName");
        Text tex = _item.transform.FindChildByName<Text>(@"text_id");
        tex.text = _id;

        ModelRealtaionInfo realtaionInfo;
        // Colour rule: red when the relation info has a ResumeId or at least one relation ID, gray
        // otherwise or when no info exists. The name text changes only for a non-empty NameCN and
        // otherwise keeps the template's text. AddItemInfo and UpdateItemInfo apply the same rule.
        if (modelToolViewModel.ModelRealtaionInfoDictionary.TryGetValue(_id, out realtaionInfo))
        {
            if (!string.IsNullOrEmpty(realtaionInfo.NameCN))
            {
                tex_Name.text = realtaionInfo.NameCN;
            }
            if (!string.IsNullOrEmpty(realtaionInfo.ResumeId) || realtaionInfo.ReleationIds.Count > 0)
            {
                tex_Name.color = Color.red;
                tex.color = Color.red;
            }
            else
            {
                tex_Name.color = Color.gray;
                tex.color = Color.gray;
            }
        }
        else
        {
            tex_Name.color = Color.gray;
            tex.color = Color.gray;
        }

        if (modelToolViewModel.infoEditorEnumType == InfoEditorEnumType.HotpointEditor)
        {
            // Only hotpoint rows get a delete action: it removes the captured view from
            // HotpointModelViews while its ID is still indexed, and does not destroy the row
            // itself.
            _item.transform.FindChildByName<Button>("btn_delete").onClick.AddListener(() =>
            {
                if (dicItem.ContainsKey(_id))
                {
                    bool r = modelToolViewModel.HotpointModelViews.Remove(_view);
                }
            });
        }

        // Row click: clears the selected views and raises SelectModelEvent. In hotpoint mode it
        // then only broadcasts DefaultAddHotpointInfo; otherwise it sets currentSelectObject,
        // calls ClickObject, adds the view back as the single selection and broadcasts
        // DragEndSelectModel with its ID. The mode is read at click time.
        RegistButtonClickEvent(_item, o =>
        {
            Debug.Log("btn_toggle click" + _item.name);
            anatomyViewModel.CurrentSelectedModelViews.Clear();
            if (anatomyViewModel.SelectModelEvent != null)
            {
                anatomyViewModel.SelectModelEvent(_view.Trans.gameObject);
            }
            if (modelToolViewModel.infoEditorEnumType == InfoEditorEnumType.HotpointEditor)
            {
                messenger.Broadcast(AnatomyMessageType.DefaultAddHotpointInfo.ToString());
            }
            else
            {
                anatomyViewModel.currentSelectObject.Value = _view.Trans.gameObject;
                if (anatomyViewModel.ClickObject != null)
                {
                    anatomyViewModel.ClickObject(_view.Trans.gameObject);
                }
                anatomyViewModel.CurrentSelectedModelViews.Add(_view);
                messenger.Broadcast(AnatomyMessageType.DragEndSelectModel.ToString(), _view.ID);
            }
        });

        // The row is tracked for Clear even when its ID is already indexed, but only the first row
        // for an ID enters dicItem.
        itemList.Add(_item);
        if (dicItem.ContainsKey(_id))
        {
            return;
        }
        dicItem.Add(_id, _item.transform);
    }

    /// <summary>
    /// Runs the same selection steps as a row click for a given view, without needing a row.
    /// </summary>
    void DefaultAddItemInfo(IModelView _view)
    {
        anatomyViewModel.CurrentSelectedModelViews.Clear();
        if (anatomyViewModel.SelectModelEvent != null)
        {
            anatomyViewModel.SelectModelEvent(_view.Trans.gameObject);
        }
        if (modelToolViewModel.infoEditorEnumType == InfoEditorEnumType.HotpointEditor)
        {
            messenger.Broadcast(AnatomyMessageType.DefaultAddHotpointInfo.ToString());
        }
        else
        {
            anatomyViewModel.currentSelectObject.Value = _view.Trans.gameObject;
            if (anatomyViewModel.ClickObject != null)
            {
                anatomyViewModel.ClickObject(_view.Trans.gameObject);
            }
            anatomyViewModel.CurrentSelectedModelViews.Add(_view);
            messenger.Broadcast(AnatomyMessageType.DragEndSelectModel.ToString(), _view.ID);
        }
    }

    /// <summary>
    /// Destroy in Unity takes effect at the end of the frame, so the next line can still read the
    /// row's gameObject to drop it from itemList. An ID with no row is ignored.
    /// </summary>
    void RemoveItem(IModelView _view)
    {

        Debug.Log("RemoveItem _view.ID=" + _view.ID);
        if (dicItem.ContainsKey(_view.ID))
        {
            MonoBehaviour.Destroy(dicItem[_view.ID].gameObject);
            itemList.Remove(dicItem[_view.ID].gameObject);
            bool r = dicItem.Remove(_view.ID);
        }
    }

    /// <summary>
    /// Applies the name and colour rule to the row whose ID gains info; info for an ID with no row
    /// is ignored here, and AddItem picks it up if the row is created later.
    /// </summary>
    void AddItemInfo(string _key, ModelRealtaionInfo _value)
    {
        Debug.Log("AddItemInfo _value.ResumeId=" + _value.ResumeId);
        if (!dicItem.ContainsKey(_key))
        {
            return;
        }
        var item = dicItem[_key];
        var text = item.FindChildByName<Text>("text_id");
        var text_Name = item.FindChildByName<Text>("text_chineseName");


        if(!string.IsNullOrEmpty(_value.NameCN))
        {
            text_Name.text = _value.NameCN;
        }
        if (!string.IsNullOrEmpty(_value.ResumeId) || _value.ReleationIds.Count > 0)
        {
            item.FindChildByName<Text>("text_chineseName").color = Color.red;
            item.FindChildByName<Text>("text_id").color = Color.red;
        }
        else
        {
            item.FindChildByName<Text>("text_chineseName").color = Color.gray;
            item.FindChildByName<Text>("text_id").color = Color.gray;
        }
    }
    /// <summary>
    /// Same rule on an update; an empty NameCN leaves the previously shown name in place.
    /// </summary>
    void UpdateItemInfo(string _key, ModelRealtaionInfo _value)
    {
        if (!dicItem.ContainsKey(_key))
        {
            return;
        }
        var item = dicItem[_key];
        var text = item.FindChildByName<Text>("text_id");
        var text_Name = item.FindChildByName<Text>("text_chineseName");
        if (!string.IsNullOrEmpty(_value.NameCN))
        {
            text_Name.text = _value.NameCN;
        }
        if (!string.IsNullOrEmpty(_value.ResumeId) || _value.ReleationIds.Count > 0)
        {
            text_Name.color = Color.red;
            text.color = Color.red;
        }
        else
        {
            text_Name.color = Color.gray;
            text.color = Color.gray;
        }
    }
    /// <summary>
    /// Removing the info only turns the row gray; the displayed name stays.
    /// </summary>
    void RemoveItemInfo(string _key)
    {
        Debug.Log("RemoveItemInfo _value.ResumeId=" + _key);
        if (!dicItem.ContainsKey(_key))
        {
            return;
        }
        var item = dicItem[_key];
        item.FindChildByName<Text>("text_chineseName").color = Color.gray;
        item.FindChildByName<Text>("text_id").color = Color.gray;
    }
    /// <summary>
    /// Hides both panels, turns the info toggle off and sets the enum back to InfoEditor without
    /// calling SetModeInfoEditorMode or changing InfoEditorType, then destroys every row.
    /// </summary>
    void OnReset()
    {
        modelListPanel.gameObject.SetActive(false);
        hotpointListPanel.gameObject.SetActive(false);
        toggle_infoEditor.isOn = false;
        modelToolViewModel.infoEditorEnumType = InfoEditorEnumType.InfoEditor;
        Clear();
    }
}

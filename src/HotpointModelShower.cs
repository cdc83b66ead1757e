/*
 * Manages the editor's hotpoint markers. It instantiates a marker prefab either at a raycast hit
 * or from the hotpoint data table, and keeps each marker's view in a dictionary keyed by id. Adds
 * and removals in the model tool view model's hotpoint collection are mirrored into that
 * dictionary, the current model views and the per-id hotpoint info. Clicks from the raycaster or
 * the anatomy view model reach ClickObject, which highlights a marker when the clicked object's
 * name is a known id and switches the info editor between hotpoint and model mode. Dispose must be
 * called to detach the handlers the constructor attaches.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;

public class HotpointModelShower : IDisposable
{
    protected IMessenger messager;
    protected ICameraController cameraController;
    protected RayCast rayCast;


    private GameObject EditorHotpoint;
    /// <summary>
    /// Keyed by hotpoint id, and markers are named with that same id, so ClickObject can find a
    /// clicked GameObject's view by its name.
    /// </summary>
    Dictionary<string, IModelView> hotpointViewDic = new Dictionary<string, IModelView>();

    /// <summary>
    /// Kept between clicks so the previous marker can lose its highlight when another object, or
    /// nothing, is selected.
    /// </summary>
    IModelView lastSelectedHotpoint;//从点击出来的热区被选中
    IModelView currentSelectedHotpoint;
    private AnatomyViewModel anatomyViewModel;
    private ModelToolViewModel modelToolViewModel;

    /// <summary>
    /// IMessenger, ICameraController and RayCast must already be registered in SimpleContext, and
    /// the marker prefab must exist under Resources, before this is constructed.
    /// </summary>
    public HotpointModelShower()
    {
        modelToolViewModel = ViewModelBinder.Add<ModelToolViewModel>();
        anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();
        EditorHotpoint = Resources.Load<GameObject>("Prefab/PrefabLink/EditorHotpoint");
        //添加热区，更新热区，删除热区
        messager = SimpleContext.Get<IMessenger>();
        cameraController = SimpleContext.Get<ICameraController>();
        rayCast = SimpleContext.Get<RayCast>();
        //加响应 select from model the Event
        rayCast.ClickEvent += ClickedObject;
        //加响应 select from model the Event
        rayCast.ClickEvent += ClickObject;
        //加响应 select from UItree animation Event
        anatomyViewModel.SelectModelEvent += ClickObject;
        //加响应 select from UItree Event
        anatomyViewModel.ClickedBtnState += ClickedObject;
        modelToolViewModel.HotpointModelViews.OnUpdate += UpdateHotpoint;
        modelToolViewModel.HotpointModelViews.OnAdd += AddHotpoint;
        modelToolViewModel.HotpointModelViews.OnRemove += RemoveHotpoint;

        // Lets other code focus the camera on a hotpoint by sending its id on the "ForcusObj"
        // message.
        messager.AddListener<string>("ForcusObj", Forcus2Point);

    }

    /// <summary>
    /// 摄像机聚焦到热点
    /// </summary>
    /// <param name="_id"></param>
    void Forcus2Point(string _id)
    {
        // Ids with no marker in this instance are ignored.
        if (!hotpointViewDic.ContainsKey(_id))
            return;
        var trans = hotpointViewDic[_id].Trans;
        cameraController.MoveToTarget(trans.gameObject);
    }

    public void Dispose()
    {
        // All handlers attached in the constructor are detached here.
        rayCast.ClickEvent -= ClickedObject;
        rayCast.ClickEvent -= ClickObject;
        anatomyViewModel.ClickedBtnState -= ClickedObject;
        anatomyViewModel.SelectModelEvent -= ClickObject;
        modelToolViewModel.HotpointModelViews.OnUpdate -= UpdateHotpoint;
        modelToolViewModel.HotpointModelViews.OnAdd -= AddHotpoint;
        modelToolViewModel.HotpointModelViews.OnRemove -= RemoveHotpoint;
        messager.RemoveListener<string>("ForcusObj", Forcus2Point);
    }

    /// <summary>
    /// Only forgets the id-to-view mapping; marker GameObjects and the view model's collections are
    /// left as they are.
    /// </summary>
    public void Reset()
    {
        hotpointViewDic.Clear();
    }

    /// <summary>
    /// Places a new marker on the hit surface, with its up axis along the surface normal, and
    /// parents it to the hit transform so it moves with that part; the id is "hp-" followed by a
    /// time-based value.
    /// </summary>
    public void CreateHotpoint(RayHitClass hit)
    {
        var m_hit = hit;
        string id = "hp-" + Util.CreateIDByTime();
        var hotpoint = GameObject.Instantiate(EditorHotpoint);
        hotpoint.name = id;
        hotpoint.transform.up = m_hit.Normal;
        hotpoint.transform.position = m_hit.Position;
        hotpoint.transform.parent = m_hit.HitTrans;
        Debug.Log(id);
        HotpointModelView hotPointModelView = new HotpointModelView(id, hotpoint.transform);
        // If adding raises OnAdd, AddHotpoint may already have stored this id, so the check below
        // keeps Dictionary.Add from throwing on a duplicate key.
        modelToolViewModel.HotpointModelViews.Add(hotPointModelView);
        if (hotpointViewDic.ContainsKey(hotPointModelView.ID))
            return;
        hotpointViewDic.Add(hotPointModelView.ID, hotPointModelView);
    }

    /// <summary>
    /// 从数据表里面创建出来
    /// </summary>
    public void CreateHotpoints()
    {
        // Nothing is created when the hotpoint table is not available.
        ModelHotPointList hots = DataManager.Instance.GetTable<ModelHotPointList>(AnatomyConfig.HOTPOINT);
        if (hots == null)
            return;
        foreach (var _hotsInfo in hots.InfoList)
        {

            // Each table entry's Id names a model view, and that entry's markers are parented to
            // the matching view's transform; when no view matches, they go under the current
            // model's root.
            Transform parentTrans = AnatomyManager.Instance.CurrentModelControl.Root.transform;
            foreach (var item in anatomyViewModel.CurrentModelViews)
            {
                if (string.Equals(item.ID, _hotsInfo.Id))
                {
                    parentTrans = item.Trans;
                    break;
                }
            }

            Debug.Log("目前这个热点里面有 热点个数："+_hotsInfo.HotPointInfos.Count);
            foreach (var g_item in _hotsInfo.HotPointInfos)
            {
                string id = g_item.Id;
                var hotpoint = GameObject.Instantiate(EditorHotpoint);
                hotpoint.name = id;
                hotpoint.transform.parent = parentTrans;
                // Position is stored relative to the parent, so it is applied as localPosition
                // after parenting, and Forward becomes the marker's up axis, as the hit normal
                // does in CreateHotpoint.
                hotpoint.transform.localPosition = Util.StringToVector3(g_item.Position);
                hotpoint.transform.up = Util.StringToVector3(g_item.Forward);
                HotpointModelView hotPointModelView = new HotpointModelView(id, hotpoint.transform);
                // Markers loaded from the table start hidden.
                hotPointModelView.Hide();
                Debug.Log("刚创建的热区 " + id);
                // A duplicate id skips only this point, whose copy is destroyed; the remaining points
                // are still created.
                if (hotpointViewDic.ContainsKey(id))
                {
                    GameObject.Destroy(hotpoint);
                    continue;
                }
                // The dictionary entry is made before the view is added to HotpointModelViews, so
                // AddHotpoint finds the id already present and skips its own insert.
                hotpointViewDic.Add(id, hotPointModelView);

                // Existing info for an id is kept, and only new ids take Type and Style from the
                // table; a non-empty Style must be an integer string, because it is parsed as an
                // index into the color cache.
                if (!modelToolViewModel.dicHotpointInfo.ContainsKey(hotPointModelView.ID))
                {
                    modelToolViewModel.dicHotpointInfo[hotPointModelView.ID] = new HotPointInfo();
                    modelToolViewModel.dicHotpointInfo[hotPointModelView.ID].Type = g_item.Type;
                    modelToolViewModel.dicHotpointInfo[hotPointModelView.ID].Style = g_item.Style;
                    if (!string.IsNullOrEmpty(g_item.Style))
                    {
                        var realMpdelView = modelToolViewModel.GetHotModelView(hotPointModelView.ID);
                        if (hotPointModelView != null)
                            hotPointModelView.SetColor(modelToolViewModel.MColorCache.GetColor(int.Parse(g_item.Style)));
                    }
                }
                modelToolViewModel.HotpointModelViews.Add(hotPointModelView);
            }
        }
    }


    /// <summary>
    /// 可被覆盖的函数，为了方便监听模型的点击
    /// </summary>
    /// <param name="_obj"></param>
    protected virtual void ClickObject(GameObject _obj)//当前选中的模型
    {
        // The selection list is cleared on every click and is filled again only when a hotpoint is
        // hit.
        this.anatomyViewModel.CurrentSelectedModelViews.Clear();
        Debug.Log(_obj);
        // A null object means deselection: the info editor falls back to model mode and the last
        // marker loses its highlight, although lastSelectedHotpoint still holds it.
        if (_obj == null)
        {
            modelToolViewModel.InfoEditorType.Value = (int)UIInfoEditorType.IE_MODEL;
            this.anatomyViewModel.currentSelectObject.Value = _obj;//当点击某个单独的模型的时候
            if (this.anatomyViewModel.ClickObject != null)
            {
                this.anatomyViewModel.ClickObject(_obj);
            }
            //判断是热点按钮
            if (lastSelectedHotpoint != null)
            {
                lastSelectedHotpoint.SetNoHighlight();
            }
            return;
        }
        var g_objName = _obj.name;//当前选中的模型的名字
        this.anatomyViewModel.currentSelectObject.Value = _obj;//当点击某个单独的模型的时候
        if (this.anatomyViewModel.ClickObject != null)
        {
            this.anatomyViewModel.ClickObject(_obj);
        }
        //判断是热点按钮
        if (hotpointViewDic.ContainsKey(g_objName))
        {
            modelToolViewModel.InfoEditorType.Value = (int)UIInfoEditorType.IE_HOTPOINT;
            if (lastSelectedHotpoint != null)
            {
                //选择高亮
                lastSelectedHotpoint.SetNoHighlight();
            }
            currentSelectedHotpoint = hotpointViewDic[g_objName];
            currentSelectedHotpoint.SetHighlight();
            lastSelectedHotpoint = currentSelectedHotpoint;
            this.anatomyViewModel.CurrentSelectedModelViews.Add(currentSelectedHotpoint);//当前选择的多个热区
        }
        else
        {
            modelToolViewModel.InfoEditorType.Value = (int)UIInfoEditorType.IE_MODEL;
        }
    }
    /// <summary>
    /// Handles only objects whose exact runtime type is GameObject; op true selects the object, and
    /// op false clears the selection through ClickObject(null).
    /// </summary>
    protected virtual void ClickedObject(object obj, bool op)
    {
        if (obj.GetType() == typeof(GameObject))
        {
            if (op)
                ClickObject((GameObject)obj);//不同点
            else
            {
                ClickObject(null);//不同点
            }
        }
    }
    /// <summary>
    /// Does nothing when ClickedObjState has no handlers. A null object reports the current clicked
    /// object, or null, as deselected, and any other object is reported as selected.
    /// </summary>
    protected virtual void ClickedObject(GameObject _obj)//当前选中的模型
    {
        //true 选中，false 取消选中
        if (this.anatomyViewModel.ClickedObjState != null)
            if (_obj == null)
            {
                if (anatomyViewModel.currentClickObject.Value != null)//point to self
                    this.anatomyViewModel.ClickedObjState(anatomyViewModel.currentClickObject.Value, false);
                else
                    this.anatomyViewModel.ClickedObjState(null, false);
                return;
            }
            else
            {
                this.anatomyViewModel.ClickedObjState(_obj, true);//不同点
                return;
            }

    }

    void AddHotpoint(IModelView modelView)
    {
        // Views added while the info editor is not in hotpoint mode are not tracked here.
        if (modelToolViewModel.infoEditorEnumType != UIInfoEditorType.IE_HOTPOINT)
            return;//如果被屏蔽
        anatomyViewModel.CurrentModelViews.Add(modelView);
        if (hotpointViewDic.ContainsKey(modelView.ID))
            return;
        hotpointViewDic.Add(modelView.ID, modelView);
        if (!modelToolViewModel.dicHotpointInfo.ContainsKey(modelView.ID))
        {
            // A new hotpoint with no existing info gets Style "0" and a default Type string.
            modelToolViewModel.dicHotpointInfo[modelView.ID] = new HotPointInfo();
            modelToolViewModel.dicHotpointInfo[modelView.ID].Style = "0";
            modelToolViewModel.dicHotpointInfo[modelView.ID].Type = "定位点";
        }
    }

    void RemoveHotpoint(IModelView modelView)
    {
        // The view is disposed and its relation info removed even when this instance never tracked
        // its id; the dictionary and hotpoint info entries are removed only for tracked ids.
        anatomyViewModel.CurrentModelViews.Remove(modelView);
        modelView.Dispose();
        bool a = modelToolViewModel.ModelRealtaionInfoDictionary.Remove(modelView.ID);

        if (!hotpointViewDic.ContainsKey(modelView.ID))
            return;
        bool b = hotpointViewDic.Remove(modelView.ID);

        if (modelToolViewModel.dicHotpointInfo.ContainsKey(modelView.ID))
        {
            bool c = modelToolViewModel.dicHotpointInfo.Remove(modelView.ID);
        }
    }

    void UpdateHotpoint(IModelView _oldModelView, IModelView _newModelView)
    {
    }
}

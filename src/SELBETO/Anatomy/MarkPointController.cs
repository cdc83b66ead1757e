/*
 * Alternative mark controller that creates a MarkPointCircleButton per hot point list only when
 * showing, and disposes it when hiding. dicMarkpoints, keyed by list Id, owns the marks.
 * currentShowMarkpoints is the list that Update walks. Show() rebuilds everything, while Show(id)
 * toggles one list. ShowByType does nothing.
 */
namespace SELBETO.Anatomy
{
    using System.Collections.Generic;
    using UnityEngine;

    public class MarkPointController : IMarkPointCtrl
    {
        private AnatomyViewModel anatomyViewModel;

        private List<MarkPointBase> currentShowMarkpoints = new List<MarkPointBase>();

        private Dictionary<string, MarkPointBase> dicMarkpoints = new Dictionary<string, MarkPointBase>();

        private bool state = false;

        private ModelHotPointList data;

        private Dictionary<string, List<HotPointInfo>> _dichot = new Dictionary<string, List<HotPointInfo>>();

        public MarkPointController()
        {
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        }

        /// <summary>
        /// Existing marks are disposed before the new data replaces the old.
        /// </summary>
        public void Initialize(ModelHotPointList _modelHotPointList)
        {
            this.Clear();
            this.data = _modelHotPointList;
        }

        public void Show(string _modleId = null)
        {
            if (this.data == null) return;
            // Every mark hangs under the model root. This path does not clear first, so an Id
            // already in dicMarkpoints makes Add throw ArgumentException.
            if (_modleId == null)
            {
                MarkPointBase markCircleBtn = null;
                foreach (var hotPointInfoList in data.InfoList)
                {
                    if (hotPointInfoList != null)
                    {
                        markCircleBtn = new MarkPointCircleButton(MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.Root.transform, hotPointInfoList.HotPointInfos);
                        currentShowMarkpoints.Add(markCircleBtn);
                        dicMarkpoints.Add(hotPointInfoList.Id, markCircleBtn);
                    }
                }
            }
            else
            {
                // An id that is already shown is disposed and removed instead, which makes
                // Show(id) a toggle. It returns before state is set.
                if (dicMarkpoints.ContainsKey(_modleId))
                {
                    var tmp = dicMarkpoints[_modleId];
                    currentShowMarkpoints.Remove(tmp);
                    tmp.Dispose();
                    dicMarkpoints.Remove(_modleId);
                    return;
                }
                else
                {
                    if (data == null)
                    {
                        Debug.LogWarning("数据为空，无法获取热点数据！");
                        return;
                    }
                    // A null result, or one that is not a HotPointInfoList, logs a warning and
                    // creates nothing.
                    var temp = data.Get(_modleId) as HotPointInfoList;
                    if (temp == null)
                    {
                        Debug.LogWarning(_modleId + "找不到对应的热点数据");
                        return;
                    }
                    if (temp != null)
                    {
                        Debug.Log(temp.Type);
                        var mark = new MarkPointCircleButton(MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.Root.transform, temp.HotPointInfos);
                        currentShowMarkpoints.Add(mark);
                        dicMarkpoints.Add(_modleId, mark);
                    }
                }
                state = true;
            }
        }

        public void ShowByType(string _type)
        {
        }

        /// <summary>
        /// Clears first, so repeated calls do not duplicate marks. Each mark uses the model root
        /// unless a model view with the same ID exists, in which case the first such view's
        /// transform is used.
        /// </summary>
        public void Show()
        {
            this.Clear();
            if (this.data == null) return;
            MarkPointBase markCircleBtn = null;
            foreach (var hotPointInfoList in this.data.InfoList)
            {
                if (hotPointInfoList != null)
                {
                    var root = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.Root.transform;
                    foreach (var view in anatomyViewModel.CurrentAnatomyModelViews)
                    {
                        if (string.Equals(view.ID, hotPointInfoList.Id))
                        {
                            root = view.Trans;
                            break;
                        }
                    }
                    markCircleBtn = new MarkPointCircleButton(root, hotPointInfoList.HotPointInfos);
                    currentShowMarkpoints.Add(markCircleBtn);
                    dicMarkpoints.Add(hotPointInfoList.Id, markCircleBtn);
                }
            }
        }

        /// <summary>
        /// Hiding disposes every mark, so the next Show creates new ones.
        /// </summary>
        public void Hide()
        {
            this.Clear();
        }

        public void Hide(string _modleId)
        {
            if (dicMarkpoints.ContainsKey(_modleId))
            {
                var tmp = dicMarkpoints[_modleId];
                currentShowMarkpoints.Remove(tmp);

                tmp.Dispose();
                dicMarkpoints.Remove(_modleId);
            }
            state = false;
        }

        /// <summary>
        /// Both collections hold the same marks, so disposing through the dictionary alone covers
        /// all of them.
        /// </summary>
        public void Clear()
        {
            foreach (var item in dicMarkpoints)
            {
                item.Value.Dispose();
            }
            dicMarkpoints.Clear();
            currentShowMarkpoints.Clear();
        }

        public void Update()
        {
            for (int i = 0; i < currentShowMarkpoints.Count; i++)
            {
                this.currentShowMarkpoints[i].OnUpdate();
            }
        }
    }

}

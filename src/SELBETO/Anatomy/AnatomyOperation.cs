namespace SELBETO.Anatomy
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 解剖操作器：保存一个模型的全部部件视图和当前选择，
    /// 监听消息中心的模型操作（隐藏/透明/反选/撤销/聚焦/复位/全部隐藏/拖拽/多选），
    /// 可撤销的操作经命令管理器执行
    /// </summary>
    public class AnatomyOperation : IDisposable
    {
        /// <summary>
        /// 撤销栈的长度
        /// </summary>
        private const int CMD_STACK_COUNT = 50;

        /// <summary>
        /// 全部部件视图，按加载顺序
        /// </summary>
        public List<IAnatomyModelView> allModelViews = new List<IAnatomyModelView>();

        /// <summary>
        /// 部件名 -> 视图
        /// </summary>
        private Dictionary<string, IAnatomyModelView> dicModelViews = new Dictionary<string, IAnatomyModelView>();

        /// <summary>
        /// 当前选中的部件
        /// </summary>
        private List<IAnatomyModelView> selectedViews = new List<IAnatomyModelView>();

        /// <summary>
        /// 命令管理器（撤销）
        /// </summary>
        public AnatomyCommandMgr cmdMgr;

        /// <summary>
        /// 隐藏其他部件之后触发
        /// </summary>
        public event Action HideOhterEvent;

        private IMessenger messenger;
        private bool isListening;
        private bool isMultiple;

        /// <summary>
        /// Listening starts immediately. Without a messenger in SimpleContext no operations are
        /// ever received, since messenger is only read here.
        /// </summary>
        public AnatomyOperation()
        {
            cmdMgr = new AnatomyCommandMgr(CMD_STACK_COUNT);
            messenger = SimpleContext.Get<IMessenger>();
            AddListener();
        }

        /// <summary>
        /// 是否允许拖拽部件
        /// </summary>
        public bool EnableDrag { get; private set; }

        /// <summary>
        /// 最后一次点选的部件，没有时为null
        /// </summary>
        public IAnatomyModelView CurrentClickView { get; private set; }

        /// <summary>
        /// 登记部件视图；同名的部件只有第一个能按名字找到
        /// </summary>
        public void AddView(string _name, IAnatomyModelView _view)
        {
            // Duplicates still go into allModelViews, so hide, show, reset and transparency reach
            // them. Only the name lookup misses them.
            allModelViews.Add(_view);
            if (dicModelViews.ContainsKey(_name))
            {
                Debug.LogWarning("部件重名：" + _name);
                return;
            }
            dicModelViews.Add(_name, _view);
        }

        /// <summary>
        /// 按名字找部件视图，没有时返回null
        /// </summary>
        public IAnatomyModelView GetView(string _name)
        {
            IAnatomyModelView view;
            if (_name != null && dicModelViews.TryGetValue(_name, out view))
            {
                return view;
            }
            return null;
        }

        /// <summary>
        /// 选中部件：null清空选择；单选时只留这一个；多选时再点一次已选的部件即取消它。
        /// 不是部件的名字不改变选择。
        /// </summary>
        public void Select(string _name)
        {
            // A null name clears the selection. An unknown name changes nothing.
            if (_name == null)
            {
                ClearSelection();
                return;
            }
            IAnatomyModelView view = GetView(_name);
            if (view == null)
            {
                return;
            }
            if (isMultiple)
            {
                if (selectedViews.Contains(view))
                {
                    view.SetNoHighlight();
                    selectedViews.Remove(view);
                    // After deselecting in multi mode, the last remaining selected part becomes
                    // the current click, or null if none remain.
                    CurrentClickView = selectedViews.Count > 0 ? selectedViews[selectedViews.Count - 1] : null;
                    UpdateSelected();
                    return;
                }
            }
            else
            {
                for (int i = 0; i < selectedViews.Count; i++)
                {
                    // The clicked part is skipped so it is not un-highlighted just before it is
                    // highlighted again.
                    if (selectedViews[i] != view)
                    {
                        selectedViews[i].SetNoHighlight();
                    }
                }
                selectedViews.Clear();
            }
            // Prevents adding the same part twice in multi mode.
            if (!selectedViews.Contains(view))
            {
                selectedViews.Add(view);
            }
            view.SetHighlight();
            CurrentClickView = view;
            UpdateSelected();
        }

        /// <summary>
        /// 移动部件（拖拽结束时），记入撤销栈
        /// </summary>
        public void MoveObject(Transform _trans, Vector3 _start, Vector3 _end)
        {
            cmdMgr.Excute(new CmdMoveObject(_trans, _start, _end));
        }

        /// <summary>
        /// 开始监听消息中心的模型操作（重复调用只监听一次）。
        /// 解剖界面和模型编辑工具栏用不同的消息名发同一种操作；同值的消息名只监听一次。
        /// 聚焦（Forcus）和复位后的相机复位以模型展示对象监听的消息名（OnForcus/AnatomyReset）转发。
        /// </summary>
        public void AddListener()
        {
            // The guard stops the constructor plus a later explicit call from subscribing twice.
            if (isListening || messenger == null)
            {
                return;
            }
            isListening = true;
            // The dictionaries are rebuilt on each call. Delegates from the same method on the
            // same instance compare equal, so RemoveListener still matches the ones added here.
            foreach (var item in GetActions())
            {
                messenger.AddListener(item.Key, item.Value);
            }
            foreach (var item in GetBoolActions())
            {
                messenger.AddListener<bool>(item.Key, item.Value);
            }
        }

        /// <summary>
        /// 停止监听（模型冻结时）
        /// </summary>
        public void RemoveListener()
        {
            if (!isListening)
            {
                return;
            }
            isListening = false;
            foreach (var item in GetActions())
            {
                messenger.RemoveListener(item.Key, item.Value);
            }
            foreach (var item in GetBoolActions())
            {
                messenger.RemoveListener<bool>(item.Key, item.Value);
            }
        }

        private Dictionary<string, Action> GetActions()
        {
            Dictionary<string, Action> actions = new Dictionary<string, Action>();
            // The indexer is used instead of Add because two enum members with the same value
            // format to the same name. Add would throw, while the indexer keeps a single entry.
            actions[AnatomyMessageType.HideSelected.ToString()] = HideSelected;
            actions[AnatomyMessageType.HideSel.ToString()] = HideSelected;
            actions[AnatomyMessageType.HideOther.ToString()] = HideOther;
            actions[AnatomyMessageType.TransparentSelected.ToString()] = TransparentSelected;
            actions[AnatomyMessageType.TransparentOther.ToString()] = TransparentOther;
            actions[AnatomyMessageType.SelectOther.ToString()] = SelectOther;
            actions[AnatomyMessageType.SelectOtherModel.ToString()] = SelectOther;
            actions[AnatomyMessageType.Undo.ToString()] = Undo;
            actions[AnatomyMessageType.UndoSelectModel.ToString()] = Undo;
            actions[AnatomyMessageType.Forcus.ToString()] = Forcus;
            actions[AnatomyMessageType.ResetPosition.ToString()] = ResetPosition;
            actions[AnatomyMessageType.Reset.ToString()] = ResetPosition;
            return actions;
        }

        private Dictionary<string, Action<bool>> GetBoolActions()
        {
            Dictionary<string, Action<bool>> actions = new Dictionary<string, Action<bool>>();
            actions[AnatomyMessageType.HideAll.ToString()] = HideAll;
            actions[AnatomyMessageType.MultiHideModel.ToString()] = HideAll;
            actions[AnatomyMessageType.DragMove.ToString()] = DragMove;
            actions[AnatomyMessageType.MultiDragHideModel.ToString()] = DragMove;
            actions[AnatomyMessageType.Multiple.ToString()] = Multiple;
            actions[AnatomyMessageType.MultiSelectModel.ToString()] = Multiple;
            return actions;
        }

        /// <summary>
        /// 清空部件、选择和撤销栈（部件物体随模型根节点销毁）
        /// </summary>
        public void Clear()
        {
            // Highlights are not undone here because the part objects go away with the model root.
            selectedViews.Clear();
            CurrentClickView = null;
            allModelViews.Clear();
            dicModelViews.Clear();
            cmdMgr.OnReset();
        }

        /// <summary>
        /// 停止监听并清空
        /// </summary>
        public void Dispose()
        {
            RemoveListener();
            Clear();
            HideOhterEvent = null;
        }

        #region 模型操作
        /// <summary>
        /// 隐藏选中的部件（可撤销）
        /// </summary>
        private void HideSelected()
        {
            // The selection is copied before ClearSelection empties it, and the command gets its
            // own list.
            SimpleList<IAnatomyModelView> list = ToSimpleList(selectedViews);
            if (list.Count == 0)
            {
                return;
            }
            ClearSelection();
            cmdMgr.Excute(new CmdHideModel(list));
        }

        /// <summary>
        /// 隐藏未选中的显示部件（可撤销），之后触发HideOhterEvent
        /// </summary>
        private void HideOther()
        {
            if (selectedViews.Count == 0)
            {
                return;
            }
            SimpleList<IAnatomyModelView> list = new SimpleList<IAnatomyModelView>();
            for (int i = 0; i < allModelViews.Count; i++)
            {
                // Only parts currently shown and not selected are hidden.
                if (allModelViews[i].State && !selectedViews.Contains(allModelViews[i]))
                {
                    list.Add(allModelViews[i]);
                }
            }
            if (list.Count > 0)
            {
                cmdMgr.Excute(new CmdHideModel(list));
            }
            // Fires whenever something was selected, even if no other part needed hiding.
            if (HideOhterEvent != null)
            {
                HideOhterEvent();
            }
        }

        /// <summary>
        /// 选中的部件变透明（可撤销）；透明部件不能再点选，所以清空选择
        /// </summary>
        private void TransparentSelected()
        {
            SimpleList<IAnatomyModelView> list = ToSimpleList(selectedViews);
            if (list.Count == 0)
            {
                return;
            }
            ClearSelection();
            cmdMgr.Excute(new CmdTransparent(list));
        }

        /// <summary>
        /// 未选中的不透明部件变透明（可撤销）
        /// </summary>
        private void TransparentOther()
        {
            if (selectedViews.Count == 0)
            {
                return;
            }
            SimpleList<IAnatomyModelView> list = new SimpleList<IAnatomyModelView>();
            for (int i = 0; i < allModelViews.Count; i++)
            {
                if (allModelViews[i].OpaqueState && !selectedViews.Contains(allModelViews[i]))
                {
                    list.Add(allModelViews[i]);
                }
            }
            if (list.Count > 0)
            {
                cmdMgr.Excute(new CmdTransparent(list));
            }
        }

        /// <summary>
        /// 反选：选中其余显示的部件，取消原来的选择
        /// </summary>
        private void SelectOther()
        {
            // The other parts are collected before ClearSelection empties the selection. Hidden
            // parts are never selected. If every shown part was selected, the selection ends up
            // empty.
            List<IAnatomyModelView> others = new List<IAnatomyModelView>();
            for (int i = 0; i < allModelViews.Count; i++)
            {
                if (allModelViews[i].State && !selectedViews.Contains(allModelViews[i]))
                {
                    others.Add(allModelViews[i]);
                }
            }
            ClearSelection();
            for (int i = 0; i < others.Count; i++)
            {
                others[i].SetHighlight();
                selectedViews.Add(others[i]);
            }
            CurrentClickView = others.Count > 0 ? others[others.Count - 1] : null;
            UpdateSelected();
        }

        private void Undo()
        {
            cmdMgr.Undo();
        }

        /// <summary>
        /// 聚焦：转给模型展示对象的聚焦消息
        /// </summary>
        private void Forcus()
        {
            messenger.Broadcast(AnatomyMessageType.OnForcus.ToString());
        }

        /// <summary>
        /// 复位：全部部件回到初始状态（显示、不透明、原位置），清空选择和撤销栈，再复位相机
        /// </summary>
        private void ResetPosition()
        {
            // Reset is not undoable, so the undo stack is cleared after the parts return to their
            // initial state. The camera reset is broadcast last.
            ClearSelection();
            for (int i = 0; i < allModelViews.Count; i++)
            {
                allModelViews[i].OnReset();
            }
            cmdMgr.OnReset();
            messenger.Broadcast(AnatomyMessageType.AnatomyReset.ToString());
        }

        /// <summary>
        /// true 隐藏全部部件，false 全部显示
        /// </summary>
        private void HideAll(bool _flag)
        {
            // Hiding clears the selection first, while showing keeps it. Neither direction goes on
            // the undo stack.
            if (_flag)
            {
                ClearSelection();
            }
            for (int i = 0; i < allModelViews.Count; i++)
            {
                if (_flag)
                {
                    allModelViews[i].Hide();
                }
                else
                {
                    allModelViews[i].Show();
                }
            }
        }

        private void DragMove(bool _flag)
        {
            EnableDrag = _flag;
        }

        /// <summary>
        /// Switching mode leaves the current selection alone. The next single click trims it to one
        /// part.
        /// </summary>
        private void Multiple(bool _isMulti)
        {
            isMultiple = _isMulti;
        }
        #endregion

        /// <summary>
        /// Always publishes the now-empty selection, even if it was already empty.
        /// </summary>
        private void ClearSelection()
        {
            for (int i = 0; i < selectedViews.Count; i++)
            {
                selectedViews[i].SetNoHighlight();
            }
            selectedViews.Clear();
            CurrentClickView = null;
            UpdateSelected();
        }

        /// <summary>
        /// 把选择写到解剖视图模型
        /// </summary>
        private void UpdateSelected()
        {
            AnatomyViewModel anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            if (anatomyViewModel == null)
            {
                return;
            }
            // A copy is published so later changes to selectedViews do not alter the value the
            // view model holds.
            anatomyViewModel.CurrentSelectedAnatomyModelViews.Value = new List<IAnatomyModelView>(selectedViews);
            anatomyViewModel.CurrentSelectedCount.Value = selectedViews.Count;
        }

        private static SimpleList<IAnatomyModelView> ToSimpleList(List<IAnatomyModelView> _views)
        {
            SimpleList<IAnatomyModelView> list = new SimpleList<IAnatomyModelView>();
            for (int i = 0; i < _views.Count; i++)
            {
                list.Add(_views[i]);
            }
            return list;
        }
    }
}

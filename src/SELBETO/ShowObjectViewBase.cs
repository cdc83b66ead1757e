/*
 * Keeps the display state of one model part: selected, visible, transparent and label shown. Show,
 * Hide, DisplayHighLight, DisplayNormal and the label methods act only when their flag changes and
 * then fire the matching callback. Start collects the views in its subtree and the parent's view
 * and hooks UpdateObjectState into VisibleChanged, so visibility flows upward: hiding a part hides
 * its parent, and showing one lets the parent show again only once none of its direct children is
 * hidden. Regist adds the object to ShowObjectManager under its ObjectID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class ShowObjectViewBase : ObjectControlBase, IShowObjectView
    {
        protected bool mIsDragEnable;
        protected bool mSelectState;
        protected bool mState;
        protected bool mTransparentState;
        protected Action<bool> mVisibleChanged;
        protected Action<bool> mTransparentChanged;
        protected Action<bool> mSelectedChanged;
        /// <summary>
        /// Nesting depth set by the controller's SetLevel as the parent's Level plus one; it stays
        /// 0 if never set.
        /// </summary>
        [SerializeField]
        private int mLevel;
        public string mID;
        public string mIndex;
        public string mName;
        protected bool mSignLabelState;

        protected IShowObjectView currentObjectView;
        /// <summary>
        /// GetComponentsInChildren also returns this object's own view, so ShowAll filters to
        /// direct children by parent.
        /// </summary>
        protected IShowObjectView[] showObjectViews;
        protected IShowObjectView parentObjectView;

        protected List<GameObject> signLabelObjList;

        /// <summary>
        /// Objects start visible, so Show does nothing until Hide has run.
        /// </summary>
        public ShowObjectViewBase()
        {
            mState = true;
            signLabelObjList = new List<GameObject>();
        }


        #region 	属性

        /// <summary>
		/// 拖拽属性
		/// </summary>
        public bool IsDragEnable
        {
            get { return mIsDragEnable; }
            set { mIsDragEnable = value; }
        }

        /// <summary>
        /// 场景对象
        /// </summary>
        public ISceneObject SceneObject
        {
            // The view serves as its own scene object; ClickUp selects by the ObjectID taken from
            // here.
            get { return this; }
        }
        /// <summary>
        /// 游戏对象
        /// </summary>
        public GameObject GameObject
        {
            get { return gameObject; }
        }

        /// <summary>
        /// 变换组件
        /// </summary>
        public Transform Transform
        {
            get { return trans; }
        }

        /// <summary>
		/// 选择状态属性
		/// </summary>
        public bool SelectState
        {
            get { return mSelectState; }
            set { mSelectState = value; }
        }

        /// <summary>
        /// 显示状态属性
        /// </summary>
        public bool State
        {
            get { return mState; }
            set { mState = value; }
        }

        /// <summary>
        /// 透明状态属性
        /// </summary>
        public bool TransparentState
        {
            // Changed only through SetTransparent and SetNoTransparent.
            get { return mTransparentState; }
        }

        /// <summary>
        /// 可视改变Act属性
        /// </summary>
        public virtual Action<bool> VisibleChanged
        {
            get { return mVisibleChanged; }
            set { mVisibleChanged = value; }
        }
        /// <summary>
        /// 透明改变Act属性
        /// </summary>
        public Action<bool> TransparentChanged
        {
            get { return mTransparentChanged; }
            set { mTransparentChanged = value; }
        }
        /// <summary>
        /// 选择改变Act属性
        /// </summary>
        public Action<bool> SelectedChanged
        {
            get { return mSelectedChanged; }
            set { mSelectedChanged = value; }
        }

        /// <summary>
        /// 层次属性
        /// </summary>
        public int Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }

        /// <summary>
        /// 标识属性
        /// </summary>
        public string ID
        {
            get { return mID; }
            set { mID = value; }
        }

        /// <summary>
        /// 编号属性
        /// </summary>
        public string Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }


        /// <summary>
        /// 名称属性
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// 标签状态属性
        /// </summary>
        public bool SignLabelState
        {
            get { return mSignLabelState; }
            set { mSignLabelState = value; }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// Base registration runs first, then ShowObjectManager stores this view under ObjectID.
        /// </summary>
        public override void Regist()
        {
            base.Regist();
            ShowObjectManager.Instance.RegistObject(ObjectID, this);
        }

        protected virtual void Start()
        {
            mSelectState = false;
            currentObjectView = this;
            showObjectViews = GetComponentsInChildren<IShowObjectView>();
            // parentObjectView is null when there is no parent or the parent has no view, and
            // that is where upward propagation stops.
            parentObjectView = trans.parent != null ? trans.parent.GetComponent<IShowObjectView>() : null;
            // Added with += so callbacks attached before Start are kept.
            mVisibleChanged += UpdateObjectState;
        }

        /// <summary>
        /// 显示高亮
        /// </summary>
        public virtual void DisplayHighLight()
        {
            if (mSelectState)
            {
                return;
            }
            mSelectState = true;
            if (mSelectedChanged != null)
            {
                mSelectedChanged(true);
            }
        }

        /// <summary>
        /// 显示正常
        /// </summary>
        public virtual void DisplayNormal()
        {
            if (!mSelectState)
            {
                return;
            }
            mSelectState = false;
            if (mSelectedChanged != null)
            {
                mSelectedChanged(false);
            }
        }

        public virtual void Show()
        {
            if (mState)
            {
                return;
            }
            mState = true;
            if (mVisibleChanged != null)
            {
                mVisibleChanged(true);
            }
        }

        public virtual void Hide()
        {
            if (!mState)
            {
                return;
            }
            mState = false;
            if (mVisibleChanged != null)
            {
                mVisibleChanged(false);
            }
            // Hiding also drops the highlight.
            DisplayNormal();
        }

        public virtual void SetTransparent()
        {
            mTransparentState = true;
        }
        public virtual void SetNoTransparent()
        {
            mTransparentState = false;
        }



        /// <summary>
        /// Resets in order: label off, visible, unselected, opaque; the Show here can propagate
        /// upward through UpdateObjectState.
        /// </summary>
        public virtual void OnReset()
        {
            HideSignLabel();
            Show();
            DisplayNormal();
            SetNoTransparent();
        }


        /// <summary>
        /// With children A and B where B is hidden, this returns and the view stays hidden. Unlike
        /// Show it fires VisibleChanged(true) even if already visible, which repeats the check one
        /// level higher.
        /// </summary>
        public void ShowAll()
        {
            for (int i = 0; i < showObjectViews.Length; i++)
            {
                if (showObjectViews[i].Transform.parent == currentObjectView.Transform)
                {
                    if (!showObjectViews[i].State)
                    {
                        return;
                    }
                }
            }

            mState = true;
            if (mVisibleChanged != null)
            {
                mVisibleChanged(true);
            }
        }



        /// <summary>
        /// 显示标签
        /// </summary>
        public virtual void ShowSignLabel()
        {
            if (mSignLabelState)
            {
                return;
            }
            // Set before the lookup, so when no label info exists the flag still reads shown and
            // later calls return early until HideSignLabel.
            mSignLabelState = true;
            SignLabelInfo signInfo = ShowObjectManager.Instance.GetSignLabelInfo(ID);
            if (signInfo == null)
            {
                Debug.Log("没有标识信息");
                return;
            }
            ModelSignInfoManager.Instance.Show(trans, signInfo);
        }

        /// <summary>
        /// 隐藏标签
        /// </summary>
        public virtual void HideSignLabel()
        {
            if (!mSignLabelState)
            {
                return;
            }
            mSignLabelState = false;
            ModelSignInfoManager.Instance.Hide(trans);
        }


        protected override void OnDestroy()
        {
            // Hides unconditionally so no label stays attached to a destroyed transform.
            ModelSignInfoManager.Instance.Hide(trans);
            base.OnDestroy();
        }
        #endregion


        #region 私有方法
        /// <summary>
        /// Showing asks the parent to re-check its children via ShowAll; hiding marks the parent
        /// hidden and fires its VisibleChanged(false), whose own UpdateObjectState carries this up
        /// to the top view. The parent's Hide is bypassed, so its selection is left as it was.
        /// </summary>
        private void UpdateObjectState(bool o)
        {
            if (parentObjectView != null)
            {
                if (o)
                {
                    parentObjectView.ShowAll();
                    return;
                }
                parentObjectView.State = false;
                if (parentObjectView.VisibleChanged != null)
                {
                    parentObjectView.VisibleChanged(false);
                }

            }



        }


        #endregion
    }
}

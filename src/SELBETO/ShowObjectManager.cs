/*
 * Manages the loaded 3D model's object views: it registers them, handles selection, hiding and
 * showing, and saves and restores view state. Views are registered through RegistObject into
 * dicAllView (by ID) and AllObjectViews. Selection state lives in multiSelectionObjects plus the
 * current and last clicked object, and HideObjectViews tracks what is hidden. Hide, show and move
 * operations are wrapped in command objects and run through ExcuteCommand from CommandManagerBase,
 * and undoCommandList is cleared on Clear and ResetAll. SetViewState moves the camera, shows
 * everything, then re-applies hidden and selected objects from ';'-separated index strings.
 */
using DG.Tweening;
using Loxodon.Framework.Execution;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TouchScript;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 管理三维模型的显示
    /// </summary>
    public class ShowObjectManager : CommandManagerBase, ISingleton, IDisposable
    {
        /// <summary>
        /// Touch input and file access are fetched from SimpleContext in OnCreate, so Update does
        /// nothing until OnCreate has run.
        /// </summary>
        ITouchEvent touchEvent;
        private IFileOperation systemFileOperation;
        private RaycastUtil raycast;
        /// <summary>
        /// 上一次点击的对象
        /// </summary>
        private IShowObjectView mLastClickedObject;
        /// <summary>
        /// 本次点击的对象
        /// </summary>
        private IShowObjectView mCurrentClickedObject;
        /// <summary>
        /// 缓存不需要参与其他计算的对象  参与其他计算意味着需要触发碰撞器接收射线
        /// </summary>
        private Dictionary<IShowObjectView, ModelData> dicObjectViewData = new Dictionary<IShowObjectView, ModelData>();
        /// <summary>
        /// 点击的时候触发
        /// </summary>
        public Action<IShowObjectView> ClickObjectAction;
        public Action ResetAction;
        public Action ShowAllAction;
        /// <summary>
        /// 卸载的时候触发
        /// </summary>
        public Action UnloadAction;
        /// <summary>
        /// When false, a click on a new object clears the earlier selection. When true, a click
        /// adds the object to the selection, or removes it if it is already selected.
        /// </summary>
        private bool mIsMultiSelection;//是否是多选  如果多选 则点击不删除以前的选择  默认不多选
        //当前显示的场景
        private ShowModelLoader modelLoader;
        private ModelDataHandle modelDataHandle;
        /// <summary>
        /// Registered views keyed by ID. A duplicate ID passed to RegistObject is ignored, so the
        /// first registration stays.
        /// </summary>
        public Dictionary<string, IShowObjectView> dicAllView = new Dictionary<string, IShowObjectView>();
        /// <summary>
        /// Every registered view, whether shown or hidden. Reset, reverse selection and disassemble
        /// mode walk this list.
        /// </summary>
        private SimpleList<IShowObjectView> AllObjectViews = new SimpleList<IShowObjectView>();
        /// <summary>
        /// 隐藏的物体
        /// </summary>
        private SimpleList<IShowObjectView> HideObjectViews = new SimpleList<IShowObjectView>();
        /// <summary>
        /// 多选的物体 只能添加可选择对象
        /// </summary>
        private SimpleList<IShowObjectView> multiSelectionObjects = new SimpleList<IShowObjectView>();//存储多选的对象
        public IShowObjectView CurrentClickedObject
        {
            get
            {
                return mCurrentClickedObject;
            }
        }

        public ShowModelLoader ModelLoader
        {
            get
            {
                return modelLoader;
            }
        }
        /// <summary>
        /// 模型数据提供类
        /// </summary>
        public ModelDataHandle ModelDataHandle
        {
            get
            {
                return modelDataHandle;
            }
        }

        public bool IsMultiSelection
        {
            set
            {
                mIsMultiSelection = value;
            }
        }

        public static ShowObjectManager Instance
        {
            get
            {
                return MonoSingletonProperty<ShowObjectManager>.Instance;
            }
        }

        public void Dispose()
        {
            MonoSingletonProperty<ShowObjectManager>.Dispose();
        }

        #region 以下是公有函数，你可以在这里执行各种方法
        /// <summary>
        /// 手动的初始化一些资源 由单例框架调用
        /// </summary>
        public void OnSingletonInit()
        {
            // Creates the raycast helper and model data handle first, because the loader is built
            // around that data handle.
            raycast = new RaycastUtil();
            modelDataHandle = new ModelDataHandle();
            modelLoader = new ShowModelLoader(modelDataHandle);
        }
        public void OnCreate()
        {
            OnSingletonInit();
            systemFileOperation = SimpleContext.Get<IFileOperation>();
            touchEvent = SimpleContext.Get<ITouchEvent>();
        }

        private void OnDisable()
        {
            // OnDisable disposes the singleton and then the loader and data handle, so the manager
            // cannot be used again after it is disabled.
            Dispose();
            raycast = null;
            modelLoader.Dispose();
            modelDataHandle.Dispose();
        }
        private bool mIsAnatomyMode = false;//标识兼干模式
        /// <summary>
        /// 是否是兼容模式（针对 肌肉与骨骼）
        /// </summary>
        public bool IsAnatomyMode
        {
            get
            {
                return mIsAnatomyMode;
            }
            set
            {
                mIsAnatomyMode = value;
            }
        }
        private bool mIsDisassemble = false;
        /// <summary>
        /// 是否允许拆解
        /// </summary>
        public bool IsDisassemble
        {
            get
            {
                return mIsDisassemble;
            }
            set
            {
                // Changing this flag updates IsDragEnable on every view registered so far. Views
                // registered later keep their own setting.
                mIsDisassemble = value;
                //设置所有对象可拆解
                SetDisassembleMode(mIsDisassemble);
            }
        }
        /// <summary>
        /// 获取根对象
        /// </summary>
        public GameObject RootShowObject
        {
            get
            {
                return modelLoader.RootObject;
            }
        }
        #endregion
        #region 以下是unity内部的独立运行函数
        /// <summary>
        /// unity重要函数
        /// </summary>
        void Awake()
        {
        }
        /// <summary>
        /// unity重要函数
        /// </summary>
        void Update()
        {
            if (touchEvent == null) return;
            if (this.raycast != null)
            {
                if (CameraManage.Instance.CurrentCamera == null)
                {
                    return;
                }
                deltaPos = touchEvent.TouchDeltaPosition;//像素
                // A touch that moved more than 17 pixels this frame counts as a drag, so it never
                // clears the selection.
                if (deltaPos.magnitude > 17)
                {
                    return;
                }
                if (touchEvent.TouchDown)
                {
                    _ray = CameraManage.Instance.CurrentCamera.ScreenPointToRay(
                        touchEvent.TouchPosition);
                    bool flag = raycast.UpdateRaycast(_ray);
                    // Only a touch that hits no collider and no UI element is handled here:
                    // listeners get null and the selection is cleared. Hits on objects are handled
                    // elsewhere.
                    if (raycast.GetHit().collider == null)
                    {
                        if (!SELBETO.UI.UIUtil.CheckUIRayCast())
                        {
                            //射线未命中 并且射线未命中UI
                            if (ClickObjectAction != null)
                            {
                                ClickObjectAction(null);
                            }
                            UnSelectObject();
                        }
                    }
                }
            }
        }
        #endregion
        #region 以下是私有变量
        Vector2 deltaPos;
        Ray _ray;
        #endregion
        /// <summary>
        /// 清空所有的相关内容
        /// </summary>
        public void Clear()
        {
            // UnloadAction runs before the loader unloads the model. After that, all view lists,
            // the undo history and both mode flags are reset.
            if (UnloadAction != null)
            {
                UnloadAction();
            }
            UnSelectObject();
            modelLoader.UnloadModel();
            dicAllView.Clear();
            AllObjectViews.Clear();
            HideObjectViews.Clear();
            undoCommandList.Clear();
            mIsDisassemble = false;
            mIsAnatomyMode = false;
        }
        /// <summary>
        /// 根据唯一ID 选中其相关物体 
        /// </summary>
        /// <param name="_ids">一个或者多个ID数组</param>
        public void SelectObjects(params string[] _ids)
        {
            // A null array is ignored. IDs not found in dicAllView are skipped one by one by
            // SelectObject(string).
            if (_ids == null) return;
            for (int i = 0; i < _ids.Length; i++)
            {
                SelectObject(_ids[i]);
            }
        }
        /// <summary>
        /// 根据唯一ID 选中其相关物体
        /// </summary>
        /// <param name="_id">ID</param>
        public void SelectObject(string _id)
        {
            if (dicAllView.ContainsKey(_id))
            {
                SelectObject(dicAllView[_id]);
            }
        }

        /// <summary>
        /// Only adds the view to the selection list, with no highlight and no callback. ShowObjects
        /// and HideObjects rely on this to build a list to act on.
        /// </summary>
        public void AddSelectObject(IShowObjectView _selectObject)
        {
            if (!multiSelectionObjects.Contains(_selectObject))
            {
                multiSelectionObjects.Add(_selectObject);
            }
        }

        public void RemoveSelectObject(IShowObjectView _selectObject)
        {

            if (multiSelectionObjects.Contains(_selectObject))
            {
                multiSelectionObjects.Remove(_selectObject);
            }
        }
        /// <summary>
        /// 选中射线物体
        /// </summary>
        public void SelectObject(IShowObjectView _obv)
        {
            // Clicking the object that was clicked last deselects it and clears both clicked
            // references. Otherwise the behaviour depends on mIsMultiSelection. For example, in
            // single mode clicking A highlights A, clicking B restores A and highlights B, and
            // clicking B again restores B and leaves nothing selected.
            float t = Time.realtimeSinceStartup;
            mCurrentClickedObject = _obv;
            if (mCurrentClickedObject == mLastClickedObject)
            {//点击上一次点击的物体  恢复
                mCurrentClickedObject.DisplayNormal();
                if (multiSelectionObjects.Contains(mCurrentClickedObject))
                {
                    multiSelectionObjects.Remove(mCurrentClickedObject);
                    
                }
                mCurrentClickedObject =mLastClickedObject= null;
                if (ClickObjectAction != null)
                {
                    ClickObjectAction(null);//设置菜单的状态 
                }
                // This early return also skips the anatomy-mode hide below, so deselecting an
                // object never hides it.
                return;
            }
            else
            {//点击新的物体
                if (mIsMultiSelection)
                {//是否多选
                    // In multi mode, a second click on an already selected object that is not the
                    // last clicked one removes it. mLastClickedObject is left unchanged in that
                    // case.
                    if (multiSelectionObjects.Contains(mCurrentClickedObject))
                    {//如已包含在多选结果中  从缓存中移除
                        mCurrentClickedObject.DisplayNormal();
                        multiSelectionObjects.Remove(mCurrentClickedObject);
                        if (ClickObjectAction != null)
                        {
                            ClickObjectAction(null);//设置菜单的状态 
                        }
                        
                    }
                    else
                    {//不包含在多选结果中  添加到多选缓存中
                        multiSelectionObjects.Add(mCurrentClickedObject);
                        mCurrentClickedObject.DisplayHighLight();
                        mLastClickedObject = mCurrentClickedObject;
                        if (ClickObjectAction != null)
                        {
                            ClickObjectAction(mCurrentClickedObject);//设置菜单的状态 多选第一个
                        }
                    }
                }
                else
                {//非多选 清除以前的选择
                    // In single mode every earlier selection is restored to normal before the new
                    // object becomes the only entry in the list.
                    for (int i = 0; i < multiSelectionObjects.Count; i++)
                    {
                        multiSelectionObjects[i].DisplayNormal();
                    }
                    multiSelectionObjects.Clear();
                    if (mLastClickedObject != null)
                    {
                        mLastClickedObject.DisplayNormal();
                    }

                    if (ClickObjectAction != null)
                    {
                        ClickObjectAction(mCurrentClickedObject);//设置菜单的状态 
                    }
                    multiSelectionObjects.Add(mCurrentClickedObject);
                    mCurrentClickedObject.DisplayHighLight();
                    mLastClickedObject = mCurrentClickedObject;

                }

               
            }
          
            //兼容模式下 选中高亮对象后 进行点击 则高亮对象自动隐藏

            if (mIsAnatomyMode)
            {
                HideSelectObjects();
            }
            float dt = Time.realtimeSinceStartup;
            Debug.Log("点击选中耗时：" + (dt - t).ToString());
        }
        /// <summary>
        /// 取消选中
        /// </summary>
        public void UnSelectObject()
        {
            for (int i = 0; i < multiSelectionObjects.Count; i++)
            {
                multiSelectionObjects[i].DisplayNormal();
            }
            multiSelectionObjects.Clear();
            // Clears the list and both clicked references, so the next click on any object is
            // treated as a new selection.
            mCurrentClickedObject = mLastClickedObject = null;
        }
        /// <summary>
        /// 隐藏选中的对象
        /// </summary>
        public void HideSelectObjects()
        {
            if (multiSelectionObjects.Count > 0)
            {
                //==============================
                //以隐藏的方式封装撤销命令类
                IBaseCommand mIBaseCommand = new CmdHideObject(multiSelectionObjects, HideObjectViews);
                ExcuteCommand(mIBaseCommand);
               
                // Listeners get the first selected object, if the command left any selected.
                if ((ClickObjectAction != null) && (multiSelectionObjects.Count>0))
                {
                    ClickObjectAction(multiSelectionObjects[0]);//设置菜单的状态  
                }

            }
            // Whatever is still selected after hiding has its transparency turned off.
            SetNoTransparent();
        }

        /// <summary>
        /// 显示所有选中的对象
        /// </summary>
        public void ShowSelectObjects()
        {
            float t = Time.realtimeSinceStartup;
            if (multiSelectionObjects.Count > 0)
            {
                //==============================
                //以显示的方式封装撤销命令类
                IBaseCommand mIBaseCommand = new CmdShowObject(multiSelectionObjects, HideObjectViews);
                ExcuteCommand(mIBaseCommand);
                
                if ((ClickObjectAction != null) && (multiSelectionObjects.Count > 0))
                {
                    ClickObjectAction(multiSelectionObjects[0]);//设置菜单的状态  
                }
            }
            float dt = Time.realtimeSinceStartup;
        }
        /// <summary>
        /// 选中相同类型的对象
        /// </summary>
        public void SelectSameType()
        {
            // Nothing happens if no object was clicked or if the clicked object has no parent.
            if (mCurrentClickedObject == null)
            {
                return;
            }
            if (mCurrentClickedObject.GameObject.transform.parent == null)
            {
                return;
            }
            // GetComponentsInChildren also returns the parent itself if it has a view. Every
            // sibling view is highlighted and added without a ClickObjectAction call.
            IShowObjectView[] objs = mCurrentClickedObject.GameObject.transform.parent.GetComponentsInChildren<IShowObjectView>();
            for (int i = 0; i < objs.Length; i++)
            {
                if (!multiSelectionObjects.Contains(objs[i]))
                {
                    objs[i].DisplayHighLight();
                    multiSelectionObjects.Add(objs[i]);
                }
            }
        }
        /// <summary>
        /// 反选
        /// </summary>
        public void SelectReverse()
        {
            // Only views with a MeshCollider take part. For example, with A, B and C all having
            // colliders, A selected and C hidden, the new selection is just B.
            if (multiSelectionObjects.Count <= 0)
            {
                return;
            }
            List<IShowObjectView> objs = new List<IShowObjectView>();
            for (int i = 0; i < AllObjectViews.Count; i++)
            {
                IShowObjectView isov = AllObjectViews[i];
                if (isov.GameObject.GetComponent<MeshCollider>() != null)
                {
                    if (!multiSelectionObjects.Contains(isov))
                    {
                        if (!HideObjectViews.Contains(isov))
                        {
                            objs.Add(isov);
                        }
                    }
                    // Every collider view is first restored to normal, so only the new selection
                    // ends up highlighted.
                    isov.DisplayNormal();
                }
            }
            multiSelectionObjects.Clear();
            for (int i = 0; i < objs.Count; i++)
            {
                var obj = objs[i];
                if (!multiSelectionObjects.Contains(obj))
                {
                    obj.DisplayHighLight();
                    multiSelectionObjects.Add(obj);
                }
            }
        }

        /// <summary>
        /// 设置拆解状态
        /// </summary>
        /// <param name="_flag">开启或者关闭</param>
        public void SetDisassembleMode(bool _flag)
        {
            for (int i = 0; i < AllObjectViews.Count; i++)
            {
                AllObjectViews[i].IsDragEnable = _flag;
            }
        }
        /// <summary>
        /// 移动对象
        /// </summary>
        /// <param name="_target"></param>
        /// <param name="_init"></param>
        /// <param name="_finish"></param>
        public void MoveObject(Transform _target, Vector3 _init, Vector3 _finish)
        {
            IBaseCommand mIBaseCommand = new CmdMoveObject(_target, _init, _finish);
            ExcuteCommand(mIBaseCommand);
        }
        /// <summary>
        /// 显示全部对象
        /// </summary>
        public void ShowAll()
        {
            IBaseCommand mIBaseCommand;
            // The command gets the hidden list before it is cleared here. The selection is also
            // dropped, without resetting highlights.
            mIBaseCommand = new CmdShowAll(HideObjectViews);
            ExcuteCommand(mIBaseCommand);
            multiSelectionObjects.Clear();
            HideObjectViews.Clear();
            if (ShowAllAction != null)
            {
                ShowAllAction();
            }
        }
        /// <summary>
        /// 还原初始化
        /// </summary>
        public void ResetAll()
        {
            // The undo history is cleared before each view's OnReset, so undo cannot return to the
            // state from before the reset.
            undoCommandList.Clear();
            for (int i = 0; i < AllObjectViews.Count; i++)
            {
                AllObjectViews[i].OnReset();
            }
            if (ResetAction != null)
            {
                ResetAction();
            }
            HideObjectViews.Clear();
            multiSelectionObjects.Clear();
            mIsDisassemble = false;
            mIsAnatomyMode = false;
            Debug.Log("----------->" + HideObjectViews.Count);
            Debug.Log("=================>" + multiSelectionObjects.Count);
        }

        /// <summary>
        /// 隐藏其他
        /// </summary>
        public void HideOther()
        {
            // Needs a selection. Every visible collider view that is not selected is hidden with
            // one undoable command, and then the selection is emptied.
            if (multiSelectionObjects.Count <= 0)
            {
                return;
            }
            SimpleList<IShowObjectView> objs = new SimpleList<IShowObjectView>();
            for (int i = 0; i < AllObjectViews.Count; i++)
            {
                var isov = AllObjectViews[i];
                if (isov.GameObject.GetComponent<MeshCollider>() != null)
                {
                    if (!multiSelectionObjects.Contains(isov))
                    {
                        if (!HideObjectViews.Contains(isov))
                        {
                            objs.Add(isov);
                        }
                    }
                    isov.DisplayNormal();
                }
            }

            //==============================
            //以隐藏的方式封装撤销命令类
            IBaseCommand mIBaseCommand = new CmdHideObject(objs, HideObjectViews);
            ExcuteCommand(mIBaseCommand);
            multiSelectionObjects.Clear();
        }


        /// <summary>
        /// 表面透明
        /// </summary>
        public void SetTransparent()
        {
            if (multiSelectionObjects.Count > 0)
            {
                for (int i = 0; i < multiSelectionObjects.Count; i++)
                {
                    multiSelectionObjects[i].SetTransparent();
                }
            }
        }

        /// <summary>
        /// 取消表面透明
        /// </summary>
        public void SetNoTransparent()
        {
            if (multiSelectionObjects.Count > 0)
            {
                for (int i = 0; i < multiSelectionObjects.Count; i++)
                {
                    multiSelectionObjects[i].SetNoTransparent();
                }
            }
        }

        /// <summary>
        /// 注册单个对象视图
        /// </summary>
        /// <param name="_isov"></param>
        public void RegistObjectView(IShowObjectView _isov)
        {
            // Duplicate views are ignored, so each view appears once in AllObjectViews.
            if (AllObjectViews.Contains(_isov))
            {
                return;
            }
            AllObjectViews.Add(_isov);
        }
        /// <summary>
        /// 注册单个对象视图
        /// </summary>
        /// <param name="_id"></param>
        /// <param name="_obj"></param>
        public void RegistObject(string _id, IShowObjectView _obj)
        {
            // The view is added to AllObjectViews only when its ID is new.
            if (!dicAllView.ContainsKey(_id))
            {
                dicAllView.Add(_id, _obj);
                RegistObjectView(_obj);
            }
        }
        /// <summary>
        /// 显示一个或者多个物体
        /// </summary>
        /// <param name="_ids"></param>
        public void ShowObjects(params string[] _ids)
        {
            // The earlier selection is cleared, the listed views become the selection, and they
            // are shown as one undoable command.
            UnSelectObject();
            for (int i = 0; i < _ids.Length; i++)
            {
                AddSelectObject(dicAllView[_ids[i]]);
            }
            ShowSelectObjects();
        }
        /// <summary>
        /// 隐藏一个或者多个物体
        /// </summary>
        /// <param name="_ids"></param>
        public void HideObjects(params string[] _ids)
        {
            // Unknown IDs are only logged. The known ones are gathered into the selection and
            // hidden together.
            UnSelectObject();
            for (int i = 0; i < _ids.Length; i++)
            {
                if (dicAllView.ContainsKey(_ids[i]))
                {
                    AddSelectObject(dicAllView[_ids[i]]);
                }
                else
                {
                    Debug.Log("HideObjects_ids:" + _ids[i]);
                }
            }
            HideSelectObjects();
        }
        /// <summary>
        /// 根据唯一id获取物体
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public IShowObjectView GetObjectView(string _id)
        {
            // Returns null for an unknown ID instead of throwing.
            if (dicAllView.ContainsKey(_id))
            {
                return dicAllView[_id];
            }
            return null;
        }
        /// <summary>
        /// 获取该模型对应的模型数据
        /// </summary>
        /// <returns></returns>
        public ModelData GetModeData()
        {
            return modelDataHandle.ModelData;
        }
        public ModelData GetModeData(string ID)
        {
            return modelDataHandle.GetModelData(ID);
        }

        /// <summary>
        /// 获取该模型对应的模型详细信息知视图
        /// </summary>
        /// <returns></returns>
        public ModelInfoData GetModelInfoData()
        {
            return modelDataHandle.ModelDetailData;
        }

        /// <summary>
        /// 根据ID获取相关的模型信息
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public string GetModeldetailInfo(string _id)
        {
            return modelDataHandle.GetModelDetailInfo(_id);
        }
        /// <summary>
        /// 获取模型目录数据
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public ModelInfo GetModelDetailInfoData(string _id)
        {
            return modelDataHandle.GetModelDetailInfoData(_id);
        }
        /// <summary>
        /// 获取该模型菜单数据树
        /// </summary>
        /// <returns></returns>
        public IModeData GetMenuData()
        {
            return GetMenuData(modelDataHandle.ModelData);
        }
        /// <summary>
        /// 根据数据获取菜单数据树
        /// </summary>
        /// <param name="_data"></param>
        /// <returns></returns>
        public IModeData GetMenuData(ModelData _data)
        {
            // Builds a menu tree that mirrors ModelData recursively. For example, data R with
            // children A and B, where A has child C, gives nodes R to A, A to C, and R to B. A
            // leaf gets an empty child list, not null.
            IModeData children = new TreeMenuDataBase(_data.ID, _data.Name);
            List<ModelData> childs = _data.ChildData;
            List<IModeData> childrens = new List<IModeData>();
            if (childs.Count > 0)
            {
                for (int i = 0; i < childs.Count; i++)
                {
                    ModelData mcf = childs[i];
                    IModeData ctd = GetMenuData(mcf);
                    childrens.Add(ctd);
                }
            }
            children.ChildData = childrens;
            return children;
        }
       
        /// <summary>
        /// 根据物体ID获取相关的标签节点 唯一ID和标签ID对应
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public SignLabelInfo GetSignLabelInfo(string _id)
        {
            // The label file is named after the object ID. For example, ID "p1" reads p1.json from
            // the loader's ModelSignInfoPath.
            string path = Path.Combine(modelLoader.ModelSignInfoPath, _id + ".json");
            Debug.Log(path);
            return GetJsonData<SignLabelInfo>(path);
        }
        /// <summary>
        /// 读取Json文件中的数据
        /// </summary>
        /// <typeparam name="T">要解析的对象类型</typeparam>
        /// <param name="_path">Josn的文件路径</param>
        /// <returns></returns>
        public T GetJsonData<T>(string _path) where T : class
        {
            // The file text is parsed with Unity's JsonUtility, so T must be a type that
            // JsonUtility can deserialize.
            return JsonUtility.FromJson<T>(systemFileOperation.ReadFile(_path));
        }
        /// <summary>
        /// 加载模型
        /// </summary>
        /// <param name="_infoPath"></param>
        public void LoadModel(string _infoPath)
        {
            // The current model and all selection, hidden and undo state are cleared before the
            // new model is loaded.
            Clear();
            modelLoader.LoadModel(_infoPath);
        }
        /// <summary>
        /// 异步加载模型
        /// </summary>
        /// <param name="_modelID">模型ID,映射到Assetbundle</param>
        /// <param name="_progress">加载的进度回调</param>
        /// <param name="_completed">加载完成回调</param>
        /// <returns></returns>
        public IEnumerator LoadModelAsyn(string _modelID, Action<float> _progress = null, Action _completed = null)
        {
            Clear();
            // The model ID is stored before loading so that later view saves record which model
            // they belong to. The loader gets the ID plus ".json".
            ShowObjectData.CurrentModelID = _modelID;
            string path = _modelID + ".json";
            UnityEngine.Debug.Log(path);

            yield return modelLoader.IELoadModel(path, _progress, _completed);


        }
        /// <summary>
        /// 通过已经加载的资源卸载读取的对象
        /// </summary>
        public void UnloadModel()
        {
            Clear();
            // Unloading also clears SceneObjctManager, which LoadModel and LoadModelAsyn do not
            // do.
            SceneObjctManager.Instance.Clear();
        }


        /// <summary>
        /// 选中显示标签
        /// </summary>
        public void ShowSignLabel()
        {
            if (mCurrentClickedObject != null)
            {
                mCurrentClickedObject.ShowSignLabel();
            }
            else
            {
                // With nothing clicked, the first IShowObjectView under the root object is used.
                // The same fallback appears in HideSignLabel.
                var obv = RootShowObject.GetComponentInChildren<IShowObjectView>();
                obv.ShowSignLabel();
            }

        }
        /// <summary>
        ///选中隐藏标签
        /// </summary>
        public void HideSignLabel()
        {
            if (mCurrentClickedObject != null)
            {
                mCurrentClickedObject.HideSignLabel();
            }
            else
            {
                var obv = RootShowObject.GetComponentInChildren<IShowObjectView>();
                obv.HideSignLabel();
            }
        }
        /// <summary>
        /// 读取相关的视图配置文件
        /// </summary>
        /// <returns></returns>
        public ViewData ReadViewData()
        {
            float t = Time.realtimeSinceStartup;
           // The view configuration always comes from ViewData.json in the StreamingAssets folder.
           string json = FileUtil.ReadFile(PathUtil.GetStreamingAssetsPath(), "ViewData.json");
            float dt = Time.realtimeSinceStartup;
            Debug.Log("读取视图耗时：" + (dt - t).ToString());
            return JsonUtility.FromJson<ViewData>(json);
        }
        /// <summary>
        /// Joins the Index values of the views with ';' and no trailing separator. For example,
        /// indices 3 and 7 give "3;7", and an empty list gives an empty string.
        /// </summary>
        private string ListToString(SimpleList<IShowObjectView> _list)
        {
            using (PString ps = new PString(""))
            {
                if (_list.Count > 0)
                {
                    for (int i = 0; i < _list.Count - 1; i++)
                    {
                        ps.Add(_list[i].Index).Add(";");
                    }
                    ps.Add(_list[_list.Count - 1].Index);
                }
                return ps.Value;
            }
        }

        #region 获取显示的物体  字符串    获取隐藏  字符串  获取选中字符串 暂时未知用途
       
        public string GetShowObjectsStrValue()
        {
            using (PString ps = new PString())
            {
                ps.Add("");
                // A view counts as shown when it is registered and not in HideObjectViews.
                SimpleList<IShowObjectView> shown = new SimpleList<IShowObjectView>();
                for (int i = 0; i < AllObjectViews.Count; i++)
                {
                    if (!HideObjectViews.Contains(AllObjectViews[i]))
                    {
                        shown.Add(AllObjectViews[i]);
                    }
                }
                ps.Add(ListToString(shown));
                return ps.Value;
            }
        }

        public string GetHideObjectsStrValue()
        {
            return ListToString(HideObjectViews);
        }
        public string GetSelectObjectsStrValue()
        {
            return ListToString(multiSelectionObjects);
           
        }
        #endregion
        #region 保存储的视图相关操作
        /// <summary>
        /// Fills a ViewData from the camera and the current hidden and selected indices, and writes
        /// it to the log as JSON. GetCurrentViewData returns the same data.
        /// </summary>
        public void SaveViewData()
        {
            ViewData vdata = new ViewData() { modelID = ShowObjectData.CurrentModelID };
            CameraBasicData cameraBasicData = CameraManage.Instance.GetCameraData();
            vdata.CamDistance = cameraBasicData.InitDis;
            vdata.CamPosX = cameraBasicData.Position.x;
            vdata.CamPosY = cameraBasicData.Position.y;
            vdata.CamPosZ = cameraBasicData.Position.z;
            vdata.CamAngleX = cameraBasicData.InitAngle.x;
            vdata.CamAngleY = cameraBasicData.InitAngle.y;
            vdata.HideObjects = GetHideObjectsStrValue();
            vdata.SelectObjects = GetSelectObjectsStrValue();
            Debug.Log(JsonUtility.ToJson(vdata));
        }

        public ViewData GetCurrentViewData()
        {
            ViewData vdata = new ViewData() { modelID = ShowObjectData.CurrentModelID };
            CameraBasicData cameraBasicData = CameraManage.Instance.GetCameraData();
            vdata.CamDistance = cameraBasicData.InitDis;
            vdata.CamPosX = cameraBasicData.Position.x;
            vdata.CamPosY = cameraBasicData.Position.y;
            vdata.CamPosZ = cameraBasicData.Position.z;
            vdata.CamAngleX = cameraBasicData.InitAngle.x;
            vdata.CamAngleY = cameraBasicData.InitAngle.y;
            vdata.HideObjects = GetHideObjectsStrValue();
            vdata.SelectObjects = GetSelectObjectsStrValue();
            return vdata;

        }

        /// <summary>
        /// 通过模型indexs的字符串组合转换为字符串ID组合进行操作
        /// </summary>
        /// <param name="indexs"></param>
        /// <returns></returns>
        private string[] GetIDArray(params string[] indexs)
        {
            // Turns model index strings into IDs through the data handle. The array keeps its
            // order and length, and a null input gives null.
            if (indexs == null)
            {
                return null;
            }
            string[] ids = new string[indexs.Length];
            for (int i = 0; i < indexs.Length; i++)
            {
                //根据Index类型获取模型ID类型
                ids[i] = modelDataHandle.GetIDByIndex(indexs[i]);
            }
            return ids;
        }
        /// <summary>
        /// 设置视图状态
        /// </summary>
        /// <param name="_data"></param>
        public void SetViewState(ViewData _data)
        {
            float t = Time.realtimeSinceStartup;
            CameraBasicData  cameraBasicData=new CameraBasicData();
            cameraBasicData.InitDis = _data.CamDistance;
            cameraBasicData.SetAngle(_data.CamAngleX, _data.CamAngleY);
            cameraBasicData.SetPosition(_data.CamPosX, _data.CamPosY, _data.CamPosZ);
            //相机跳转视角
            CameraManage.Instance.SetCameraData(cameraBasicData);
            // The earlier selection is cleared first, since ShowAll drops the list but not the highlight.
            UnSelectObject();
            //显示物体
            ShowAll();
            if (!string.IsNullOrEmpty(_data.HideObjects))
            {
                Debug.Log("是否进入隐藏物体：" + _data.HideObjects);

                // Without a ';' the whole string is treated as one index. For example, "5" hides
                // one object and "5;9" hides two.
                if (_data.HideObjects.Contains(";"))
                {
                    HideObjects(GetIDArray(_data.HideObjects.Split(';')));
                }
                else
                {
                    HideObjects(GetIDArray(_data.HideObjects));
                }
            }
            if (!string.IsNullOrEmpty(_data.SelectObjects))
            {
                Debug.Log("是否把物体进行高亮物体： " + _data.SelectObjects);
                // Multi-select is forced on for the duration, so each restored ID adds to the
                // selection instead of replacing it. The caller's setting is restored afterwards.
                bool wasMulti = mIsMultiSelection;
                mIsMultiSelection = true;
                SelectObjects(GetIDArray(_data.SelectObjects.Split(';')));
                mIsMultiSelection = wasMulti;
            }
            else
            {
                // With no saved selection, listeners are told that nothing is selected.
                UnSelectObject();
                if (ClickObjectAction != null)
                {
                    ClickObjectAction(null);
                }
            }
            float dt = Time.realtimeSinceStartup;
            Debug.Log("设置视图耗时：" + (dt - t).ToString());
        }
        /// <summary>
        /// 通过本地读取的Json渲染view
        /// </summary>
        public void SetViewState()
        {
            // Does the same steps as SetViewState(ViewData), using the data read from
            // ViewData.json.
            ViewData _data = ReadViewData();
            float t = Time.realtimeSinceStartup;
            CameraBasicData cameraBasicData = new CameraBasicData();
            cameraBasicData.InitDis = _data.CamDistance;
            cameraBasicData.SetAngle(_data.CamAngleX, _data.CamAngleY);
            cameraBasicData.SetPosition(_data.CamPosX, _data.CamPosY, _data.CamPosZ);
            CameraManage.Instance.SetCameraData(cameraBasicData);
            UnSelectObject();
            ShowAll();
            if (!string.IsNullOrEmpty(_data.HideObjects))
            {
                if (_data.HideObjects.Contains(";"))
                {
                    HideObjects(GetIDArray(_data.HideObjects.Split(';')));
                }
                else
                {
                    HideObjects(GetIDArray(_data.HideObjects));
                }
            }
            if (!string.IsNullOrEmpty(_data.SelectObjects))
            {
                bool wasMulti = mIsMultiSelection;
                mIsMultiSelection = true;
                SelectObjects(GetIDArray(_data.SelectObjects.Split(';')));
                mIsMultiSelection = wasMulti;
            }
            else
            {
                UnSelectObject();
                if (ClickObjectAction != null)
                {
                    ClickObjectAction(null);
                }
            }
            float dt = Time.realtimeSinceStartup;
            Debug.Log("设置视图耗时：" + (dt - t).ToString());
        }
        #endregion

        #region 输出显示的模型信息
        /// <summary>
        /// 输出当前显示的模型信息
        /// </summary>
        public void OutputShowModelData()
        {
            Debug.Log(GetShowModelTree(RootShowObject.transform).Value);
        }
        /// <summary>
        /// The prefix is a coloured bar followed by two dashes per level. For example, level 2
        /// gives the bar then "----".
        /// </summary>
        private string GetPrefix(int _level)
        {
            using (PString ps = new PString(""))
            {
                ps.Add("<color=#42f456>|</color>");
                for (int i = 0; i < _level; i++)
                {
                    ps.Add("--");
                }
                return ps.Value;
            }
        }
        private PString GetShowModelTree(Transform _target)
        {
            PString pr = new PString();
            var obv = _target.GetComponent<IShowObjectView>();
            if (obv != null)
            {
                // A parent view is listed only when none of its direct child views is shown. Any
                // other view is listed only while its State is true.
                if (obv is ParentObjectView)
                {
                    bool isChildShow = false;
                    var targets = obv.Transform.GetComponentsInChildren<IShowObjectView>();
                    for (int j = 0; j < targets.Length; j++)
                    {
                        if (targets[j].Transform.parent == obv.Transform && targets[j].State)
                        {
                            isChildShow = true;
                            break;
                        }
                    }
                    if (!isChildShow)
                    {
                        pr.Add(GetPrefix(obv.Level)).Add(obv.ID).Add(";");
                    }
                }
                else if (obv.State)
                {// 隐藏状态不显示
                    pr.Add(GetPrefix(obv.Level)).Add(obv.ID).Add(";");
                }
            }
            // Recurses only into direct children. The default GetComponentsInChildren overload
            // leaves out inactive objects, so inactive children are not walked.
            var trans = _target.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i++)
            {
                if (trans[i].parent == _target)
                {
                    pr.Add(GetShowModelTree(trans[i]).Value);
                }
            }
            return pr;
        }
        #endregion
    }
}

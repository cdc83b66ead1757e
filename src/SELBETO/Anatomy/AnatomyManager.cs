/*
 * Loads, caches and switches the model showers of the anatomy view, keeping them on a stack whose
 * top is the shower on screen. OnInitialized resolves the services and view models that every
 * other member relies on, so it must run before Load, BackOff or Unload. LoadAsyn either returns
 * on a repeat request, brings an already stacked shower to the front through GetCache, or loads
 * the bundle, builds a shower for its ModelType, attaches the data tables and pushes it.
 * SetModelInfo copies the current shower's path, description, extensions and point types into the
 * view model. Update forwards each frame to the mark point controller and the current shower.
 */
using Loxodon.Framework.Contexts;
using Loxodon.Framework.Messaging;
using SELBETO;
using SELBETO.Anatomy;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 解剖 部件管理
    /// </summary>
    public class AnatomyManager : MonoSingleton<AnatomyManager>
    {



        /// <summary>
        /// 标注管理
        /// </summary>
        private IMarkPointCtrl markPointCtrl;

        /// <summary>
        /// 消息中心
        /// </summary>
        private IMessenger messenger;

        /// <summary>
        /// 进度
        /// </summary>
        private ProgressViewModel progressViewModel;

        /// <summary>
        /// 模型读取
        /// </summary>
        private IModelLoader modelLoader;
        /// <summary>
        /// 虚拟阅片
        /// </summary>
        protected AnatomyViewModel anatomyViewModel;


        /// <summary>
        /// 模型展示对象
        /// </summary>
        private ModelShowerBase mCurrentModelControl;

       

        /// <summary>
        /// 模型栈
        /// </summary>
        private SimpleStack<ModelShowerBase> stackModelControl = new SimpleStack<ModelShowerBase>();

        /// <summary>
        /// 当前模型标识
        /// </summary>
        public string currentBundleName
        {
            get
            {
                // Gives an empty string while no shower is current; otherwise the current shower's
                // ModelIdentifier.
                if (mCurrentModelControl == null)
                {
                    return string.Empty;
                }
                return mCurrentModelControl.ModelIdentifier;
            }
        }


        /// <summary>
        /// 模型管理对象
        /// </summary>
        public ModelShowerBase CurrentModelControl
        {
            get
            {
                return mCurrentModelControl;
            }
        }

        /// <summary>
        /// 当前模型路径
        /// </summary>
        private string currentBundlePath;

        /// <summary>
        /// 是否允许拖拽
        /// </summary>
        private bool isEnableDrag = false;


        #region 生周期/初始化/重置

        /// <summary>
        /// 初始化
        /// </summary>
        public override void OnCreate()
        {

        }

        /// <summary>
        /// 模块激活
        /// </summary>
        public void OnInitialized()
        {
            // These fields stay null until this runs; Load, BackOff and SetModelInfo use them
            // without null checks, while Update checks markPointCtrl first.
            markPointCtrl = SimpleContext.Get<IMarkPointCtrl>();
            progressViewModel = ViewModelBinder.Get<ProgressViewModel>();
            modelLoader = SimpleContext.Get<IModelLoader>();
            messenger = SimpleContext.Get<IMessenger>();
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        }

        /// <summary>
        /// 返回模型
        /// </summary>
        public void BackOff()
        {
            // Needs at least two stacked showers, so the last one is never popped; with one or
            // none BackOff does nothing. The popped top is unloaded and Peek takes the next one
            // without removing it.
            if (stackModelControl.Count > 1)
            {
                stackModelControl.Pop().Unload();
                ModelShowerBase showerBase = stackModelControl.Peek();

                // UnFreezModelShower returns early when the shower is already current, so
                // SetModelInfo is called again here to refresh the view model in that case too.
                mCurrentModelControl = UnFreezModelShower(showerBase);
                SetModelInfo(mCurrentModelControl);

                // Both callbacks are optional delegates; LoadReset runs before LoadModelCompleted,
                // the same order LoadAsyn uses.
                if (anatomyViewModel.LoadReset != null)
                {
                    anatomyViewModel.LoadReset();
                }
                if (anatomyViewModel.LoadModelCompleted != null)
                {
                    anatomyViewModel.LoadModelCompleted();
                }
            }
        }

        /// <summary>
        /// 设置 模型的相关信息
        /// </summary>
        /// <param name="modelShower">模型</param>
        private void SetModelInfo(ModelShowerBase modelShower)
        {
            //设置模型路径
            anatomyViewModel.LoadModelPath = modelShower.ModelPath;

            //如果 是基础遍历
            if (modelShower.parentBundlID == null || modelShower.parentBundlID == modelShower.BundleID)
            {
                //设置模型扩展部分
                if (modelShower.ModelLinkInfoList != null)
                {
                    // The extension list is changed only for a base model, whose parentBundlID is
                    // null or equal to its own BundleID. An animation child keeps the list of the
                    // model before it. A base model with a link table replaces the list with that
                    // table's InfoList; one without a table clears it.
                    anatomyViewModel.CurrentExtensionList.Value = modelShower.ModelLinkInfoList.InfoList;
                }
                else
                {
                    anatomyViewModel.CurrentExtensionList.Clear();
                }
            }

            //设置模型描述
            anatomyViewModel.CurrentModelInfomation = modelShower.ModelInfomation;
            // The same ModelInfomation object is stored both as CurrentModelInfomation and in the
            // bindable ModelInfo.
            anatomyViewModel.ModelInfo.Value = modelShower.ModelInfomation;


            // LoadAsyn compares the requested ID with this path to detect a repeat request.
            currentBundlePath = modelShower.ModelPath;
            //初始化 模型的锚点
            markPointCtrl.Initialize(modelShower.ModelHotPointList);

            // Stays false when there are no hot points or SetEnableMarkpoint is unset; below it
            // decides whether the menu button may be shown.
            bool isTypeMarkPoint = false;

            //设置模型 的锚点
            if (modelShower.ModelHotPointList == null || modelShower.ModelHotPointList.InfoList.Count <= 0)
            {
                // With a null or empty hot point table, both the hotpoint and markpoint buttons
                // are disabled.
                if (anatomyViewModel.SetEnableHotpoint != null) anatomyViewModel.SetEnableHotpoint(false);
                if (anatomyViewModel.SetEnableMarkpoint != null) anatomyViewModel.SetEnableMarkpoint(false);

            }
            else
            {
                //如果 不存在点击点 隐藏点击点按键
                if (anatomyViewModel.SetEnableHotpoint != null)
                    anatomyViewModel.SetEnableHotpoint(modelShower.ModelHotPointList.ContainsType("Hotpoint"));
                //如果 不存在热点 隐藏热点按键
                if (anatomyViewModel.SetEnableMarkpoint != null)
                {
                    // Hotpoint buttons test the literal "Hotpoint" type, while markpoint buttons
                    // test the name of ModelHotPointType.MARKPOINT.
                    isTypeMarkPoint = modelShower.ModelHotPointList.ContainsType(ModelHotPointType.MARKPOINT.ToString());
                    anatomyViewModel.SetEnableMarkpoint(isTypeMarkPoint);

                }
            }

            //模型以及题目集 设置
            if (!isTypeMarkPoint && modelShower.ModelExtensionInfoList != null && modelShower.ModelExtensionInfoList.InfoList.Count > 0)
            {
                // The menu button is enabled only when there are no mark points and the extension
                // table has entries. For example, mark points plus three extension entries hide
                // it, and no mark points plus three entries show it.
                if (anatomyViewModel.SetEnableMemuBtn != null)
                    anatomyViewModel.SetEnableMemuBtn(true);
            }
            else
            {
                if (anatomyViewModel.SetEnableMemuBtn != null) anatomyViewModel.SetEnableMemuBtn(false);
            }

        }

        #endregion

        #region 对外接口
        /// <summary>
        /// 加载单个 模型
        /// </summary>
        /// <param name="_bundleID">模型 标识</param>
        /// <param name="_action">模型 回调</param>
	    public virtual void Load(string _bundleID, System.Action _action = null)
        {
            // StartCoroutine runs LoadAsyn up to its first yield before returning. The assignment
            // below therefore comes after the repeat and cache branches have finished, but before
            // a real bundle load completes.
            var coroutine = StartCoroutine(LoadAsyn(_bundleID, _action));
            anatomyViewModel.LoadModelPath = _bundleID;
        }

        /// <summary>
        /// 整体 模型加载函数
        /// </summary>
        /// <param name="_bundleID">模型标识</param>
        /// <param name="_action">模型 回调事件</param>
        /// <returns></returns>
        public virtual IEnumerator LoadAsyn(string _bundleID, Action _action = null)
        {

            Debug.Log(_bundleID + "==>" + this.currentBundlePath);

            //重复点击
            if (string.Compare(_bundleID, currentBundlePath) == 0)
            {
                // A request for the ID already shown only runs the callback; nothing is frozen or
                // reloaded.
                if (_action != null) _action();
                yield break;
            }

            if (mCurrentModelControl != null)
            {
                // The current shower is frozen before either branch below runs. A cache hit brings
                // another shower to the front, and the failed-load branch unfreezes this one
                // again.
                mCurrentModelControl.Freeze();
            }


            //校验是否存在栈内,存在则恢复到最前
            if (GetCache(_bundleID))
            {
                // GetCache has already reordered the stack and made the cached shower current, so
                // only the view callbacks and the caller's callback remain.
                if (anatomyViewModel.LoadReset != null)
                {
                    anatomyViewModel.LoadReset();
                }
                if (anatomyViewModel.LoadModelCompleted != null)
                {
                    anatomyViewModel.LoadModelCompleted();
                }
                if (_action != null) _action();
                yield break;
            }


            //发送消息
            if (anatomyViewModel.LoadReset != null)
            {
                // LoadReset runs here before loading, but LoadModelCompleted only runs after the
                // new shower is set up.
                anatomyViewModel.LoadReset();
            }

            //选中点初始化
            anatomyViewModel.CurrentSelectedCount.Value = 0;
            // The selection and command counters restart at zero for the new model.
            anatomyViewModel.CmdStackCount.Value = 0;

            //赋值模型ID
            currentBundlePath = _bundleID;

            //第三参数 填什么ID都行 -- 打开 动画播放UI
            ManagerCenter.Dispatch((int)ButtonStatus.ShowAnimationPlayButton, "PlayAnimation", UIPanleID.DialogPanel_ePanelID);

            // Filled by the loader's result callback. A result of another type becomes null
            // through the as cast, and the progress callback writes each value into
            // progressViewModel.Progress.
            BundleInfoData bundleInfo = null; //全局模型数据

            //获取全局模型 BundleInfo
            yield return modelLoader.LoadAsyn(_bundleID, p => progressViewModel.Progress.Value = p,
               result => bundleInfo = result as BundleInfoData);

            // A null bundle ends the load: the path is cleared, the caller's callback still runs,
            // an error is logged and the animation button message is reverted.
            if (bundleInfo == null)
            {
                currentBundlePath = null;
                // The model shown before the failed load is unfrozen again and stays current;
                // SetModelInfo sets its path back.
                if (mCurrentModelControl != null)
                {
                    mCurrentModelControl.UnFreeze();
                    SetModelInfo(mCurrentModelControl);
                }
                if (_action != null) _action();
                Debug.LogErrorFormat("空资源");

                //第三参数 填什么ID都行 -- 不打开 动画播放UI
                ManagerCenter.Dispatch((int)ButtonStatus.ShowAnimationPlayButton, "DoNotDoSomething", UIPanleID.DialogPanel_ePanelID);

                yield break;
            }


            //生成具体类型 对象
            ModelType modelType = (ModelType)Enum.Parse(typeof(ModelType), bundleInfo.Type);

            ModelShowerBase modelShower = null;

            // bundleInfo.Type must exactly name a ModelType member, because Enum.Parse is
            // case-sensitive and throws otherwise. Each listed type gets its own shower subclass,
            // and any other member falls back to a plain ModelShowerBase.
            switch (modelType)
            {
                case ModelType.ANATOMY: //--------------------------虚拟阅片~解剖部分
                    modelShower = new AnatomyModelShower();
                    break;
                case ModelType.ANIMATION://----------------------------虚拟阅片~动画
                    modelShower = new AnimationModelShower();
                    break;
                case ModelType.ANIMATION_SINGLE:
                    modelShower = new AnimationSingleModelShower();
                    break;
                case ModelType.SCENE:
                    modelShower = new SceneShower();
                    break;
                case ModelType.SINGLE: //---------------------------虚拟阅片~单体
                    modelShower = new SingleModelShower();
                    break;
                case ModelType.SINGLE_LIGHT: //----------------------虚拟阅片~单体~点击高亮
                    modelShower = new SingleModelClickLightShower();
                    break;
                case ModelType.SINGLE_ANATOMY://--------------------虚拟阅片~单体~解剖
                    modelShower = new SingleModelAnatomyShower();
                    break;
                default:
                    modelShower = new ModelShowerBase();
                    break;
            }
            modelShower.modelType = modelType;

            //设置加载完成后--加载动画模型的action
            mCurrentModelControl = modelShower;
            mCurrentModelControl.BundleInfo = bundleInfo;
            ModelInfomation modelInfomation = new ModelInfomation
            {
                NameCN = bundleInfo.NameCN,
                NameEN = bundleInfo.NameEN,
                Resume = bundleInfo.Resume

            };
            mCurrentModelControl.BundleID = _bundleID;
            mCurrentModelControl.ModelInfomation = modelInfomation;
            // currentBundlePath was set to _bundleID above, so the shower's path equals its ID.
            mCurrentModelControl.ModelPath = currentBundlePath;
            // The coroutine waits here until the shower has loaded all assets of the bundle.
            yield return mCurrentModelControl.LoadAsynAllAssets(_bundleID);

            //将模型 加入堆栈
            modelShower.parentBundlID = _bundleID;

            // An ID containing "ANIMATION" is stacked on top of the models already loaded, with
            // the text before that word as its parent. For example, "HeartANIMATION01" splits into
            // "Heart" and "01", giving parent "Heart". Any other ID first clears the whole stack,
            // including the frozen previous shower, so a base model starts a fresh stack.
            if (_bundleID.Contains(ModelType.ANIMATION.ToString()))
            {
                string[] split = _bundleID.Split(new string[] { ModelType.ANIMATION.ToString() }, StringSplitOptions.RemoveEmptyEntries);
                modelShower.parentBundlID = split[0];
            }
            else
            {
                ClearChildModelShower();
            }

            // Pushed only after the clearing step, so the new shower itself is never cleared; the
            // stack count in the view model follows.
            stackModelControl.Push(modelShower);

            //重置模型堆栈 计数
            anatomyViewModel.ModelStackCount.Value = stackModelControl.Count;

            //加载锚点
            var markData = MonoSingleton<DataManager>.Instance.GetTable<ModelHotPointList>(AnatomyConfig.HOTPOINT);
            // The tables are read from DataManager after the asset load has finished; SetModelInfo
            // below uses the hot point, extension and link tables.
            mCurrentModelControl.ModelHotPointList = markData;

            //加载扩展面板信息
            var extenesionInfoList = MonoSingleton<DataManager>.Instance.GetTable<ModelExtensionInfoList>(AnatomyConfig.MODELEXTENSION);
            mCurrentModelControl.ModelExtensionInfoList = extenesionInfoList;

            //加载relation 信息
            var linkInfoList = MonoSingleton<DataManager>.Instance.GetTable<ModelExtensionInfoList>(AnatomyConfig.MODELLINK);
            mCurrentModelControl.ModelLinkInfoList = linkInfoList;

            var relationInfoList = MonoSingleton<DataManager>.Instance.GetTable<ModelRealtaionInfoList>(AnatomyConfig.MODELRELATION);
            mCurrentModelControl.ModelRealtaionInfoList = relationInfoList;

            //加载TreeMenuDataList 信息
            var treeMenuDataList = MonoSingleton<DataManager>.Instance.GetTable<TreeMenuDataList>(AnatomyConfig.TREEMENUDATALIST);
            mCurrentModelControl.TreeMenuDataList = treeMenuDataList;

            var markStyleDataList = MonoSingleton<DataManager>.Instance.GetTable<MarkStyleDataList>(AnatomyConfig.MARKSTYLEDATALIST);
            mCurrentModelControl.markStyleDataList = markStyleDataList;

            //初始化 描述 模型锚点 模型扩展信息
            SetModelInfo(mCurrentModelControl);


            Debug.LogFormat("AnatomyManager中的mCurrentModelControl的名称为{0}", currentBundleName);

            // Reverts the animation button message sent before loading, the same way the failure
            // branch does.
            ManagerCenter.Dispatch((int)ButtonStatus.ShowAnimationPlayButton, "DoNotDoSomething", UIPanleID.DialogPanel_ePanelID);

            // Listeners hear of completion at once, while the caller's callback waits two more
            // frames.
            if (anatomyViewModel.LoadModelCompleted != null)
            {
                anatomyViewModel.LoadModelCompleted();
            }

            //等待两帧后回调
            yield return null;
            // Two yield-null steps delay the caller's callback by two rendered frames.
            yield return null;
            if (_action != null) _action();
        }


        /// <summary>
        /// 解冻 模型
        /// </summary>
        /// <param name="_modelShower">操作对象</param>
        /// <returns></returns>
        private ModelShowerBase UnFreezModelShower(ModelShowerBase _modelShower)
        {
            // A null argument returns null, which callers then store as the current shower.
            if (_modelShower == null)
            {
                return null;
            }
            // Returns the shower when it is already current, without unfreezing it or touching the
            // view model.
            if (Equals(_modelShower, mCurrentModelControl))
            {
                return _modelShower;
            }
            // Otherwise it becomes current, is unfrozen and has its info pushed into the view
            // model.
            mCurrentModelControl = _modelShower;

            //解冻
            mCurrentModelControl.UnFreeze();
            ICameraController cameraController = SimpleContext.Get<ICameraController>();

            //记录模型的状态
            string _bundleID = mCurrentModelControl.BundleID;

            SetModelInfo(mCurrentModelControl);

            // currentBundlePath takes the BundleID, which matches the ModelPath that SetModelInfo
            // just stored for showers built by LoadAsyn.
            currentBundlePath = _bundleID;

            anatomyViewModel.ModelStackCount.Value = stackModelControl.Count;

            // Broadcast after UnFreeze, so the Unfreezed listener that AnatomyModelShowerBase
            // registers there is already in place to reset this shower's camera.
            messenger.Broadcast(AnatomyMessageType.Unfreezed.ToString());

            Debug.LogFormat("切换模型时候的模型ID" + mCurrentModelControl.BundleID + "新模型显示");
            return mCurrentModelControl;
        }

        /// <summary>
        /// 查询 模型是否已经缓冲
        /// </summary>
        /// <param name="_bundleID"></param>
        /// <returns></returns>
        private bool GetCache(string _bundleID)
        {
            // Looks up a stacked shower by exact BundleID; false means LoadAsyn goes on to load
            // the bundle.
            ModelShowerBase showerBase = GetShower(_bundleID);
            if (showerBase != null)
            {
                //除了(动画）外清空堆栈
                if (!showerBase.BundleID.Contains(ModelType.ANIMATION.ToString()) && stackModelControl != null)
                {
                    // A non-animation hit unloads every other stacked shower and leaves only the
                    // hit on the stack. For example, a stack of Heart, HeartANIMATION01 and
                    // HeartANIMATION02 becomes just Heart when Heart is requested.
                    var modelStackArr = stackModelControl.ToArray();
                    foreach (var modelStack in modelStackArr)
                    {
                        if (!Equals(showerBase, modelStack))
                        {
                            modelStack.Unload();
                        }
                    }
                    stackModelControl.Clear();
                    stackModelControl.Push(showerBase);
                    mCurrentModelControl = UnFreezModelShower(showerBase);
                    return true;
                }
                else
                {
                    // An animation hit is taken out and pushed again, so it moves to the top while
                    // the other showers stay stacked.
                    ModelShowerBase ok = stackModelControl.Remove(showerBase);
                    stackModelControl.Push(showerBase);
                    mCurrentModelControl = UnFreezModelShower(showerBase);
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// 获取展示对象
        /// </summary>
        /// <param name="_bundleID"></param>
        /// <returns></returns>
        private ModelShowerBase GetShower(string _bundleID)
        {
            // Scans a snapshot of the stack and returns the first shower whose BundleID matches,
            // or null when none does.
            if (stackModelControl != null)
            {
                var modelStackArr = stackModelControl.ToArray();
                for (int i = 0; i < modelStackArr.Length; i++)
                {
                    if (modelStackArr[i].BundleID.Equals(_bundleID))
                    {
                        return modelStackArr[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取模型栈的模型
        /// </summary>
        /// <param name="_bundleID">模型标识</param>
        /// <param name="root">模型根节点</param>
        /// <param name="sceneShower">场景管理器</param>
        /// <returns>能否找到</returns>
        private bool GetstackModel(string _bundleID, out GameObject root, out SceneShower sceneShower)
        {
            var find = false;
            root = null;
            sceneShower = null;
            if (stackModelControl != null)
            {
                var modelStackArr = stackModelControl.ToArray();
                Debug.Log(modelStackArr.Length);

                for (int i = 0; i < modelStackArr.Length; i++)
                {
                    if (modelStackArr[i].BundleID.Equals(_bundleID))
                    {
                        find = true;
                        root = modelStackArr[i].Root;
                        Debug.LogFormat("GetstackModel：从栈中取出{0},存在", _bundleID);
                        mCurrentModelControl = modelStackArr[i];

                        //设置展示镜头数据
                        if (root == null)
                        {
                            sceneShower = modelStackArr[i] as SceneShower;
                            return find;
                        }
                        else
                        {
                            var _cameraController = SimpleContext.Get<ICameraController>();
                            var modelAssetsInfoData = SimpleContext.Get<IResLoad>().LoadAsset<ModelAssetsInfo>(modelStackArr[i].BundleInfo.BundlePath + "_configure");
                            var cameraBaseData = new CameraBasicData
                            {
                                InitAngle = modelAssetsInfoData.InitAngle,
                                InitDis = modelAssetsInfoData.InitDis,
                                Position = modelAssetsInfoData.Position
                            };
                            //按屏幕比例调整镜头距离
                            cameraBaseData.InitDis += -1.5f / _cameraController.CurrentCamera.aspect;

                            _cameraController.SetCameraData(cameraBaseData);
                        }
                    }
                    else
                    {
                        if (modelStackArr[i].Root != null)
                        {
                            modelStackArr[i].Root.SetActive(false);
                        }
                    }
                }
            }


            return find;
        }

        /// <summary>
        /// 卸载模型堆栈的模型
        /// </summary>
	    private void ClearChildModelShower()
        {
            // Does nothing with an empty stack; otherwise every model, the top one too, is
            // unloaded by UnloadRoot.
            if (stackModelControl.Count > 0)
            {
                var modelStackArr = stackModelControl.ToArray();

                for (int i = 0; i < modelStackArr.Length; i++)
                {
                    //调用强制卸载
                    modelStackArr[i].UnloadRoot();
                    modelStackArr[i] = null;
                }

                Debug.Log("----------动画模型专属------------");
                //堆栈清除
                stackModelControl.Clear();

                // Cleared here; when ClearChildModelShower is called from LoadAsyn, SetModelInfo
                // sets it again for the new shower.
                anatomyViewModel.CurrentModelInfomation = null;

                //释放资源
                Resources.UnloadUnusedAssets();
                // Resources.UnloadUnusedAssets starts an asynchronous unload that is not awaited;
                // GC.Collect then forces a full managed collection.
                GC.Collect();
            }
        }

        /// <summary>
        /// 强制卸载模型堆栈的模型
        /// </summary>
        public virtual void Unload()
        {
            //卸载current——模型
            if (mCurrentModelControl != null)
            {
                // The current shower is unloaded and its Root cleared before the stack pass.
                // Stacked showers get Unload, not the UnloadRoot used by ClearChildModelShower,
                // and unused assets are not released.
                mCurrentModelControl.Unload();
                mCurrentModelControl.Root = null;
                mCurrentModelControl = null;
            }

            //卸载栈内模型
            if (stackModelControl.Count > 0)
            {
                var modelStackArr = stackModelControl.ToArray();

                for (int i = 0; i < modelStackArr.Length; i++)
                {
                    modelStackArr[i].Unload();
                    modelStackArr[i] = null;
                }
                //堆栈清除
                stackModelControl.Clear();

                anatomyViewModel.CurrentModelInfomation = null;
            }


            // With the path cleared, the next Load of any ID, even the last one, skips the
            // repeat-request shortcut.
            currentBundlePath = null;
        }

        /// <summary>
        /// 卸载某个模型
        /// </summary>
        /// <param name="_bundleID">模型标识</param>
	    public virtual void Unload(string _bundleID)
        {
            // Only the loader is told to unload this ID; the stack and the current shower stay as
            // they are.
            modelLoader.Unload(_bundleID);
            anatomyViewModel.CurrentModelInfomation = null;
        }

        public virtual void OnReset()
        {

        }
        #endregion

        #region 调用管理方法
        /// <summary>
        /// Called by Unity each frame; markPointCtrl stays null until OnInitialized and
        /// mCurrentModelControl until a load or BackOff sets it.
        /// </summary>
        private void Update()
        {
            if (markPointCtrl != null)
            {
                markPointCtrl.Update();
            }

            if (mCurrentModelControl != null)
            {
                mCurrentModelControl.Update();
            }
        }
        #endregion
    }
}

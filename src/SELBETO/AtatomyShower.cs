/*
 * Runs the anatomy model scene. InitScene sets up camera control and registers the image and
 * model-view managers. The OpenScene coroutine then loads the asset bundles, builds the right and
 * top toolbars, loads the model, and sends the messages that set up camera data, the root object,
 * mesh colliders and the starting panels. Toolbar buttons act on ShowObjectManager and keep two
 * toggles, disassembly and anatomy mode, in step through SetAssemble and SetAnatomy. UnloadScene
 * removes the click handler, empties both toolbar lists and clears the shared managers, while
 * subclasses can swap the bundles, model ID, load step, toolbars and startup panels.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
public class AtatomyShower : EyeSceneBase
{
    override public void InitScene()
    {
        //将资源管理对象放入全局,太同层次共享唯一对象
        CameraControlManager.Instance.OnInit();

        Debug.Log("【注册】 ImageManagerController ModelViewManager");
        // Registered here so that the completion callback in IELoadModel can fetch
        // ModelViewManager from SimpleContext.
        SimpleContext.Regist<ImageManagerController>(new ImageManagerController("Camera-Main", "Panel-Main"));
        SimpleContext.Regist<ModelViewManager>(new ModelViewManager("Atatomy", "Panel-Main"));
    }

    override public IEnumerator OpenScene()
    {
        // The progress bar stays visible through every load below and is hidden only after the
        // click handler is attached.
        ActiveProgressBar(true);

        yield return LoadBundles(assetBundles);

        SetRightToolBar();
        SetTopBar();

        // UIGlobeVariable receives these same list objects, so the clearing in UnloadScene also
        // empties what the UI was given.
        UIGlobeVariable.RightButtonActions = rightBarAction;
        UIGlobeVariable.TopBarActions = TopBarAction;

        yield return IELoadModel(ModelID);

        //测试加载时间
        float t2 = Time.realtimeSinceStartup;
        // _t1 is taken when the field initializer runs at construction, so this logs the seconds
        // from construction to the end of the model load.
        Debug.Log("【加载时间】：   部件加载" + (t2 - _t1));

        ManagerCenter.Dispatch(AreaCode.AtatomyScenes,
                 MessageType.RequestModel, "ModelConfig/AhiJAN/RotateCameraData");

        // The camera animation asset is loaded here and sent to the UI area as a plain object.
        object obj = resLoad.LoadAsset<RotateCameraData>("ScriptableObject/AhiJAN/CameraController_Ani");
        ManagerCenter.Dispatch(AreaCode.UI,
            SELBETO.MessageType.SetCameraAnim, obj);

        ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ShowObject,
            new MessageData<object, object>("Root", ShowObjectManager.Instance.RootShowObject));

        ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.MeshCollider, true);

        // Attached near the end of opening and removed in UnloadScene, so object clicks reach this
        // scene only while it is open.
        ShowObjectManager.Instance.ClickObjectAction += SelectAction;
        ActiveProgressBar(false);
        ShowUI();

    }

    /// <summary>
    /// A clicked object opens the info panel with that object; a null click, meaning nothing
    /// selected, sends ChangeText to the same panel instead.
    /// </summary>
    protected void SelectAction(IShowObjectView p)
    {
        if (p != null)
        {
            ManagerCenter.Dispatch(AreaCode.AtatomyScenes,
                MessageType.ShowUI,
                new MessageData<object, object>("ModelModelInfoPanel", p));
        }
        else
        {
            ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ChangeText,
                   "ModelModelInfoPanel");
        }
    }

    protected virtual void ShowUI()
    {
        ManagerCenter.Dispatch(AreaCode.AtatomyScenes,
                    MessageType.ShowUI,
                    "AhiJANUIPanel");

        ManagerCenter.Dispatch(AreaCode.AtatomyScenes,
                                 MessageType.ShowUI,
            "NoteView");
    }

    override public void UnloadScene()
    {
        // The base cleanup runs first, before this scene's handlers and lists are released.
        base.UnloadScene();

        ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.MeshCollider, false);

        ShowObjectManager.Instance.ClickObjectAction -= SelectAction;

        for (int i = 0; i < rightBarAction.Count; i++)
        {
            rightBarAction[i] = null;
        }
        rightBarAction.Clear();

        for (int i = 0; i < TopBarAction.Count; i++)
        {
            TopBarAction[i] = null;
        }

        TopBarAction.Clear();

        // Only the right-bar global is reset; TopBarActions keeps referring to the list emptied
        // above.
        UIGlobeVariable.RightButtonActions = null;

        ShowObjectManager.Instance.Clear();

        NoteController.Instance.Clear();

    }
    #region 逻辑控制
    /// <summary>
    /// Loaded in this order by LoadBundles in OpenScene; a subclass can assign other paths.
    /// </summary>
    protected string[] assetBundles = {"模型文件/ahiJAN/Materials/AhiJAN_Simple.u3d",
                                       "模型文件/ahiJAN/Materials/Robot.u3d",
                                       "模型文件/ahiJAN/HCVHeart_baked.u3d",
                                       "模型文件/ahiJAN/anatomy_0.u3d"};

    //模型ID
    protected string ModelID = "";


    private float _t1 = Time.realtimeSinceStartup;

    protected virtual IEnumerator IELoadModel(string _modelID)
    {
        // The callback runs after the model has loaded and sets the config file name from the same
        // ID.
        yield return ShowObjectManager.Instance.LoadModelAsyn(_modelID,OnProgress,
   ()=>
   {
       SimpleContext.Get<ModelViewManager>().SetConfigFileName(_modelID);
              
   });
    }
    #endregion

    public override void OnUpdate()
    {
        // R resets all objects and then shows the root by name only, whereas the 复位 button sends
        // the name together with the root object and resets afterwards.
        if (Input.GetKeyDown(KeyCode.R))
        {
            ShowObjectManager.Instance.ResetAll();

            ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ShowObject, "Root");
        }
    }

    #region 按钮控制
    /// <summary>
    /// Entries are used in Add order by whatever reads UIGlobeVariable.RightButtonActions;
    /// parameterless ButtonAction entries sit between the groups.
    /// </summary>
    protected List<ButtonAction> rightBarAction = new List<ButtonAction>();

    protected virtual void SetRightToolBar()
    {
        // Most handlers end with SetAssemble(true) and SetAnatomy(true), so any other action
        // returns both toggles to their default state.
        rightBarAction.Add(new ButtonAction("按钮/复位", "复位", o =>
        {
            ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ShowObject, new MessageData<object, object>("Root", ShowObjectManager.Instance.RootShowObject));

            ShowObjectManager.Instance.ResetAll();

            SetAssemble(true);
            SetAnatomy(true);
        }));

        rightBarAction.Add(new ButtonAction("按钮/全部显示", "全部显示", o =>
        {
            ShowObjectManager.Instance.ShowAll();
            SetAssemble(true);
            SetAnatomy(true);
        }));

        rightBarAction.Add(new ButtonAction("按钮/撤销", "撤销", o =>
        {
            ShowObjectManager.Instance.UndoCommand();
            SetAssemble(true);
            SetAnatomy(true);
        }));

        rightBarAction.Add(new ButtonAction("按钮/隔离", "隔离", o =>
        {
            // Isolation targets the clicked object, or the whole root when nothing is selected.
            var currentObject = ShowObjectManager.Instance.CurrentClickedObject;

            if (currentObject != null)
            {
                ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.Seclude, currentObject.GameObject);
            }
            else
            {
                ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.Seclude, ShowObjectManager.Instance.RootShowObject);

            }
            SetAssemble(true);
            SetAnatomy(true);
        }));

        rightBarAction.Add(new ButtonAction());

        // Three-parameter handler: the first click caches the Image components of m and n, because
        // SetAssemble and SetAnatomy do nothing until their images are set. It then flips
        // disassembly mode and restores anatomy mode.
        rightBarAction.Add(new ButtonAction("按钮/小火箭", "小火箭", (o, m, n) =>
        {
            if (disassemble_btn_big == null)
            {
                disassemble_btn_big = m.GetComponent<Image>();
            }
            if (disassemble_btn_small == null)
            {
                disassemble_btn_small = n.GetComponent<Image>();
            }
            SetAssemble(!ShowObjectManager.Instance.IsDisassemble);

            SetAnatomy(true);
        }));

        // Mirrors the 小火箭 handler: it caches the anatomy images on first click, flips anatomy mode
        // and restores disassembly mode.
        rightBarAction.Add(new ButtonAction("按钮/人像", "人像", (o, m, n) =>
        {
            if (anatomy_btn_big == null)
            {
                anatomy_btn_big = m.GetComponent<Image>();
            }
            if (anatomy_btn_small == null)
            {
                anatomy_btn_small = n.GetComponent<Image>();
            }
            SetAnatomy(!ShowObjectManager.Instance.IsAnatomyMode);

            SetAssemble(true);
        }));

        rightBarAction.Add(new ButtonAction());

        rightBarAction.Add(new ButtonAction("按钮/相机", "相机", o =>
        {
            // Captures the current camera, and the callback opens ImageShowWinow with the captured
            // result.
            MonoSingleton<ImageManager>.Instance.Capture(CameraManage.Instance.CurrentCamera, true, p =>
            {
                MonoSingleton<UIManager>.Instance.ShowUIView<ImageShowWinow>(p, null);
            });
        }));

        rightBarAction.Add(new ButtonAction("按钮/截屏", "截屏", o =>
        {
            ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ShowUI, "AtatomyJAN");

            SetAssemble(true);
            SetAnatomy(true);
        }));

        rightBarAction.Add(new ButtonAction("按钮/笔记", "笔记", o =>
        {
            ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ShowUI, "NoteView");

            SetAssemble(true);
            SetAnatomy(true);
        }));

        // Shares the 截屏 label with an earlier entry but opens a different panel, "CapturePanel"
        // instead of "AtatomyJAN".
        rightBarAction.Add(new ButtonAction("按钮/截屏", "截屏", o =>
        {
            ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ShowUI, "CapturePanel");

            SetAssemble(true);
            SetAnatomy(true);
        }));

    }

    /// <summary>
    /// Filled on the first click of the 人像 and 小火箭 buttons and null until then.
    /// </summary>
    protected Image anatomy_btn_big;
    protected Image anatomy_btn_small;
    protected Image disassemble_btn_big;
    protected Image disassemble_btn_small;

    /// <summary>
    /// true writes the label "组装", sets IsDisassemble to true and enables both images; false writes
    /// the path-like text and hides both images. Before the images are cached it changes nothing,
    /// not even IsDisassemble.
    /// </summary>
    protected void SetAssemble(bool _isTrue)
    {
        if (disassemble_btn_big==null)
        {
            return;
        }
        Text text= disassemble_btn_big.GetComponentInChildren<Text>();
        if (_isTrue)
        {
            text.text = "组装";
        }
        else
        {
            text.text = "按钮/小火箭";
        }
        ShowObjectManager.Instance.IsDisassemble = _isTrue;
        disassemble_btn_big.enabled = _isTrue;
        disassemble_btn_small.enabled = _isTrue;
    }

    /// <summary>
    /// Same scheme as SetAssemble for anatomy mode, with the label "闪视" when true; it does nothing
    /// until the 人像 images are cached.
    /// </summary>
    protected void SetAnatomy(bool _isTrue)
    {
        if (anatomy_btn_big == null)
        {
            return;
        }
        Text text = anatomy_btn_big.GetComponentInChildren<Text>();
        if (_isTrue)
        {
            text.text = "闪视";
        }
        else
        {
            text.text ="按钮/人像";
        }

        ShowObjectManager.Instance.IsAnatomyMode = _isTrue;
        anatomy_btn_big.enabled = _isTrue;
        anatomy_btn_small.enabled = _isTrue;
    }

    protected List<ButtonActionBase> TopBarAction = new List<ButtonActionBase>();
    /// <summary>
    /// The top bar holds a single button, which quits the application.
    /// </summary>
    protected virtual void SetTopBar()
    {
        TopBarAction.Add(new ButtonActionBase("按钮/退出", "退出", o =>
        {
            Application.Quit();
        }));
    }
    #endregion
}
}

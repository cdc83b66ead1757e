using System;
using System.Collections.Generic;
using System.Reflection;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.CameraControl;
using SELBETO.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SELBETO.Tests
{
    // The anatomy scenes as the host builds them: the system tool bar, the camera under the mouse, the mobile/AR bridge.
    // Their OpenScene stops at the encrypted bundle load (encode.config), which is not decoded.
    [Collection("PlayerLoop")]
    public class AnatomySceneTests : IDisposable
    {
        static readonly EventInfo Logged = typeof(Debug).GetEvent("Logged", BindingFlags.Static | BindingFlags.NonPublic);
        readonly List<string> exceptions = new List<string>();
        readonly Action<string, string> onLog;

        // every exception logged during a test is kept
        public AnatomySceneTests()
        {
            onLog = (level, text) => { if (level == "Exception") exceptions.Add(text); };
            Logged.GetAddMethod(true).Invoke(null, new object[] { onLog });
        }

        public void Dispose()
        {
            Logged.GetRemoveMethod(true).Invoke(null, new object[] { onLog });
            Clear();
        }

        // a fresh process: no objects, services or view models (ViewModelBinder keeps them process-wide, with the
        // handlers an earlier scene subscribed, e.g. the PC scene's Application.Quit on AppQuit)
        static void Clear()
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            ((System.Collections.IDictionary)typeof(ViewModelBinder).GetField("dicViewModel", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        }

        static void Start(string start)
        {
            Clear();
            Assert.True(Scenes.Build(start));
            PlayerLoop.RunFrames(3);
        }

        // the only exception is OpenScene's stop at the bundle load
        void OnlyTheBundleStop()
        {
            Assert.Single(exceptions);
            Assert.Contains("LoxodonResManager.LoadAssetBundles", exceptions[0]);
        }

        static Transform UI(string name)
        {
            return UIManager.Instance.CanvasObject.transform.Find(name);
        }

        [Fact]
        public void AnatomySceneToolBarSlidesTheNamePanelAndThePenHidesTheTools()
        {
            Start("AnatomyScene");
            var bar = UI("SystemToolBar01(Clone)");
            var panel = (RectTransform)UI("SimpleNamePanel(Clone)");
            var toggle = bar.FindChildByName<Toggle>("Toggle_UI");
            var label = bar.FindChildByName<Text>("Toggle_Text");
            var pen = bar.FindChildByName<Button>("Button_Pen");

            toggle.isOn = false;
            PlayerLoop.RunFrames(30);
            Assert.Equal(146f, panel.anchoredPosition.y, 3);
            Assert.True(pen.gameObject.activeSelf);
            toggle.isOn = true;
            PlayerLoop.RunFrames(30);
            Assert.Equal(80f, panel.anchoredPosition.y, 3);
            Assert.Equal("复杂", label.text);
            Assert.False(pen.gameObject.activeSelf);

            toggle.isOn = false;
            pen.onClick.Invoke();
            Assert.False(pen.gameObject.activeSelf);
            Assert.False(toggle.gameObject.activeSelf);
            OnlyTheBundleStop();
        }

        static Transform CameraParent()
        {
            return Camera.main.transform.parent;
        }

        [Fact]
        public void PCSceneCameraFollowsTheMouse()
        {
            Start("AnatomyPCScene");
            // the scene made the orbit camera current
            Assert.NotNull(CameraManage.Instance.CurrentCamera);
            var cam = Camera.main.transform;

            // left drag pans the pivot
            var pivot = CameraParent().position;
            Input.SimulateMousePosition(new Vector3(100, 50, 0));
            Input.SimulateMouseButtonDown(0);
            Input.SimulateAxis("Mouse X", 5);
            PlayerLoop.RunFrame();
            // the press is where the pointer is
            var touch = SimpleContext.Get<ITouchEvent>();
            Assert.True(touch.TouchDown);
            Assert.Equal(new Vector2(100, 50), touch.TouchPosition);
            Input.SimulateAxis("Mouse X", 5);
            PlayerLoop.RunFrame();
            Input.SimulateMouseButtonUp(0);
            PlayerLoop.RunFrame();
            Assert.NotEqual(pivot, CameraParent().position);

            // the scroll wheel zooms
            var distance = cam.localPosition.magnitude;
            Input.SimulateAxis("Mouse ScrollWheel", 1);
            PlayerLoop.RunFrames(10);
            Assert.True(cam.localPosition.magnitude < distance);

            // right drag turns the pivot
            var turn = CameraParent().rotation;
            Input.SimulateMouseButtonDown(1);
            Input.SimulateAxis("Mouse X", 5);
            PlayerLoop.RunFrame();
            Input.SimulateMouseButtonUp(1);
            PlayerLoop.RunFrames(10);
            Assert.NotEqual(turn, CameraParent().rotation);
            OnlyTheBundleStop();
        }

        [Fact]
        public void ForbiddenCameraIgnoresTheMouse()
        {
            Start("AnatomyPCScene");
            // as VRMgr sets it while AR tracks the picture
            SimpleContext.Get<ICameraController>().Forbidden = true;
            var turn = CameraParent().rotation;
            Input.SimulateMouseButtonDown(1);
            Input.SimulateAxis("Mouse X", 5);
            PlayerLoop.RunFrame();
            Input.SimulateMouseButtonUp(1);
            PlayerLoop.RunFrames(10);
            Assert.Equal(turn, CameraParent().rotation);
        }

        // the camera's yaw and pitch, as GetCameraData records them (yaw, pitch) and as the camera is turned
        static void AssertAngles(float yaw, float pitch)
        {
            PlayerLoop.RunFrames(120);
            Vector3 angle = CameraManage.Instance.GetCameraData().InitAngle;
            Assert.Equal(yaw, angle.x, 1);
            Assert.Equal(pitch, angle.y, 1);
            Assert.Equal(yaw, CameraParent().eulerAngles.y, 1);
            Assert.Equal(pitch, Camera.main.transform.localEulerAngles.x, 1);
        }

        [Fact]
        public void CameraJumpsAndPresetViewsKeepYawAndPitchApart()
        {
            Start("AnatomyPCScene");
            // a saved view, as ShowObjectManager restores it
            var saved = new CameraBasicData { InitAngle = new Vector3(40, 20, 0) };
            CameraManage.Instance.SetCameraData(saved);
            AssertAngles(40, 20);

            // a jump to a part that holds no camera keeps the angles
            ManagerCenter.Dispatch(AreaCode.CAMERA, CameraView.SWITCHTO, new GameObject("part"));
            AssertAngles(40, 20);

            // the settings hold (pitch, yaw); the preset views turn back to them
            var settings = new RotateCameraData { BasicData = new CameraBasicData { InitAngle = new Vector3(10, 30, 0) } };
            ManagerCenter.Dispatch(AreaCode.CAMERA, CameraView.INITCAMDATA, settings);
            foreach (string preset in new[] { "NextPosition", "ExamListMode" })
            {
                CameraManage.Instance.SetCameraData(saved);
                AssertAngles(40, 20);
                ManagerCenter.Dispatch(AreaCode.CAMERA, CameraView.EXECUTE, preset);
                AssertAngles(30, 10);
            }
            OnlyTheBundleStop();
        }

        [Fact]
        public void MobileBridgeShowsModelsVRAndARToolBarsAndQuits()
        {
            Start("AnatomyMobielScene0");
            var receive = UnityEngine.Object.FindObjectOfType<ReceiveMsg>();
            var viewModel = ViewModelBinder.Get<AnatomyViewModel>();
            string first = Application.streamingAssetsPath + "/ParisARBook";
            string second = Application.streamingAssetsPath;

            // the scene made the orbit camera current
            Assert.NotNull(CameraManage.Instance.CurrentCamera);
            receive.SetLoadSize(0.5f);
            Assert.Equal(0.5f, ReceiveMsg.initSize);
            receive.ShowModel(first);
            // the end of OpenScene, past the bundle load it stops at
            MonoSingleton<AnatomyManager>.Instance.OnInitialized();
            ReceiveMsg.SenceFinish();
            PlayerLoop.RunFrames(5);
            Assert.NotNull(UI("SystemToolBar01(Clone)"));
            Assert.Equal(first, viewModel.LoadModelPath);
            receive.ShowModel(second);
            PlayerLoop.RunFrames(5);
            Assert.Equal(second, viewModel.LoadModelPath);

            receive.ShowAR();
            PlayerLoop.RunFrames(2);
            Assert.Null(UI("SystemToolBar01(Clone)"));
            var ar = UI("ARSystemToolBar(Clone)");
            Assert.NotNull(ar);
            viewModel.ModelInfo.Value = new ModelInfomation { NameCN = "心脏" };
            // the AR name panel sits on top (sibling 0); the VR one stays behind it
            var arPanel = UIManager.Instance.CanvasObject.transform.GetChild(0);
            Assert.Equal("SimpleNamePanel(Clone)", arPanel.name);
            Assert.Equal("心脏", arPanel.GetComponentInChildren<Text>().text);

            // AR -> VR -> AR: the switch button; AR sets up EasyAR with a target per card of the book
            var vrar = (VRARMgr)SimpleContext.Get<IVRARSetup>();
            var arButton = ar.FindChildByName<Button>("Button_AR");
            arButton.onClick.Invoke();
            PlayerLoop.RunFrames(2);
            Assert.Equal(RUNMODEL.VR, vrar.GetState());
            Assert.True(ar.FindChildByName<Button>("Button_Pen").gameObject.activeSelf);
            arButton.onClick.Invoke();
            PlayerLoop.RunFrames(2);
            Assert.Equal(RUNMODEL.AR, vrar.GetState());
            Assert.NotNull(GameObject.Find("EasyAR_Setup(Clone)"));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<EasyImageTargetController>().Length);

            // quit: the scene unloads, the bridge quits AR and drops the targets
            ar.FindChildByName<Button>("Button_Quit").onClick.Invoke();
            PlayerLoop.RunFrames(2);
            Assert.Null(UI("ARSystemToolBar(Clone)"));
            Assert.Equal(RUNMODEL.NULL, vrar.GetState());
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<EasyImageTargetController>());
            OnlyTheBundleStop();
        }

        [Fact]
        public void ToolBarFocusAndResetReachTheModelShowersMessages()
        {
            Start("AnatomyScene");
            var messenger = SimpleContext.Get<IMessenger>();
            var heard = new List<string>();
            messenger.AddListener(AnatomyMessageType.OnForcus.ToString(), () => heard.Add("OnForcus"));
            messenger.AddListener(AnatomyMessageType.AnatomyReset.ToString(), () => heard.Add("AnatomyReset"));
            using (new AnatomyOperation())
            {
                var ui = SimpleContext.Get<AnatomyUIController>();
                ui.OnForcus();
                ui.OnResetModel();
            }
            Assert.Equal(new[] { "OnForcus", "AnatomyReset" }, heard);
        }

        [Fact]
        public void MobileBridgeLoadsAgainAModelWhoseLoadFailed()
        {
            Start("AnatomyMobielScene0");
            var receive = UnityEngine.Object.FindObjectOfType<ReceiveMsg>();
            var viewModel = ViewModelBinder.Get<AnatomyViewModel>();
            // the book's folder holds no model config: its load fails
            string model = Application.streamingAssetsPath + "/ParisARBook";
            int loads = 0;
            receive.ShowModel(model);
            MonoSingleton<AnatomyManager>.Instance.OnInitialized();
            viewModel.LoadReset += () => loads++;
            ReceiveMsg.SenceFinish();
            PlayerLoop.RunFrames(5);
            Assert.Equal(1, loads);

            // the user asks for the same model again: it is loaded again, not taken for a repeated click
            receive.ShowModel(model);
            PlayerLoop.RunFrames(5);
            Assert.Equal(2, loads);
            OnlyTheBundleStop();
        }

        [Fact]
        public void AnatomyPartWithSameNamedMeshesTurnsXrayAndBackToItsOwnMaterials()
        {
            Start("AnatomyScene");
            // a part as a model asset holds it: a collider, and two meshes of the same name
            var part = new GameObject("Heart");
            part.AddComponent<MeshCollider>();
            var renderers = new Renderer[2];
            for (int i = 0; i < 2; i++)
            {
                var mesh = new GameObject("Mesh");
                mesh.transform.SetParent(part.transform);
                renderers[i] = mesh.AddComponent<MeshRenderer>();
                renderers[i].sharedMaterial = new Material(Shader.Find("Standard")) { name = "m" + i };
            }

            // as AnatomyModelShower makes a view of each part
            var view = new AnatomyModelView(new AnatomyOperation(), part.transform);
            var own = new[] { renderers[0].materials[0], renderers[1].materials[0] };
            view.SetTransparent();
            view.SetOpaque();
            Assert.Same(own[0], renderers[0].materials[0]);
            Assert.Same(own[1], renderers[1].materials[0]);
            OnlyTheBundleStop();
        }
    }
}

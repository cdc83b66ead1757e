using System;
using System.Collections.Generic;
using System.Reflection;
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using EventTriggerType = SELBETO.EventTriggerType;

namespace SELBETO.Tests
{
    // Constants where what one file sends or writes must meet what another binds or reads.
    public class ConstantsTests
    {
        // A window id sent to the UI system names the window class with that [CustomUIClass] name,
        // which is how UIManager finds the class to create.
        [Theory]
        [InlineData("UIWindowName.VidoeListWindow", UIWindowName.VidoeListWindow, "VideoListWindow")]
        [InlineData("UIWindowName.VideoPlaneWindow", UIWindowName.VideoPlaneWindow, "VideoPlayerWindow")]
        [InlineData("UINameConst.MessageBoxWinow", UINameConst.MessageBoxWinow, "MessageBoxWinow")]
        [InlineData("UINameConst.ImageWordPanel", UINameConst.ImageWordPanel, "ImageWordPanel")]
        [InlineData("UIViewNames.ResolutionWindow", UIViewNames.ResolutionWindow, "ResolutionWindow")]
        [InlineData("UIViewNames.ThumbListPanel", UIViewNames.ThumbListPanel, "ThumbListPanel")]
        [InlineData("WindowID.PlarformZipWindow", WindowID.PlarformZipWindow, "PlarformZipWindow")]
        [InlineData("UIViewConst.ModelToolInfoAdd", UIViewConst.ModelToolInfoAdd, "ModelToolInfoAddWindow")]
        [InlineData("UIViewConst.ModelToolInfoWindow", UIViewConst.ModelToolInfoWindow, "ModelToolInfoEditorWindow")]
        [InlineData("ModelInfoEditor.ModelReleationInfoListPanel_301", ModelInfoEditor.ModelReleationInfoListPanel_301, "ModelReleationInfoListPanel")]
        [InlineData("UIEnum.ZipCompressWindow", UIEnum.ZipCompressWindow, "ZipCompressWindow")]
        [InlineData("UIEnum.ZipUIView", UIEnum.ZipUIView, "ViewZipModelWindow")]
        [InlineData("UIEnum.Confirm", UIEnum.Confirm, "MessageBoxWinow")]
        [InlineData("ConstBase.MessageBoxWinow_Show", ConstBase.MessageBoxWinow_Show, "MessageBoxWinow")]
        [InlineData("Global.Platform.PLATFORM_MODEL_ILLEGAL", Global.Platform.PLATFORM_MODEL_ILLEGAL, "MessageBoxWinow")]
        [InlineData("Global.AnatomyData.OPEN_MODELZIP", Global.AnatomyData.OPEN_MODELZIP, "ZipCompressWindow")]
        [InlineData("Global.AnatomyData.OPEN_INFORMATION_BOX", Global.AnatomyData.OPEN_INFORMATION_BOX, "MessageBoxWinow")]
        public void WindowIdsNameTheirWindowClass(string constant, string windowId, string windowClass)
        {
            Type type = ReflectUtil.GetCustomClass<CustomUIClassAttribute>(windowId);

            Assert.True(type != null, constant + " = \"" + windowId + "\" names no window class");
            Assert.Equal(windowClass, type.Name);
        }

        // The "open window" event codes the windows send reach UIControlManager's OPEN case (it
        // warns about a payload it can't show); an unbound code would only be logged as
        // not registered.
        [Fact]
        public void OpenWindowCodesReachTheUIController()
        {
            var sends = new List<Action>
            {
                () => ManagerCenter.Dispatch(AreaCode.UI, Global.UI.OPEN_WINDOW, 5),
                () => ManagerCenter.Dispatch(Consts.I_IVE_UI_EVENT, Consts.I_IVE_UI_EVENT_OPEN_WINDOW, 5),
                () => ManagerCenter.Dispatch(AreaCode.UI, "1", 5),
                () => ManagerCenter.Dispatch((int)AreaCode.UI, 1, 5),
            };
            foreach (Action send in sends)
            {
                List<string> logged = CaptureLog(send);
                Assert.Contains(logged, l => l.Contains("UIView.OPEN"));
            }
        }

        // NoteController locks and unlocks the camera with EventName.LOCKCONTROLLER "1"/"0"; the
        // camera registered and activated under CameraTypeKey.CameraTypeBase takes the lock.
        [Fact]
        public void NoteLockReachesTheActiveCamera()
        {
            var go = new GameObject("camera");
            go.AddComponent<Camera>();
            var controller = go.AddComponent<SELBETO.CameraControl.CameraRotateController>();
            CameraManage.Instance.RegistCamera(CameraTypeKey.CameraTypeBase, controller);
            CameraManage.Instance.ActiveCamera(CameraTypeKey.CameraTypeBase);
            Assert.NotNull(CameraControlManager.Instance); // binds the CameraView codes when created
            var active = CameraManage.Instance.CurrentCameraController;

            ManagerCenter.Dispatch(EventName.LOCKCONTROLLER, "1");
            Assert.True(active.LockCamera);

            ManagerCenter.Dispatch(EventName.LOCKCONTROLLER, "0");
            Assert.False(active.LockCamera);
        }

        // UIViewBase registers buttons with the Pointer* kinds; UIEventListener attaches handlers
        // for the On* kinds. Each Pointer* kind reaches its handler.
        [Fact]
        public void PointerKindsAttachUIEventListenerHandlers()
        {
            var go = new GameObject("button");
            var called = new List<string>();
            UIEventListener.AddListener(go, EventTriggerType.PointerClick, p => called.Add("click"));
            UIEventListener.AddListener(go, EventTriggerType.PointerDown, p => called.Add("down"));
            UIEventListener.AddListener(go, EventTriggerType.PointerUp, p => called.Add("up"));
            UIEventListener.AddListener(go, EventTriggerType.BeginDrag, p => called.Add("begin"));
            UIEventListener.AddListener(go, EventTriggerType.Drag, p => called.Add("drag"));
            UIEventListener.AddListener(go, EventTriggerType.EndDrag, p => called.Add("end"));
            UIEventListener.AddListener(go, EventTriggerType.Scroll, p => called.Add("scroll"));

            UIEventListener listener = go.GetComponent<UIEventListener>();
            var data = new PointerEventData(null) { clickCount = 1 };
            listener.OnPointerClick(data);
            listener.OnPointerDown(data);
            listener.OnPointerUp(data);
            listener.OnBeginDrag(data);
            listener.OnDrag(data);
            listener.OnEndDrag(data);
            listener.OnScroll(data);

            Assert.Equal(new[] { "click", "down", "up", "begin", "drag", "end", "scroll" }, called);
        }

        // Views bind view-model fields by name; the binding keys name those fields.
        [Fact]
        public void BindingKeysNameViewModelFields()
        {
            var anatomy = new AnatomyViewModel();
            int toolCount = 0, selected = 0;
            bool animOn = false;
            anatomy.Bind<int>(ANATOMY_VMP.SYSTEMTOOLCOUNT, (o, n) => toolCount = n);
            anatomy.Bind<int>(ANATOMY_VMP.SELECTEDOBJLENGTH, (o, n) => selected = n);
            anatomy.Bind<bool>(ANATOMY_VMP.SYSTEMMODELON, (o, n) => animOn = n);
            anatomy.systemToolCount.Value = 3;
            anatomy.CurrentSelectedCount.Value = 2;
            anatomy.EnableAnim.Value = true;
            Assert.Equal(3, toolCount);
            Assert.Equal(2, selected);
            Assert.True(animOn);

            var imageWord = new ImageWordViewModel();
            string title = null, path = null;
            imageWord.Bind<string>(UISBindKeys.ImageWord_Title, (o, n) => title = n);
            imageWord.Bind<string>(UISBindKeys.ImageWord_Path, (o, n) => path = n);
            imageWord.Title.Value = "t";
            imageWord.Path.Value = "p";
            Assert.Equal("t", title);
            Assert.Equal("p", path);
        }

        // The anatomy UI's focus and reset buttons broadcast on the channels the model showers
        // listen on (AnatomyModelShower: OnForcus, AnatomyModelShowerBase: AnatomyReset).
        [Fact]
        public void AnatomyButtonsReachTheShowerListeners()
        {
            SimpleContext.Regist<IMessenger>(new Messenger());
            IMessenger messenger = SimpleContext.Get<IMessenger>();
            var ui = new AnatomyUIController();
            int focus = 0, reset = 0;
            messenger.AddListener(AnatomyMessageType.OnForcus.ToString(), () => focus++);
            messenger.AddListener(AnatomyMessageType.AnatomyReset.ToString(), () => reset++);

            ui.OnForcus();
            ui.OnResetModel();

            Assert.Equal(1, focus);
            Assert.Equal(1, reset);
        }

        // TreeMenuPanel stores the tree menu controller under UIMsgID.TreeMenuController;
        // ModelMenuMsgControl reads it under Constant.MENULISTCONTEXT.
        [Fact]
        public void TreeMenuControllerIsReadUnderTheKeyItIsStored()
        {
            var controller = new TreeMenuController();
            SimpleContext.Remove(UIMsgID.TreeMenuController);
            SimpleContext.Regist(UIMsgID.TreeMenuController, controller);

            Assert.Same(controller, SimpleContext.Get<TreeMenuController>(Constant.MENULISTCONTEXT));
        }

        static List<string> CaptureLog(Action action)
        {
            var logged = new List<string>();
            Action<string, string> handler = (level, text) => { lock (logged) logged.Add(text); };
            EventInfo ev = typeof(Debug).GetEvent("Logged", BindingFlags.Static | BindingFlags.NonPublic);
            ev.GetAddMethod(true).Invoke(null, new object[] { handler });
            try
            {
                action();
            }
            finally
            {
                ev.GetRemoveMethod(true).Invoke(null, new object[] { handler });
            }
            return logged;
        }
    }
}

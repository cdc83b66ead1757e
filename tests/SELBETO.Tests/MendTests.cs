/*
 * Checks behaviours that scenes and features depend on, by driving the program's own classes.
 * SceneMendTests shares the process-wide player loop and SimpleContext with the other PlayerLoop
 * collection tests, so each test clears them first or in Dispose. Several of its tests build
 * AnatomyPCScene through the host to get a current camera, then make model parts by hand with the
 * components ShowModelLoader adds. UI views are put together from bare GameObjects whose children
 * carry the names their prefabs use. MendTests needs no scene: it calls the event hub,
 * JsonUtility, the view model's bindings and the zip manager directly, and puts back in finally
 * blocks every registration or PlayerPrefs value it changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // Mends whose effect shows in a scene: the right tool bar's sub-menu, a dragged part, a restored view.
    [Collection("PlayerLoop")]
    public class SceneMendTests : IDisposable
    {
        public void Dispose()
        {
            // Runs after every test, so objects, frame work and services from one test do not
            // reach the next; static fields the tests replace are put back by the tests
            // themselves.
            PlayerLoop.Reset();
            SimpleContext.Clear();
        }

        // the right tool bar's view as its prefab holds it: templates for the buttons, the separators and the sub-menu
        static GameObject Child(Transform parent, string name, bool text = false)
        {
            var go = new GameObject(name);
            // The RectTransform makes the object a UI element; with text set, the child named Text
            // holds the label that later GetComponentInChildren<Text> lookups find, and a null
            // parent leaves the object at the root.
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent);
            if (text)
            {
                var label = new GameObject("Text");
                label.AddComponent<UnityEngine.UI.Text>();
                label.transform.SetParent(go.transform);
            }
            return go;
        }

        static void Click(GameObject go)
        {
            // Sends a single click (clickCount 1) straight to every IPointerClickHandler on the
            // object, with no raycast, so the object needs no canvas or camera.
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { clickCount = 1 };
            foreach (UnityEngine.EventSystems.IPointerClickHandler handler in go.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>())
                handler.OnPointerClick(data);
        }

        [Fact]
        public void RightToolBarSubMenuClosesOnItsButtonsSecondClick()
        {
            // This test does not build a scene, so it only clears the loop before making its panel
            // from nothing.
            PlayerLoop.Reset();
            var panel = new GameObject("RightToolBar");
            panel.AddComponent<RectTransform>();
            var bigBar = Child(panel.transform, "BigBar");
            var smallBar = Child(panel.transform, "SmallBar");
            var childPanel = Child(panel.transform, "Panel_child");
            var childList = Child(panel.transform, "ChildList");
            // The templates are hidden, so only the rows cloned from them count as shown.
            foreach (var template in new[] { Child(panel.transform, "btn_big", true), Child(bigBar.transform, "btn_big_line"),
                Child(panel.transform, "btn_small", true), Child(smallBar.transform, "btn_small_line"),
                Child(childList.transform, "btn_child", true), Child(childList.transform, "btn_child_line") })
                template.SetActive(false);
            Child(panel.transform, "btn_toSmall");
            Child(panel.transform, "btn_toBig");
            childPanel.SetActive(false);
            // RightButtonActions is static and shared, so the original list is kept here and put
            // back in finally.
            var saved = UIGlobeVariable.RightButtonActions;
            // One top-level entry whose sub-menu is two buttons around a Line separator, which
            // gives the three active rows counted below.
            UIGlobeVariable.RightButtonActions = new List<ButtonAction>
            {
                new ButtonAction("视图", "", new List<ButtonAction>
                {
                    new ButtonAction("正面", o => { }),
                    new ButtonAction { Type = ButtonAction.ButtonType.Line },
                    new ButtonAction("侧面", o => { }),
                }),
            };
            try
            {
                new RightToolBar { UIObject = panel }.InitView();
                GameObject viewButton = panel.transform.Find("btn_small(Clone)").gameObject;

                // The first click opens the sub-menu at once; the close after the second click is
                // checked only after a frame has run.
                Click(viewButton);
                Assert.True(childPanel.activeSelf);
                Click(viewButton);
                PlayerLoop.RunFrame();
                Assert.False(childPanel.activeSelf);

                // opened again, it holds the menu's two buttons and one separator
                Click(viewButton);
                PlayerLoop.RunFrame();
                Assert.True(childPanel.activeSelf);
                // Counts the active children of ChildList (2 buttons + 1 separator = 3), which
                // leaves out the hidden templates; rows left active from the first opening would
                // raise the count.
                int shown = 0;
                for (int i = 0; i < childList.transform.childCount; i++)
                    if (childList.transform.GetChild(i).gameObject.activeSelf) shown++;
                Assert.Equal(3, shown);
            }
            finally
            {
                // Restored even when an assertion fails, so later tests see the program's own
                // menu.
                UIGlobeVariable.RightButtonActions = saved;
            }
        }

        // the PC anatomy scene makes the orbit camera current, which the parts' drag and the view jump use
        static void StartPCScene()
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            // Starts from a clean loop and context, then runs three frames so the scene's start-up
            // has run before CameraManage.Instance.CurrentCamera is read.
            Assert.True(SELBETO.Host.Scenes.Build("AnatomyPCScene"));
            PlayerLoop.RunFrames(3);
        }

        // a model part as ShowModelLoader makes it: a collider part with its controller and model data
        static IShowObjectView Part(string id, string index)
        {
            var md = new ModelData(id, index);
            var part = new GameObject(id);
            part.AddComponent<MeshCollider>();
            part.AddComponent<ShowObjectController>().OnInit(md);
            // The same ModelData goes to the controller and to the manager's ModelDataHandle under
            // the part's id, so lookups through the manager find the part.
            ShowObjectManager.Instance.ModelDataHandle.RegistModelData(id, md);
            return part.GetComponent<IShowObjectView>();
        }

        [Fact]
        public void DraggedPartStaysUnderThePointer()
        {
            StartPCScene();
            Camera cam = CameraManage.Instance.CurrentCamera;
            IShowObjectView part = Part("p1", "1");
            part.IsDragEnable = true;
            // Ten units in front of the camera the part projects into the view; grab holds its
            // screen point, with z as its depth.
            part.Transform.position = cam.transform.position + cam.transform.forward * 10f;
            var trigger = part.GameObject.GetComponent<ObjectTriggerEvent>();
            Vector3 grab = cam.WorldToScreenPoint(part.Transform.position);

            // PointerEventData gets no event system because only its position is used here.
            trigger.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(grab.x, grab.y) });
            trigger.OnDrag(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(grab.x + 40f, grab.y) });

            Vector3 now = cam.WorldToScreenPoint(part.Transform.position);
            // A drag of 40 pixels to the right must move the part's screen point by exactly 40 in
            // x, with y and depth unchanged to two decimals, so the part follows the pointer at
            // its own distance from the camera.
            Assert.Equal(grab.x + 40f, now.x, 2);
            Assert.Equal(grab.y, now.y, 2);
            Assert.Equal(grab.z, now.z, 2);
        }

        [Fact]
        public void SavedViewSelectsEachOfItsPartsInPlaceOfTheClickedOne()
        {
            StartPCScene();
            var manager = ShowObjectManager.Instance;
            var highlighted = new Dictionary<string, bool>();
            foreach (var (id, index) in new[] { ("a", "1"), ("b", "2"), ("c", "3") })
            {
                IShowObjectView view = Part(id, index);
                // Each part records its highlight changes into highlighted, keyed by its id.
                view.SelectedChanged += on => highlighted[id] = on;
            }

            // a is selected by id before the saved view is applied.
            manager.SelectObject("a");
            // the view ModelViewManager restores for a screenshot, saved with b and c selected
            manager.SetViewState(new ViewData { SelectObjects = "2;3" });

            // The saved view names parts by index, so "2;3" selects b and c, and a, the part that
            // was clicked, ends up deselected.
            Assert.Equal("2;3", manager.GetSelectObjectsStrValue());
            Assert.Equal(new Dictionary<string, bool> { ["a"] = false, ["b"] = true, ["c"] = true }, highlighted);
        }

        [Fact]
        public void HideOtherCommandHidesThePartsItIsGivenAndItsUndoShowsThem()
        {
            StartPCScene();
            var others = new List<IShowObjectView> { Part("a", "1"), Part("b", "2") };
            var hidden = new List<IShowObjectView>();
            // The command hides exactly the list it is given and fills hidden with those parts;
            // running it through ExcuteCommand makes it the command that UndoCommand reverts.
            ShowObjectManager.Instance.ExcuteCommand(new CmdHideOtherObject(others, hidden));
            Assert.All(others, part => Assert.False(part.State));
            Assert.Equal(others, hidden);

            ShowObjectManager.Instance.UndoCommand();
            Assert.All(others, part => Assert.True(part.State));
            // Undo shows the parts again and also empties the list passed in.
            Assert.Empty(hidden);
        }

        [Fact]
        public void TreeButtonHidesItsPartAfterItsMenuIsHiddenAndShownAgain()
        {
            StartPCScene();
            IShowObjectView part = Part("p1", "1");
            // a row as the menu's BtnEmpty template holds it
            GameObject row = Child(null, "p1", true);
            row.AddComponent<UnityEngine.UI.Button>();
            foreach (string name in new[] { "itemBg", "Btn_Visible_Icon", "Btn_CheckMark", "uiOpenIcon", "uiFoldIcon" })
                Child(row.transform, name);
            var visible = Child(row.transform, "Btn_Visible").AddComponent<UnityEngine.UI.Button>();
            // The menu data's id p1 is what ties this row to the part made above.
            row.AddComponent<TreeButton>().OnInit(null, new TreeMenuDataBase("p1", "Part"), null);
            // Shown, hidden and shown again: the click after this sequence must still hide the
            // part.
            row.SetActive(true);
            row.SetActive(false);
            row.SetActive(true);

            visible.onClick.Invoke();
            Assert.False(part.State);
        }

        // a sign label, as ModelSignInfoManager makes one for a part
        sealed class Label : ISignLabel
        {
            /// <summary>
            /// Only ID matters, and it matches the part's id; every other member does nothing.
            /// </summary>
            public string ID { get; set; }
            public void OnInit(Transform _parent, SignLabel _info) { }
            public void OnUpdate() { }
            public void Dispose() { }
        }

        [Fact]
        public void SelectedObjectWindowsVisibleToggleShowsThePartAndItsToolsComeBackAfterALabel()
        {
            StartPCScene();
            IShowObjectView part = Part("p1", "1");
            // the window's view as its prefab holds it
            var ui = new GameObject("SelectedObjectWindow");
            ui.AddComponent<RectTransform>();
            foreach (string name in new[] { "EnName", "Name", "Content" })
                Child(ui.transform, name).AddComponent<UnityEngine.UI.Text>();
            foreach (string name in new[] { "Btn_Visible", "Btn_Transparent", "Btn_SelectOther", "Btn_HideOther", "Btn_Info", "Btn_SignLabel" })
                Child(ui.transform, name, true).AddComponent<UnityEngine.UI.Toggle>();
            foreach (string name in new[] { "Btn_Audio", "Btn_Video", "Btn_Img" })
                Child(ui.transform, name).AddComponent<UnityEngine.UI.Button>();
            Child(ui.transform, "InfoBg");
            GameObject visible = ui.transform.Find("Btn_Visible").gameObject;
            // The toggle starts on, as it would for a visible part.
            visible.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            var window = new SelectedObjectWindow { UIObject = ui };
            window.InitView();
            ui.SetActive(true);

            // A label with the part's id is shown first, then the part itself, after which the
            // part's tools such as Btn_HideOther must be usable again.
            window.UpdateView(new Label { ID = "p1" });
            window.UpdateView(part);
            Assert.True(ui.transform.Find("Btn_HideOther").GetComponent<UnityEngine.UI.Toggle>().interactable);

            // the user turns the visible toggle off, then on again
            Click(visible);
            Assert.False(part.State);
            Click(visible);
            Assert.True(part.State);
            // Once the part is visible again, the toggle's label reads 显示.
            Assert.Equal("显示", visible.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }
    }

    // Mends whose results the program's features rest on: the event hub taking the call shapes
    // the code uses, the zip tool's compress/extract through ZipUtils, the one InteractObjectInfo,
    // and the anatomy view model's binding keys.
    public class MendTests
    {
        sealed class Probe : IModuleBase
        {
            public readonly List<string> Seen = new List<string>();
            public void Excute(string eventCode, object Message = null)
            {
                // Records each call as "code:message"; a null message gives "code:".
                Seen.Add(eventCode + ":" + Message);
            }
        }

        [Fact]
        public void NumericEventCodesReachTheHandlerBoundToTheirText()
        {
            var probe = new Probe();
            // Registered under the text "7", the key that every numeric form below must reach.
            StateModuleManager.Instance.RegistEvent("7", probe);
            try
            {
                // The shapes ImageWordPanel, ImageShowWinow and the scenes use: (AreaCode, int),
                // (int, int), (AreaCode, byte); the same event sent as text reaches the same handler.
                ManagerCenter.Dispatch(AreaCode.State, 7, "a");
                // The enum, an int, a byte and a string all carry the same event code and must
                // reach the same handler in order.
                ManagerCenter.Dispatch((int)AreaCode.State, 7, "b");
                ManagerCenter.Dispatch(AreaCode.State, (byte)7, "c");
                ManagerCenter.Dispatch(AreaCode.State, "7", "d");
            }
            finally
            {
                // StateModuleManager.Instance is a shared singleton, so the probe is removed even
                // when a dispatch throws.
                StateModuleManager.Instance.RemoveEvent("7", probe);
            }

            Assert.Equal(new[] { "7:a", "7:b", "7:c", "7:d" }, probe.Seen);
        }

        [Fact]
        public void HidingSoundNoticeReachesTheNodeArea()
        {
            var probe = new Probe();
            NodeModuleManager.Instance.RegistEvent("HidingUI", probe);
            try
            {
                // VRUIAnimBaseView.HideView sends this before it hides the panel; it must not throw.
                ManagerCenter.Dispatch(SELBETO.Flow.MessageCode.PLAY_AUDIO, "HidingUI", false);
            }
            finally
            {
                // Removed in finally for the same reason as the state-area probe.
                NodeModuleManager.Instance.RemoveEvent("HidingUI", probe);
            }

            Assert.Equal(new[] { "HidingUI:False" }, probe.Seen);
        }

        [Fact]
        public void InteractObjectInfoAndDataKeepEveryFieldThroughJson()
        {
            var info = new InteractObjectInfo("id1", "type1", "name1") { Content = "content1" };
            var data = new InteractObjectData { BtnAudio = "a.mp3", BtnPhoto = "p.jpg", BtnDetail = "d.txt" };
            // IObjectInfos is used without being assigned, so a new InteractObjectData already
            // holds an empty list.
            data.IObjectInfos.Add(info);

            // A round trip through JsonUtility, which keeps only the fields it can serialise; each
            // field checked below must come back unchanged.
            var back = JsonUtility.FromJson<InteractObjectData>(JsonUtility.ToJson(data));

            Assert.Equal("a.mp3", back.BtnAudio);
            Assert.Equal("p.jpg", back.BtnPhoto);
            Assert.Equal("d.txt", back.BtnDetail);
            var one = Assert.Single(back.IObjectInfos);
            Assert.Equal(new[] { "id1", "type1", "name1", "content1" }, new[] { one.ID, one.Type, one.Name, one.Content });
        }

        [Fact]
        public void AnatomyViewModelKeysBindTheFieldsTheInfoPanelFollows()
        {
            var viewModel = new AnatomyViewModel();
            var log = new List<string>();

            viewModel.Bind<int>(AnatomyViewModel.LOADEDMODEL_COUNT, (o, n) => log.Add("count " + n));
            viewModel.Bind<bool>(AnatomyViewModel.INFOPANEL_ENABLE, (o, n) => log.Add("panel " + n));
            viewModel.Bind<bool>(AnatomyViewModel.PANELANIMATION, (o, n) => log.Add("anim " + n));
            viewModel.Bind<ModelInfomation>(AnatomyViewModel.MODELINFOMATION, (o, n) => log.Add("info " + (n != null)));
            // The selected object is bound by its field name, not by a constant key.
            viewModel.Bind<GameObject>(nameof(viewModel.currentSelectObject), (o, n) => log.Add("selected " + n.name));

            viewModel.ModelStackCount.Value = 2;       // AnatomyManager, after a model is stacked
            viewModel.InfoPanelVisible.Value = true;   // AnatomyUIController.OnVisibleInfoPanle
            viewModel.EnableAnim.Value = true;         // the model showers, for an animated model
            viewModel.ModelInfo.Value = new ModelInfomation();
            viewModel.currentSelectObject.Value = new GameObject("Heart");   // the model list and the showers, on a selection

            // The log follows the order of the assignments, so each binding fires once, at the
            // moment its value is set.
            Assert.Equal(new[] { "count 2", "panel True", "anim True", "info True", "selected Heart" }, log);
        }

        [Fact]
        public void AssetZipMgrCompressesAFolderAndExtractsItBack()
        {
            // A fresh GUID keeps parallel or leftover runs apart; the model folder Heart holds one
            // file at its top and one in the Parts subfolder.
            string root = Path.Combine(Path.GetTempPath(), "mends-zip-" + Guid.NewGuid().ToString("N"));
            string model = Path.Combine(root, "src", "Heart");
            Directory.CreateDirectory(Path.Combine(model, "Parts"));
            File.WriteAllText(Path.Combine(model, "Info.json"), "{\"name\":\"heart\"}");
            File.WriteAllText(Path.Combine(model, "Parts", "a.txt"), "part a");
            string outDir = Path.Combine(root, "out");
            Directory.CreateDirectory(outDir);
            string zip = Path.Combine(outDir, "Heart_v1.zip");
            try
            {
                var mgr = new AssetZipMgr();
                // The manager reads the model folder to build its list of files to compress.
                mgr.GetZipList(model);
                // selectZipFolder points at the output folder; it is cleared again in finally.
                PlayerPrefs.SetString("selectZipFolder", outDir);
                mgr.ZipPath = zip;

                // Compression finishes in the background, so the test polls CompressMultiSuccess
                // for up to 20 seconds.
                mgr.CompressMulti();
                Assert.True(SpinWait.SpinUntil(() => mgr.CompressMultiSuccess, 20000), "compression did not finish");
                Assert.True(File.Exists(zip));

                // the archive chosen in the open dialog
                FileDlgChoice.Next = zip;
                // FileDlgChoice.Next supplies the path the open dialog returns.
                Assert.Equal(zip, mgr.SelectUnzipFile());
                mgr.Decompression();
                // Extraction also finishes in the background, and a non-null LoadZipTempPath marks
                // its end.
                Assert.True(SpinWait.SpinUntil(() => mgr.LoadZipTempPath != null, 20000), "extraction did not finish");

                // The files come out under temporaryCachePath in a folder named Heart, the model
                // folder's name, not the archive's name Heart_v1.
                string extracted = Path.Combine(Application.temporaryCachePath, "Heart");
                Assert.Equal("{\"name\":\"heart\"}", File.ReadAllText(Path.Combine(extracted, "Info.json")));
                Assert.Equal("part a", File.ReadAllText(Path.Combine(extracted, "Parts", "a.txt")));
            }
            finally
            {
                // Both PlayerPrefs keys are cleared and both folders deleted, so the next run
                // starts without them.
                PlayerPrefs.SetString("selectZipFolder", "");
                PlayerPrefs.SetString("UnZipPath", "");
                Directory.Delete(root, true);
                string extracted = Path.Combine(Application.temporaryCachePath, "Heart");
                if (Directory.Exists(extracted)) Directory.Delete(extracted, true);
            }
        }
    }
}

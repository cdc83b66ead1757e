/*
 * Each test resets the shared player loop and builds its objects by hand, giving each child the
 * name the view under test looks up. It then drives the view through its own methods and checks
 * the components it changed. Click stands in for the input module, and ImageScroller builds the
 * thumbnail list shared by both ImageListView tests. The "PlayerLoop" collection keeps these tests
 * from running alongside the other classes that use the same static loop and SimpleContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace SELBETO.Tests
{
    // The UI the project's code drives: buttons registered through UIViewBase/UIEventListener, the thumbnail
    // toggles that ImageListView puts in one ToggleGroup, and the logo fade whose OnComplete moves the logo.
    [Collection("PlayerLoop")]
    public class UITests
    {
        // A panel that registers its buttons the way every window does.
        private class ButtonsView : UIViewBase
        {
            /// <summary>
            /// Lets a test call RegistButtonClickEvent from outside the view, with the button named
            /// as it is under UIObject.
            /// </summary>
            public void RegistClick(string buttonName, Action<object> handler)
            {
                RegistButtonClickEvent(buttonName, handler);
            }
        }

        // What the input module does for a click: every click handler on the object is called.
        private static void Click(GameObject go, int clickCount = 1)
        {
            // The handlers are called directly, with no raycast, so the button needs no canvas,
            // collider or graphic to receive the click.
            PointerEventData data = new PointerEventData(EventSystem.current) { clickCount = clickCount };
            foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(data);
        }

        [Fact]
        public void AButtonRegisteredThroughUIViewBaseRunsItsHandlerOnClick()
        {
            PlayerLoop.Reset();
            GameObject panel = new GameObject("Panel");
            GameObject ok = new GameObject("Button_OK");
            ok.transform.SetParent(panel.transform);
            ok.AddComponent<Button>();
            ButtonsView view = new ButtonsView { UIObject = panel };
            List<object> clicks = new List<object>();

            view.RegistClick("Button_OK", p => clicks.Add(p));
            // The second click carries clickCount 2, and Assert.Single below expects only the
            // first click to reach the handler.
            Click(ok);
            Click(ok, 2);

            // The handler does not get the raw pointer data: it gets an EventData whose SendObject
            // is the clicked button.
            EventData sent = Assert.IsType<EventData>(Assert.Single(clicks));
            Assert.Same(ok, sent.SendObject);
        }

        [Fact]
        public void ResolutionWindowListsEachSizeOfTheDisplayAndTurnsOnTheCurrentOne()
        {
            PlayerLoop.Reset();
            // the window's view as its prefab holds it: the list, the row template and the close button
            GameObject ui = new GameObject("ResolutionWindow");
            // Group, ToggleButton, Text and BtnClose are the names InitView finds; rows are cloned
            // from the template into Group.
            GameObject group = new GameObject("Group");
            group.AddComponent<RectTransform>();
            group.transform.SetParent(ui.transform);
            GameObject template = new GameObject("ToggleButton");
            template.AddComponent<Toggle>();
            template.transform.SetParent(ui.transform);
            GameObject label = new GameObject("Text");
            label.AddComponent<Text>();
            label.transform.SetParent(template.transform);
            // The template hangs under the window, not under Group, so the Text search below finds
            // only the cloned rows.
            template.SetActive(false);
            GameObject close = new GameObject("BtnClose");
            close.AddComponent<Button>();
            close.transform.SetParent(ui.transform);
            var window = new SELBETO.Anatomy.ResolutionWindow { UIObject = ui };
            window.InitView();

            window.ShowView();
            List<string> listed = new List<string>();
            foreach (Text text in group.GetComponentsInChildren<Text>())
                listed.Add(text.text);
            // Four sizes in this order, and the first row, 1920 x 1080, is the one expected to be
            // on.
            Assert.Equal(new[] { "1920 x 1080", "1600 x 900", "1366 x 768", "1280 x 720" }, listed);
            Assert.True(group.transform.GetChild(0).GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void TreeMenuKeepsASelectedModelRowSelectedWhenAFolderAboveItOpens()
        {
            PlayerLoop.Reset();
            // The tree controller reads this view model through the binder, so it has to be
            // registered before the rows are built.
            ViewModelBinder.Add<SELBETO.Anatomy.AnatomyViewModel>();
            // curClickModelSelectedButtonName is static, so a selection left by another test would
            // carry over into this one.
            SELBETO.Anatomy.TreeMenuController.curClickModelSelectedButtonName.Clear();
            // the row prefab: its name, arrows, button, highlight and type icons
            GameObject prefab = new GameObject("Cell_TreeButton_Anatomy");
            prefab.AddComponent<RectTransform>();
            RectTransform Part(string name)
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(prefab.transform);
                return go.AddComponent<RectTransform>();
            }
            var row = prefab.AddComponent<SELBETO.Anatomy.TreeMenuButtonView>();
            row.nameT = Part("Name");
            row.nameT.gameObject.AddComponent<Text>();
            row.arrow_fold = Part("fold");
            row.arrow_unfold = Part("unfold");
            row.button = prefab.AddComponent<Button>();
            row.image = Part("Selected").gameObject.AddComponent<Image>();
            // All seven icon fields share one object, because only the Selected highlight is
            // checked.
            row.icon_image = row.icon_audio = row.icon_model = row.icon_video = row.icon_word = row.icon_url = row.icon_anim = Part("icon");
            GameObject list = new GameObject("TreeView");
            // At 450 high the list has room for Folder, Child and Model, so each row gets a live
            // cell view.
            list.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 450);
            list.AddComponent<ScrollRect>();
            // The controller gets the scroller and the row prefab, and it builds a cell from that
            // prefab for each visible row.
            var controller = new SELBETO.Anatomy.TreeMenuController(list.AddComponent<EnhancedScroller>(), row);
            var folder = new SELBETO.Anatomy.TreeMenuData { Id = "F", Name = "Folder", Child = new List<SELBETO.Anatomy.TreeMenuData>
                { new SELBETO.Anatomy.TreeMenuData { Id = "c", Name = "Child", Type = "model", Child = new List<SELBETO.Anatomy.TreeMenuData>() } } };
            var model = new SELBETO.Anatomy.TreeMenuData { Id = "M", Name = "Model", Type = "model", Child = new List<SELBETO.Anatomy.TreeMenuData>() };
            controller.LoadData(new List<SELBETO.Anatomy.TreeMenuData> { folder, model });

            // Rows are looked up by name after each click, because opening a folder can rebind the
            // cell views to other data.
            SELBETO.Anatomy.TreeMenuButtonView Row(string name)
            {
                foreach (var view in list.GetComponentsInChildren<SELBETO.Anatomy.TreeMenuButtonView>())
                    if (view.menuData.treeMenuData.Name == name) return view;
                return null;
            }
            // Model is selected first; opening Folder then puts Child between Folder and Model,
            // shifting Model down one row.
            Row("Model").button.onClick.Invoke();
            Row("Folder").button.onClick.Invoke();
            // The highlight follows the data, not the cell position: Model stays lit, and the
            // newly shown Child row is not.
            Assert.True(Row("Model").imageActive);
            Assert.False(Row("Child").imageActive);
        }

        private class NoImages : IImageOperation
        {
            public IEnumerator LoadAsynSprite(string _path, Action<float> _p, Action<Sprite> _c)
            {
                // Yields nothing and never calls back, so thumbnails stay empty and no image is
                // read from disk.
                yield break;
            }
        }

        // the image window's thumbnail list: a cell prefab and a scroller 480 high
        static EnhancedScroller ImageScroller(out EnhancedScrollerCellView cell)
        {
            PlayerLoop.Reset();
#pragma warning disable CS0612
            // CS0612 is the warning for a member marked Obsolete without a message; it is silenced
            // only around this registration.
            SimpleContext.Regist<IImageOperation>(new NoImages());
#pragma warning restore CS0612
            GameObject prefab = new GameObject("ImageThumbButton");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Toggle>();
            new GameObject("Thumb").transform.SetParent(prefab.transform);
            prefab.transform.Find("Thumb").gameObject.AddComponent<Image>();
            prefab.AddComponent<ImageThumbButton>();
            GameObject list = new GameObject("List");
            list.AddComponent<RectTransform>().sizeDelta = new Vector2(160, 480);
            list.AddComponent<ScrollRect>();
            EnhancedScroller scroller = list.AddComponent<EnhancedScroller>();
            // The cell prefab is the ImageThumbButton added above, found through its scroller cell
            // base type.
            cell = prefab.GetComponent<EnhancedScrollerCellView>();
            return scroller;
        }

        [Fact]
        public void ImageListThumbnailsAreOneToggleGroup()
        {
            EnhancedScroller scroller = ImageScroller(out EnhancedScrollerCellView cell);
            GameObject list = scroller.gameObject;
            // The ToggleGroup sits on the list object and is passed to ImageListView, which puts
            // each cell's toggle in it.
            ToggleGroup group = list.AddComponent<ToggleGroup>();
            List<string> shown = new List<string>();
            ImageListView view = new ImageListView(cell, scroller)
            {
                ToggleGroup = group,
                SetImageAction = shown.Add
            };

            view.SetData(new List<ImageInfo>
            {
                new ImageInfo { Path = "a.png", Thumb = "a_s.png" },
                new ImageInfo { Path = "b.png", Thumb = "b_s.png" },
                new ImageInfo { Path = "c.png", Thumb = "c_s.png" }
            });
            // With three images in a 480 high list, all three cells exist at once, so indexes 0 to
            // 2 match cells 0 to 2.
            ImageThumbButton[] cells = scroller.ScrollRect.content.GetComponentsInChildren<ImageThumbButton>();
            // Selecting 0 and then 2 records both paths through SetImageAction, and the group
            // leaves only the last toggle on.
            view.SetImage(0);
            view.SetImage(2);

            Assert.Equal(3, cells.Length);
            Assert.Equal(new[] { "a.png", "c.png" }, shown);
            Assert.False(cells[0].toggle.isOn);
            Assert.False(cells[1].toggle.isOn);
            Assert.True(cells[2].toggle.isOn);
        }

        [Fact]
        public void AfterScrollingTheThumbnailSelectedByIndexShowsThatImage()
        {
            EnhancedScroller scroller = ImageScroller(out EnhancedScrollerCellView cell);
            GameObject list = scroller.gameObject;
            List<string> shown = new List<string>();
            ImageListView view = new ImageListView(cell, scroller)
            {
                ToggleGroup = list.AddComponent<ToggleGroup>(),
                SetImageAction = shown.Add
            };
            List<ImageInfo> images = new List<ImageInfo>();
            foreach (string name in new[] { "a", "b", "c", "d", "e", "f" })
                images.Add(new ImageInfo { Path = name + ".png", Thumb = name + "_s.png" });
            view.SetData(images);

            // scrolled to the end: the scroller hands the cells it built for the first rows to the last ones
            scroller.ReloadData(1f);
            view.SetImage(2);

            // Index 2 still resolves to the third image, c.png, not to whatever data the recycled
            // cell held before.
            Assert.Equal(new[] { "c.png" }, shown);
        }

        [Fact]
        public void TheVideoListOpensAgainAfterItWasClosed()
        {
            PlayerLoop.Reset();
            // The main camera is tagged so the window can find it as Camera.main; after a reopen
            // it must be enabled again.
            GameObject camera = new GameObject("Main Camera");
            PlayerLoop.SetTag(camera, "MainCamera");
            Camera mainCam = camera.AddComponent<Camera>();
            GameObject panel = new GameObject("VideoListWindow");
            // btn_thumb and btn_back are the children InitView looks up.
            new GameObject("btn_thumb").transform.SetParent(panel.transform);
            new GameObject("btn_back").transform.SetParent(panel.transform);
            VideoListWindow window = new VideoListWindow { UIObject = panel };
            window.InitView();
            List<VideoInfo> videos = new List<VideoInfo>();

            // as UIManager shows a view: its data, then ShowView; closed, then opened again
            window.UpdateView(videos);
            window.ShowView();
            window.HideView();
            window.UpdateView(videos);
            window.ShowView();

            Assert.True(panel.activeSelf);
            Assert.True(mainCam.enabled);
        }

        [Fact]
        public void TheUserWatermarkIsWrittenAgainWhenThePCSceneIsLoadedAgain()
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            string text;
            try
            {
                // The scene is built once through the host and then loaded again by name, and
                // SetTextMesh runs after each load.
                Assert.True(SELBETO.Host.Scenes.Build("AnatomyPCScene"));
                PlayerLoop.RunFrames(3);
                // what OpenScene does once the model is loaded
                UserLogo.SetTextMesh("Zhang");

                SceneManager.LoadScene("AnatomyPCScene");
                PlayerLoop.RunFrames(3);
                UserLogo.SetTextMesh("Zhang");
                // The text is read from the second scene's UserLogo object, found by name.
                text = GameObject.Find("UserLogo").GetComponent<TextMesh>().text;
            }
            finally
            {
                // the PC scene's view models (with its Application.Quit on AppQuit) are not left to later tests
                PlayerLoop.Reset();
                // The binder's view model table is private and static, so it is emptied through
                // reflection after SimpleContext.Clear.
                SimpleContext.Clear();
                ((System.Collections.IDictionary)typeof(ViewModelBinder).GetField("dicViewModel", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
            }

            // The assertion comes after the cleanup, on the text captured before it.
            Assert.Contains("Zhang", text);
        }

        [Fact]
        public void TheFloatingLogoFadesOutThenMovesAndFadesBackIn()
        {
            PlayerLoop.Reset();
            GameObject canvas = new GameObject("Canvas");
            GameObject other = new GameObject("Other");
            other.transform.SetParent(canvas.transform);
            GameObject go = new GameObject("Logo");
            // The logo stays inactive while its components are added, so FloatLogo starts only
            // once the Image and CanvasGroup exist.
            go.SetActive(false);
            go.transform.SetParent(canvas.transform);
            // Made the first sibling so that the move can be seen: the check below expects index
            // 1, after Other.
            go.transform.SetAsFirstSibling();
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(100, 50);
            Image logo = go.AddComponent<Image>();
            go.AddComponent<CanvasGroup>();
            go.AddComponent<FloatLogo>();
            go.SetActive(true);
            Vector2 start = rect.anchoredPosition;

            // Fifteen frames into the fade the alpha must be partway between 1 and 0.
            PlayerLoop.RunFrames(15);
            float halfWay = logo.color.a;
            int frames = 15;
            // Frames are stepped until the position changes, up to a limit of 60; the fade out is
            // expected to take about 32 frames, so the count lands at 31 to 33.
            while (rect.anchoredPosition == start && frames < 60)
            {
                PlayerLoop.RunFrame();
                frames++;
            }
            float faded = logo.color.a;
            Vector2 moved = rect.anchoredPosition;
            int sibling = go.transform.GetSiblingIndex();
            // A further 32 frames fade the logo back to full alpha with no second move, so the
            // position stays where the first move put it.
            PlayerLoop.RunFrames(32);

            Assert.InRange(halfWay, 0.01f, 0.99f);
            Assert.InRange(frames, 31, 33);
            Assert.Equal(0f, faded);
            Assert.Equal(1, sibling);
            Assert.Equal(1f, logo.color.a);
            Assert.Equal(moved, rect.anchoredPosition);
        }
    }
}

/*
 * Runs the framework's building blocks through xUnit facts, each driving one type with plain
 * inputs and reading back what it did. Events are checked by logging every callback into a list
 * and comparing the whole sequence, so a missing, extra or reordered event fails the test. The
 * anatomy facts register a fresh messenger and view model in SimpleContext and ViewModelBinder
 * before building an AnatomyOperation, then steer it only through broadcast message names. File
 * facts work under a unique temporary folder or file name and delete it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // The framework's own types the program's features rest on: bindable properties and binding
    // by field name, observable collections, the messenger and the anatomy operations it drives,
    // file helpers, the stroke history of the drawing tools.
    public class FrameworkTests
    {
        [Fact]
        public void BindablePropertyRaisesOldAndNewValueOnlyOnAChange()
        {
            // Seen entries are old + ">" + new, so a null old value prints as ">a": assigning "a"
            // twice logs once, and setting null logs "b>".
            var property = new BindableProperty<string>();
            var seen = new List<string>();
            property.OnValueChanged += (o, n) => seen.Add(o + ">" + n);

            property.Value = "a";
            property.Value = "a";
            property.Value = "b";
            property.Value = null;

            Assert.Equal(new[] { ">a", "a>b", "b>" }, seen);
        }

        /// <summary>
        /// Bind and UnBind below look the property up by the string "AnimSeekValue", which must
        /// match this public field's name.
        /// </summary>
        private class PlayerViewModel : ViewModelBase
        {
            public BindableProperty<float> AnimSeekValue = new BindableProperty<float>();
        }

        [Fact]
        public void ViewModelBindingByFieldNameFollowsThePropertyUntilUnbound()
        {
            var viewModel = new PlayerViewModel();
            float last = -1f;
            BindableProperty<float>.ValueChangedHandler handler = (o, n) => last = n;

            // After binding, any assignment to the property reaches the handler, which copies the
            // new value into last.
            viewModel.Bind<float>("AnimSeekValue", handler);
            viewModel.AnimSeekValue.Value = 0.5f;
            Assert.Equal(0.5f, last);

            // The same delegate instance given to Bind is passed here; after unbinding, 0.75 never
            // reaches last, so it stays 0.5.
            viewModel.UnBind<float>("AnimSeekValue", handler);
            viewModel.AnimSeekValue.Value = 0.75f;
            Assert.Equal(0.5f, last);
        }

        [Fact]
        public void ObservableListRaisesItsEventsForEachKindOfChange()
        {
            var list = new ObservableList<string>();
            var log = new List<string>();
            list.OnAdd += s => log.Add("add " + s);
            list.OnRemove += s => log.Add("remove " + s);
            list.OnRemoveAt += i => log.Add("removeAt " + i);
            list.OnUpdate += (o, n) => log.Add("update " + o + ">" + n);
            // OnValueChanged gets the old and new lists, logged by their counts.
            list.OnValueChanged += (o, n) => log.Add("value " + o.Count + ">" + n.Count);

            list.Add("a");
            list.Add("b");
            // Update of a present item logs "update a>c"; Update("x","y") on an absent item logs
            // nothing.
            list.Update("a", "c");
            list.Update("x", "y");
            Assert.True(list.Remove("b"));
            // Removing an absent item returns false and raises no event.
            Assert.False(list.Remove("x"));
            list.RemoveAt(0);
            // Replacing the whole list raises only OnValueChanged: "value 0>2", since RemoveAt
            // left it empty.
            list.Value = new List<string> { "d", "e" };
            list.Clear();
            // The first Clear logs "value 2>0"; the second, on an empty list, logs nothing.
            list.Clear();

            Assert.Equal(new[] { "add a", "add b", "update a>c", "remove b", "removeAt 0", "value 0>2", "value 2>0" }, log);
            Assert.Equal(0, list.Count);
        }

        [Fact]
        public void ObservableDictionaryRaisesAddUpdateAndRemove()
        {
            var dictionary = new ObservableDictionary<string, int>();
            var log = new List<string>();
            dictionary.OnAdd += (k, v) => log.Add("add " + k + "=" + v);
            dictionary.OnUpdate += (k, v) => log.Add("update " + k + "=" + v);
            dictionary.OnRemove += k => log.Add("remove " + k);

            // The indexer raises OnAdd for a new key and OnUpdate for an existing one.
            dictionary["a"] = 1;
            dictionary["a"] = 2;
            dictionary.Add("b", 3);
            Assert.True(dictionary.Remove("a"));
            // A second Remove of the same key returns false and raises nothing.
            Assert.False(dictionary.Remove("a"));
            // Clear raises OnRemove for each remaining key, here only "b".
            dictionary.Clear();

            Assert.Equal(new[] { "add a=1", "update a=2", "add b=3", "remove a", "remove b" }, log);
            Assert.Equal(0, dictionary.Count);
        }

        [Fact]
        public void MessengerCallsTheListenersOfAMessageUntilTheyAreRemoved()
        {
            IMessenger messenger = new Messenger();
            int resets = 0;
            string focused = null;
            Action reset = () => resets++;
            Action<string> focus = id => focused = id;

            messenger.AddListener("AnatomyReset", reset);
            messenger.AddListener<string>("ForcusObj", focus);
            messenger.Broadcast("AnatomyReset");
            messenger.Broadcast("ForcusObj", "heart");
            // A message with no listeners is broadcast without error and changes nothing.
            messenger.Broadcast("Unfreezed");
            Assert.Equal(1, resets);
            Assert.Equal("heart", focused);

            // Removal uses the same delegate instances that were added, for both the plain and the
            // string-argument form.
            messenger.RemoveListener("AnatomyReset", reset);
            messenger.RemoveListener<string>("ForcusObj", focus);
            messenger.Broadcast("AnatomyReset");
            messenger.Broadcast("ForcusObj", "lung");
            Assert.Equal(1, resets);
            Assert.Equal("heart", focused);
        }

        [Fact]
        public void MessengerMatchesTheArgumentTypeAndCallsAListenerOncePerAdd()
        {
            IMessenger messenger = new Messenger();
            var log = new List<string>();
            Action plain = () => log.Add("plain");
            messenger.AddListener("HideAll", plain);
            // The plain listener is added twice, and it is then called twice per broadcast.
            messenger.AddListener("HideAll", plain);
            messenger.AddListener<bool>("HideAll", b => log.Add("bool " + b));

            // A bool broadcast reaches only the bool listener: logs "bool True". The argumentless
            // broadcast then logs "plain" twice; after one RemoveListener a single copy remains,
            // giving the third "plain".
            messenger.Broadcast("HideAll", true);
            messenger.Broadcast("HideAll");
            messenger.RemoveListener("HideAll", plain);
            messenger.Broadcast("HideAll");

            Assert.Equal(new[] { "bool True", "plain", "plain", "plain" }, log);
        }

        /// <summary>
        /// Keeps visibility, opacity and highlight in flags so the facts can read what the
        /// operation did to each part; Trans is always null.
        /// </summary>
        private class PartView : IAnatomyModelView
        {
            public PartView(string id) { ID = id; State = true; OpaqueState = true; }
            public string ID { get; }
            public Transform Trans => null;
            public bool State { get; private set; }
            public bool OpaqueState { get; private set; }
            public bool Highlighted { get; private set; }
            public void Show() { State = true; }
            public void Hide() { State = false; }
            public void SetHighlight() { Highlighted = true; }
            public void SetNoHighlight() { Highlighted = false; }
            public void SetOpaque() { OpaqueState = true; }
            public void SetTransparent() { OpaqueState = false; }
            public void OnReset() { State = true; OpaqueState = true; Highlighted = false; }
            public void Clear() { }
            public void Dispose() { }
        }

        /// <summary>
        /// Removing before registering replaces any messenger a previous fact left, so broadcasts
        /// from this fact's messenger are the ones heard.
        /// </summary>
        private static AnatomyOperation NewOperation(Messenger messenger, params PartView[] parts)
        {
            SimpleContext.Remove<IMessenger>();
            SimpleContext.Regist<IMessenger>(messenger);
            ViewModelBinder.Add<AnatomyViewModel>();
            var operation = new AnatomyOperation();
            foreach (var part in parts)
            {
                operation.AddView(part.ID, part);
            }
            return operation;
        }

        [Fact]
        public void AnatomyButtonsHideAndMakeTransparentThroughTheMessengerAndUndo()
        {
            var messenger = new Messenger();
            PartView a = new PartView("a"), b = new PartView("b"), c = new PartView("c");
            var operation = NewOperation(messenger, a, b, c);
            int hideOtherEvents = 0;
            operation.HideOhterEvent += () => hideOtherEvents++;

            // Selecting highlights the part and makes it CurrentClickView, the part HideOther and
            // TransparentOther spare.
            operation.Select("a");
            Assert.True(a.Highlighted);
            Assert.Same(a, operation.CurrentClickView);

            // Every other part is hidden, the selected one stays visible, and HideOhterEvent fires
            // once.
            messenger.Broadcast(AnatomyMessageType.HideOther.ToString());
            Assert.True(a.State);
            Assert.False(b.State);
            Assert.False(c.State);
            Assert.Equal(1, hideOtherEvents);

            // Undo brings back the parts HideOther hid.
            messenger.Broadcast(AnatomyMessageType.Undo.ToString());
            Assert.True(b.State);
            Assert.True(c.State);

            messenger.Broadcast(AnatomyMessageType.TransparentOther.ToString());
            Assert.True(a.OpaqueState);
            Assert.False(b.OpaqueState);

            // Hiding the selected part also drops its highlight and clears CurrentClickView.
            messenger.Broadcast(AnatomyMessageType.HideSelected.ToString());
            Assert.False(a.State);
            Assert.False(a.Highlighted);
            Assert.Null(operation.CurrentClickView);

            // ResetPosition restores both the hidden part and the transparent ones.
            messenger.Broadcast(AnatomyMessageType.ResetPosition.ToString());
            Assert.True(a.State);
            Assert.True(b.OpaqueState);
            operation.Dispose();
        }

        [Fact]
        public void AnatomyToggleMessagesSetDragAndMultiSelectWhileListening()
        {
            var messenger = new Messenger();
            PartView a = new PartView("a"), b = new PartView("b");
            var operation = NewOperation(messenger, a, b);

            // With Multiple on, selecting adds to the highlighted set, and selecting a highlighted
            // part again removes it.
            messenger.Broadcast(AnatomyMessageType.Multiple.ToString(), true);
            operation.Select("a");
            operation.Select("b");
            Assert.True(a.Highlighted && b.Highlighted);
            operation.Select("a");
            Assert.False(a.Highlighted);
            Assert.True(b.Highlighted);

            // SelectOther swaps the highlights: a becomes highlighted, b loses its highlight.
            messenger.Broadcast(AnatomyMessageType.SelectOther.ToString());
            Assert.True(a.Highlighted);
            Assert.False(b.Highlighted);

            // DragMove carries a bool that sets EnableDrag.
            messenger.Broadcast(AnatomyMessageType.DragMove.ToString(), true);
            Assert.True(operation.EnableDrag);

            // A frozen model stops listening.
            operation.RemoveListener();
            messenger.Broadcast(AnatomyMessageType.DragMove.ToString(), false);
            Assert.True(operation.EnableDrag);
            // AddListener subscribes again, so the next DragMove false turns dragging off.
            operation.AddListener();
            messenger.Broadcast(AnatomyMessageType.DragMove.ToString(), false);
            Assert.False(operation.EnableDrag);
            operation.Dispose();
        }

        [Fact]
        public void FileUtilWritesReadsAndDeletesFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "selbeto-fileutil-" + Guid.NewGuid().ToString("N"));
            try
            {
                string json = Path.Combine(dir, "sub", "a.json");
                string text = "{ \"name\" : \"a b\",\n  \"n\": 1 }\n";
                // Write creates the missing "sub" folder on its way to the file.
                FileUtil.Write(json, text);

                // ReadFile drops whitespace outside quoted strings: "a b" keeps its space, while
                // the spaces and newlines between tokens go.
                Assert.Equal("{\"name\":\"a b\",\"n\":1}", json.ReadFile());
                // The two-argument form joins folder and name, so the folder is given with a
                // trailing slash.
                Assert.Equal("{\"name\":\"a b\",\"n\":1}", FileUtil.ReadFile(Path.Combine(dir, "sub") + "/", "a.json"));
                // ReadFileNoCompress returns the text exactly as written.
                Assert.Equal(text, json.ReadFileNoCompress());

                string picture = Path.Combine(dir, "Picture", "x.jpg");
                byte[] bytes = { 1, 2, 3 };
                Assert.True(FileUtil.WriteBytes(picture, bytes));
                Assert.Equal(bytes, FileUtil.ReadFileWithByte(picture));
                Assert.True(FileUtil.DeleteFile(picture));
                // Deleting a file that is already gone returns false; reading it returns null in
                // both the byte and text forms.
                Assert.False(FileUtil.DeleteFile(picture));
                Assert.Null(FileUtil.ReadFileWithByte(picture));
                Assert.Null(FileUtil.ReadFile(picture));

                string list = Path.Combine(dir, "new", "List.txt");
                // CreateFile also makes the missing "new" folder, and the file reads back as an
                // empty string.
                FileUtil.CreateFile(list);
                Assert.Equal("", FileUtil.ReadFileNoCompress(list));
            }
            finally
            {
                // The folder name holds a fresh Guid, so deleting it recursively removes only what
                // this fact made.
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PathUtilPathsTakeAFileNameDirectly()
        {
            string name = "selbeto-pathutil-" + Guid.NewGuid().ToString("N") + ".json";
            // The write path ends in a separator, so the bare file name is appended directly.
            string path = PathUtil.GetWritePath() + name;
            try
            {
                FileUtil.Write(path, "[1, 2]");
                // The whitespace inside "[1, 2]" is dropped on ReadFile, giving "[1,2]".
                Assert.Equal("[1,2]", FileUtil.ReadFile(PathUtil.GetWritePath(), name));
            }
            finally
            {
                FileUtil.DeleteFile(path);
            }
        }

        [Fact]
        public void LineHistoryUndoHidesTheLastStrokeAndRedoShowsIt()
        {
            var history = new LineHistory();
            var first = new GameObject("pencilLine");
            var second = new GameObject("pencilLine");
            history.AddToPool(new LineHistory.Element { transform = first.transform, type = LineHistory.Element.EType.LINE });
            history.AddToPool(new LineHistory.Element { transform = second.transform, type = LineHistory.Element.EType.LINE });

            // UnDo deactivates the most recent visible stroke first: second goes, first stays.
            history.UnDo();
            Assert.True(first.activeSelf);
            Assert.False(second.activeSelf);
            history.UnDo();
            // The third UnDo finds nothing left to hide and does nothing.
            history.UnDo();
            Assert.False(first.activeSelf);

            // Redo reactivates strokes in the order they were added: first comes back while second
            // stays hidden, and the extra Redo is a no-op.
            history.Redo();
            Assert.True(first.activeSelf);
            Assert.False(second.activeSelf);
            history.Redo();
            history.Redo();
            Assert.True(second.activeSelf);
        }
    }
}

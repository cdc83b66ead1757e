using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using SELBETO;
using SELBETO.Host;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // The start: the host builds a scene's root objects and the player loop runs GameRoot, the install and the scene.
    [Collection("PlayerLoop")]
    public class StartTests : IDisposable
    {
        // each test leaves no objects or services behind
        public void Dispose()
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
        }

        [DllImport("user32")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32", CharSet = CharSet.Unicode)]
        static extern int GetWindowTextW(IntPtr hwnd, char[] text, int max);

        static void Start(string start)
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            Assert.True(Scenes.Build(start));
        }

        static string WindowTitle()
        {
            var buffer = new char[256];
            int n = GetWindowTextW(GetForegroundWindow(), buffer, buffer.Length);
            return new string(buffer, 0, n);
        }

        [Fact]
        public void CheckVisionStartCreatesTheSceneAndRunsItsOpenScene()
        {
            Start("CheckVisionScene");

            // GameRoot.Awake titled the window; the install's Awake registered the services and showed the progress bar
            Assert.Equal("台风防御预案演示与推演系统", WindowTitle());
            Assert.NotNull(SimpleContext.Get<ISceneController>());
            Assert.NotNull(SimpleContext.Get<ITouchEvent>());
            Assert.NotNull(SimpleContext.Get<IFileOperation>());
            Assert.NotNull(SimpleContext.Get<IResLoad>());
            var bar = SimpleContext.Get<IProgressBar>() as ProgressBarBase;
            Assert.NotNull(bar);
            Assert.True(bar.gameObject.activeSelf);
            Assert.Equal("Canvas", bar.transform.parent.name);

            PlayerLoop.RunFrames(3);

            // GameRoot.Start had SceneController create the scene by its id; OpenScene ran and hid the progress bar
            var current = typeof(SceneController).GetField("CurrentScene", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(SceneController.Instance);
            Assert.IsType<CheckVisionScene>(current);
            Assert.False(bar.gameObject.activeSelf);
        }

        // GameRoot notes F4 in Update and sends the resolution event from LateUpdate, once per press
        sealed class F4Watch : MonoBehaviour
        {
            public GameRoot Root;
            public bool PendingInUpdate;
            public bool PendingInLateUpdate;

            static readonly FieldInfo Pending = typeof(GameRoot).GetField("isSetScreen", BindingFlags.Instance | BindingFlags.NonPublic);

            void Update()
            {
                PendingInUpdate = (bool)Pending.GetValue(Root);
            }

            void LateUpdate()
            {
                PendingInLateUpdate = (bool)Pending.GetValue(Root);
            }
        }

        [Fact]
        public void F4IsSentOnceFromLateUpdate()
        {
            Start("CheckVisionScene");
            var root = UnityEngine.Object.FindObjectOfType<GameRoot>();
            var watch = root.gameObject.AddComponent<F4Watch>();
            watch.Root = root;
            PlayerLoop.RunFrames(2);

            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Input.SimulateKeyDown(KeyCode.F4);
                PlayerLoop.RunFrame();
                // noted in Update (GameRoot's Update runs before the watch's), sent and cleared in GameRoot's LateUpdate
                Assert.True(watch.PendingInUpdate);
                Assert.False(watch.PendingInLateUpdate);

                PlayerLoop.RunFrames(3);
                Assert.False(watch.PendingInUpdate);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Single(log.ToString().Split('\n'), line => line.Contains("Change screen"));
        }
    }
}

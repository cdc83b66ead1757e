/*
 * Builds scenes or hand-made node trees on the simulated PlayerLoop and checks what flow nodes,
 * the state manager, the config file, drag undo, the audio install and the MVVM sample do. Tests
 * run in the shared "PlayerLoop" collection, so they never overlap; Dispose resets the loop, the
 * service context and GameRoot.audioLoad after each one. What nodes log is read back by capturing
 * Console.Out while frames run (Run). Frame counts rely on the fixed 1/30 s step of the simulated
 * Time.
 */
using System;
using System.IO;
using SELBETO;
using SELBETO.Flow;
using SELBETO.Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace SELBETO.Tests
{
    // Flow graphs started by RootNode, the FSM, the config round trip, drag undo, the audio install, the MVVM sample.
    [Collection("PlayerLoop")]
    public class FlowAndServicesTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it, so this static
        /// state does not carry over into the next test.
        /// </summary>
        public void Dispose()
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            GameRoot.audioLoad = false;
        }

        /// <summary>
        /// Unlike the anatomy tests, this runs no frames and leaves the view models alone; callers
        /// run the frames they need.
        /// </summary>
        static void Start(string start)
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            Assert.True(Scenes.Build(start));
        }

        // runs frames and returns what was logged meanwhile
        static string Run(int frames)
        {
            // Console.Out is swapped only while the frames run. The finally puts it back even if a
            // frame throws, so later output is not sent to a dropped writer.
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { PlayerLoop.RunFrames(frames); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        [Fact]
        public void RootNodeStartRunsItsNestedSequenceInOrder()
        {
            Start("RootNode");

            // the nested sequence waits 1 s (30 frames): the last log waits for it
            var first = Run(10);
            Assert.Contains("flow: start", first);
            Assert.DoesNotContain("flow: end", first);

            // The two runs take 10 + 40 = 50 frames, and the 1 s wait is 30 frames at 1/30 s, so
            // "end" falls in the second run. "start" not showing again shows the tree ran once.
            var rest = Run(40);
            Assert.Contains("flow: end", rest);
            Assert.DoesNotContain("flow: start", rest);
        }

        [Fact]
        public void ARBookWithAModelOnTheDeviceFinishesLoadingAndOpensAR()
        {
            // one card of the book has its model on the device (the folder and its icon), whose bundles are not loadable here
            string model = Path.Combine(Application.streamingAssetsPath, "ParisARBook", "heart");
            Directory.CreateDirectory(model);
            File.WriteAllBytes(Path.Combine(model, "icon-96.png"), new byte[0]);
            // The finally removes the folder, so StreamingAssets holds no test card afterwards.
            try
            {
                // a fresh process: no view models left by an earlier scene
                ViewModels().Clear();
                Start("AnatomyMobielScene0");
                PlayerLoop.RunFrames(3);
                var receive = UnityEngine.Object.FindObjectOfType<ReceiveMsg>();
                var vrar = (VRARMgr)SimpleContext.Get<IVRARSetup>();

                // The AR request comes before the scene reports it is finished; the assert at the
                // end shows it is still carried out.
                receive.ShowAR();
                // the end of OpenScene, past the bundle load it stops at
                MonoSingleton<SELBETO.Anatomy.AnatomyManager>.Instance.OnInitialized();
                ReceiveMsg.SenceFinish();
                var log = Run(10);

                // the book's models are gone through, and the AR view the mobile asked for is set up
                Assert.Contains("AR加载完成耗时", log);
                // The AR state is checked after the loading log, which shows the request was
                // applied once loading ended.
                Assert.Equal(RUNMODEL.AR, vrar.GetState());
            }
            finally
            {
                Directory.Delete(model, true);
                ViewModels().Clear();
            }
        }

        // ViewModelBinder keeps the view models process-wide
        static System.Collections.IDictionary ViewModels()
        {
            // The private static field is read by reflection; casting it to the non-generic
            // IDictionary lets it be cleared without naming its type.
            return (System.Collections.IDictionary)typeof(ViewModelBinder).GetField("dicViewModel", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        }

        [Fact]
        public void WaitMessageNodeIsReleasedByTheMessageToTheNodeArea()
        {
            PlayerLoop.Reset();
            var root = new GameObject("RootNode");
            // The root stays inactive while the tree is built, so its start-up code runs on
            // activation, when TreeID and RunNode are already set.
            root.SetActive(false);
            var sequence = new GameObject("SequenceNode");
            sequence.transform.SetParent(root.transform);
            var wait = new GameObject("WaitMessageNode");
            wait.transform.SetParent(sequence.transform);
            wait.AddComponent<WaitMessageNode>().NodeMessageCode = "测试1";
            var log = new GameObject("Log");
            log.transform.SetParent(sequence.transform);
            log.AddComponent<Log>().LogContent = "released";
            var rootNode = root.AddComponent<RootNode>();
            rootNode.TreeID = "wait";
            rootNode.RunNode = sequence.AddComponent<SequenceNode>();
            root.SetActive(true);

            // Five frames with no message: the wait node holds the sequence, so the Log after it
            // has not run.
            Assert.DoesNotContain("released", Run(5));

            // as TestNode sends it
            ManagerCenter.Dispatch(AreaCode.Node, NodeView.EXECUTE, "测试1");
            // Once the dispatch carries the matching code "测试1", two frames are enough for the
            // sequence to go on to the Log.
            Assert.Contains("released", Run(2));
        }

        [Fact]
        public void ConfiguredParametersReachTheNodesOfATreeFromItsResource()
        {
            PlayerLoop.Reset();
            // The tree is written under Resources so it can be loaded by the name "FlowTestTree".
            // The string "True" for IsWait must end up as the bool checked below.
            var asset = Path.Combine(Application.dataPath, "Resources", "FlowTestTree.asset");
            File.WriteAllText(asset, @"{ ""NodeList"": [
  { ""ID"": ""1"", ""NodeName"": ""Selector"", ""NodeType"": ""SELBETO.Flow.VRPCSelectorNode"", ""FieldList"": [], ""ChildrenNodeID"": [ ""2"" ] },
  { ""ID"": ""2"", ""NodeName"": ""Log"", ""NodeType"": ""SELBETO.Flow.Log"", ""ChildrenNodeID"": [],
    ""FieldList"": [ { ""FieldName"": ""LogContent"", ""FieldValue"": ""configured"" }, { ""FieldName"": ""IsWait"", ""FieldValue"": ""True"" } ] } ] }");
            try
            {
                // The tree is added before StartRunNode, which then runs it.
                MonoSingleton<NodeManager>.Instance.AddNodeTree("FlowTestTree");
                MonoSingleton<NodeManager>.Instance.StartRunNode();

                // the selector (a composite subclass) got the log as its child, the tree is ticked, the values are set
                Assert.Contains("configured", Run(2));
                Assert.True(UnityEngine.Object.FindObjectOfType<Log>().IsWait);
            }
            finally
            {
                File.Delete(asset);
            }
        }

        /// <summary>
        /// Counts OnUpdate calls, so the test can see whether the manager still ticks the current
        /// state.
        /// </summary>
        sealed class CountingState : IState
        {
            public int Updates;
            public void OnEnter() { }
            public void OnUpdate() { Updates++; }
            public void OnExit() { }
        }

        [Fact]
        public void StateManagerStopsTickingAfterClear()
        {
            PlayerLoop.Reset();
            var states = new GameObject("StateManager").AddComponent<StateManager>();
            var state = new CountingState();
            states.AddState("A", state);
            states.EnterState("A");
            PlayerLoop.RunFrame();
            // One frame after EnterState gives exactly one update.
            Assert.Equal(1, state.Updates);

            states.Clear();
            PlayerLoop.RunFrames(2);
            // After Clear, two more frames leave the count at 1: nothing is ticked.
            Assert.Equal(1, state.Updates);
        }

        [Fact]
        public void ConfigKeyWrittenThroughConfigurationIsReadBack()
        {
            var file = Path.Combine(Application.dataPath, "FlowTestConfig.txt");
            // A [net] section with two keys. After the write, the file is read back with a
            // separate ConfigReader, so the check is on the file and not on a cached copy.
            File.WriteAllText(file, "[net]\nurl: a\nport: 1\n");
            try
            {
                Configuration.LoadConfig("FlowTestConfig.txt");
                Configuration.SetContent("net", "port", "2");

                var read = new ConfigReader(File.ReadAllBytes(file)).ReadDictionary();
                Assert.Equal("2", read["net"]["port"]);
                // url is still "a": changing one key keeps the other keys of its section.
                Assert.Equal("a", read["net"]["url"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DraggedPartIsPutBackByUndo()
        {
            PlayerLoop.Reset();
            var part = new GameObject("Part");
            part.AddComponent<MeshCollider>();
            part.AddComponent<ShowObjectController>().OnInit("p1", "Part");
            // Dragging is switched on before the pointer events, so the press and release are
            // taken as a drag.
            part.GetComponent<IShowObjectView>().IsDragEnable = true;
            var trigger = part.GetComponent<ObjectTriggerEvent>();

            // The press at (100, 100) and the release at (200, 100) form a 100 px drag. The part
            // moves from the origin to (3, 0, 0) in between, so undo should bring it back to zero.
            trigger.OnPointerDown(new PointerEventData(null) { position = new Vector2(100, 100) });
            // the drag moves the part
            part.transform.position = new Vector3(3, 0, 0);
            trigger.OnPointerUp(new PointerEventData(null) { position = new Vector2(200, 100) });

            ShowObjectManager.Instance.UndoCommand();
            Assert.Equal(Vector3.zero, part.transform.position);
        }

        [Fact]
        public void GameInstallSceneLoadsAndPlaysAClipThroughAudioManager()
        {
            // a saved sound volume, which the install restores
            PlayerPrefs.SetFloat("SoundVolumeValue", 0.5f);
            Start("CheckVisionScene");
            PlayerLoop.RunFrames(2);

            var audio = AudioManager.Instance;
            audio.StartCoroutine(audio.LoadAsynAudios("Sound"));
            PlayerLoop.RunFrames(2);

            var source = audio.PlaySound("Sound/Click");
            // The volume is read before the pref is set to 1, so the 0.5 checked below is the
            // value restored by the install, not the current pref.
            float volume = source.volume;
            PlayerPrefs.SetFloat("SoundVolumeValue", 1f);
            Assert.Equal("Click", source.clip.name);
            Assert.Equal(0.5f, volume);

            // Click ends (nothing plays here) and its source plays Tip; stopping Click leaves Tip playing
            PlayerLoop.RunFrame();
            Assert.Same(source, audio.PlaySound("Sound/Tip"));
            source.time = 1f;
            audio.StopAudio("Sound/Click");
            // The source was given time 1 and still has it after StopAudio("Sound/Click"): the
            // stop goes by the clip now playing, not by the source that once played Click.
            Assert.Equal(1f, source.time);
        }

        [Fact]
        public void MvvmSampleOpensItsWindowAndShowsTheBoundName()
        {
            Start("MVVMTestRoot");
            PlayerLoop.RunFrame();

            var window = Assert.IsType<MVVMTestWindow>(UIManager.Instance.CurrentView);
            Assert.True(window.UIObject.activeSelf);

            window.UIObject.transform.Find("Input/InputField").GetComponent<InputField>().text = "abc";
            // No frame runs between the typing and the check, so the bound name must update as
            // soon as the input text changes.
            Assert.Equal("abc", window.UIObject.transform.Find("UIName/Name").GetComponent<Text>().text);
        }

        [Fact]
        public void SetAngleWithoutAReferenceObjectSetsTheAngle()
        {
            PlayerLoop.Reset();
            // a scene object the nodes find by its name
            var part = new GameObject("Part");
            // The part starts at a yaw of 30, so a yaw of 90 afterwards can only come from
            // SetAngle.
            part.transform.localEulerAngles = new Vector3(0, 30, 0);
            part.AddComponent<ObjectControlBase>();
            var root = new GameObject("RootNode");
            root.SetActive(false);
            var sequence = new GameObject("SequenceNode");
            sequence.transform.SetParent(root.transform);
            var set = new GameObject("SetAngle");
            set.transform.SetParent(sequence.transform);
            var angle = set.AddComponent<SetAngle>();
            angle.TargetObjectName = "Part";
            // the reference object is optional; a scene leaves its name empty
            angle.RelativeObjectName = "";
            angle.Angle = new Vector3(0, 90, 0);
            var rootNode = root.AddComponent<RootNode>();
            rootNode.TreeID = "angle";
            rootNode.RunNode = sequence.AddComponent<SequenceNode>();
            root.SetActive(true);

            Run(2);
            // Two frames are enough for the sequence to reach SetAngle. The y angle is compared to
            // 3 decimals, as the Euler round trip is inexact.
            Assert.Equal(90f, part.transform.localEulerAngles.y, 3);
        }
    }
}

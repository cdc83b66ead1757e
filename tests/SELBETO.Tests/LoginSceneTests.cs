using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SELBETO.Tests
{
    // The version check, login and examination scenes as the host builds them: the bundles, the login panel,
    // the model list and the scene switch; they stop at the version file and the licence, which are not shipped.
    [Collection("PlayerLoop")]
    public class LoginSceneTests : IDisposable
    {
        public void Dispose()
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            ViewModelBinder.Remove<AnatomyViewModel>();
        }

        // a start as a fresh program has it: no objects, services, view model or remembered login
        static void Start(string start)
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            ViewModelBinder.Remove<AnatomyViewModel>();
            PlayerPrefs.SetString("AnatomyAuthor", "");
            Assert.True(Scenes.Build(start));
        }

        static object CurrentScene()
        {
            return typeof(SceneController).GetField("CurrentScene", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(SceneController.Instance);
        }

        // the console's lines (log and errors) while the frames run
        static string Run(int frames, Action before = null)
        {
            TextWriter outWas = Console.Out, errWas = Console.Error;
            var log = new StringWriter();
            Console.SetOut(log);
            Console.SetError(log);
            try
            {
                before?.Invoke();
                PlayerLoop.RunFrames(frames);
            }
            finally
            {
                Console.SetOut(outWas);
                Console.SetError(errWas);
            }
            return log.ToString();
        }

        static Transform View(string name)
        {
            var view = UIManager.Instance.CanvasObject.transform.Find(name);
            Assert.NotNull(view);
            return view;
        }

        [Fact]
        public void CheckVisionLoadsItsBundlesAndStopsAtTheVersionFile()
        {
            Start("CheckVisionScene");
            string log = Run(5);

            Assert.DoesNotContain("[Exception]", log);
            Assert.DoesNotContain("加载资源 Bundle", log);
            Assert.Contains("自动升级:获取本地版本信息出错！可能更新路径配置错误！", log);
            Assert.IsType<CheckVisionScene>(CurrentScene());
        }

        [Fact]
        public void LoginPanelIgnoresAnEmptyIdAndStopsAtTheLicence()
        {
            Start("ExamineLoginScene");
            PlayerLoop.RunFrames(5);
            var login = View("LoginUI(Clone)");
            var input = login.GetComponentInChildren<InputField>();
            var button = login.GetComponentInChildren<Button>();

            // an empty id: nothing is checked
            string log = Run(3, () => button.onClick.Invoke());
            Assert.DoesNotContain("授权验证路径", log);
            Assert.DoesNotContain("[Exception]", log);

            // an id: the licence check reads EncrypInfo, which is not shipped, and stops there
            input.text = " author1 ";
            Assert.Equal("author1", ViewModelBinder.Get<AnatomyViewModel>().AuthorID);
            log = Run(3, () => button.onClick.Invoke());
            Assert.Contains("[Exception] System.NullReferenceException", log);
            Assert.Contains("ExamineLoginScene.Check", log);
            Assert.IsType<ExamineLoginScene>(CurrentScene());
        }

        [Fact]
        public void ModelListShowsOneButtonPerEntryAndAClickOpensTheAnatomyScene()
        {
            Start("AnatomyExamineScene");
            PlayerLoop.RunFrames(5);
            var list = View("ModelListUI(Clone)");
            var items = list.GetComponentsInChildren<Button>().Select(b => b.gameObject).ToList();
            Assert.Equal(new[] { "心脏", "颅骨" }, items.Select(i => i.GetComponentInChildren<Text>().text));

            items[1].GetComponent<Button>().onClick.Invoke();

            // the model id is set, SceneController unloaded the list scene and made AnatomyScene
            Assert.Equal("skull", ViewModelBinder.Get<AnatomyViewModel>().ModelID);
            Assert.False(list.gameObject.activeSelf);
            var scenes = (IDictionary)typeof(SceneController).GetField("dicScene", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(SceneController.Instance);
            Assert.IsType<AnatomyScene>(scenes["AnatomyScene"]);
        }

        [Fact]
        public void WithoutARootAnAbsolutePathIsReadAsGiven()
        {
            string file = Path.Combine(Path.GetTempPath(), "selbeto-login-" + Guid.NewGuid().ToString("N") + ".dat");
            File.WriteAllText(file, "table");
            try
            {
                var fileOperation = new SystemFileOperation(string.Empty);
                string read = null;
                var it = fileOperation.ReadFileAsyn(file, s => read = s);
                while (it.MoveNext()) { }
                Assert.Equal("table", read);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

using System.Globalization;
using System.IO;
using System.Reflection;
using Loxodon.Framework.Bundles;
using SELBETO.Host;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // Bundles: assets placed in a bundle folder under StreamingAssets/bundles are found and loaded
    // through the project's own loader, LoxodonResMgr (the IResLoad that GameInstallBase registers),
    // once the scene has loaded their bundle, also through IResLoad.LoadAssetAsyn as the model showers ask.
    [Collection("PlayerLoop")]
    public class BundleTests
    {
        const string Bundle = "bundletests";

        [Fact]
        public void AssetsInALoadedBundleFolderAreLoadedThroughLoxodonResMgr()
        {
            string root = BundleUtil.GetReadOnlyDirectory();
            string manifestPath = root + BundleSetting.ManifestFilename;
            string bundleDir = Path.Combine(root, Bundle);
            string savedManifest = File.Exists(manifestPath) ? File.ReadAllText(manifestPath) : null;
            try
            {
                Directory.CreateDirectory(Path.Combine(bundleDir, "Texts"));
                Directory.CreateDirectory(Path.Combine(bundleDir, "UI"));
                File.WriteAllText(Path.Combine(bundleDir, "Texts", "Note.txt"), "from a bundle");
                File.WriteAllText(Path.Combine(bundleDir, "UI", "BundlePanel.prefab"),
                    "{ \"name\": \"BundlePanel\", \"children\": [ { \"name\": \"Title\" } ] }");
                File.WriteAllText(manifestPath,
                    "{ \"bundleInfos\": [ { \"name\": \"" + Bundle + "\", \"published\": true, \"assets\": [" +
                    " \"Assets/PackAsset/AppAsset/Texts/Note.txt\", \"Assets/PackAsset/AppAsset/UI/BundlePanel.prefab\" ] } ] }");

                LoxodonResMgr loader = MonoSingleton<LoxodonResMgr>.Instance;
                loader.Initial();

                // Until the bundle is loaded, its assets are not there.
                Assert.Null(loader.LoadAsset<TextAsset>("Assets/PackAsset/AppAsset/Texts/Note"));

                bool loaded = false;
                loader.StartCoroutine(loader.LoadAssetBundle(Bundle, null, () => loaded = true));
                PlayerLoop.RunFrames(2);
                Assert.True(loaded);

                // A model loaded a second time (ModelLoader) asks for its bundle again: it is already
                // there, and the caller is told so.
                loaded = false;
                float again = 0;
                loader.StartCoroutine(loader.LoadAssetBundle(Bundle, p => again = p, () => loaded = true));
                PlayerLoop.RunFrames(2);
                Assert.True(loaded);
                Assert.Equal(1f, again);

                // A text asset is asked for by its path without extension, a prefab by its name.
                TextAsset note = loader.LoadAsset<TextAsset>("Assets/PackAsset/AppAsset/Texts/Note");
                Assert.NotNull(note);
                Assert.Equal("from a bundle", note.text);

                // The model showers ask through IResLoad.LoadAssetAsyn, which LoxodonResMgr takes from the interface.
                object result = null;
                float progress = 0;
                IResLoad resLoad = loader;
                loader.StartCoroutine(resLoad.LoadAssetAsyn("Assets/PackAsset/AppAsset/Texts/Note", p => progress = p, o => result = o));
                PlayerLoop.RunFrames(2);
                Assert.Equal("from a bundle", Assert.IsType<TextAsset>(result).text);
                Assert.Equal(1f, progress);

                GameObject panel = loader.LoadGameObject("BundlePanel");
                Assert.NotNull(panel);
                Assert.NotNull(panel.transform.Find("Title"));

                // Once the bundle is given back, its assets are gone again.
                loader.RemoveAssetBundle(Bundle);
                Assert.Null(loader.LoadAsset<TextAsset>("Assets/PackAsset/AppAsset/Texts/Note"));
            }
            finally
            {
                if (savedManifest != null)
                    File.WriteAllText(manifestPath, savedManifest);
                else if (File.Exists(manifestPath))
                    File.Delete(manifestPath);
                if (Directory.Exists(bundleDir))
                    Directory.Delete(bundleDir, true);
            }
        }

        [Fact]
        public void TheAnatomySceneLoaderInLocalModeLoadsFromResources()
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            ((System.Collections.IDictionary)typeof(ViewModelBinder).GetField("dicViewModel", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            try
            {
                Assert.True(Scenes.Build("AnatomyScene"));
                PlayerLoop.RunFrames(3);

                // The developer's switch (开发模式): assets are asked for by their Resources path.
                var loader = Assert.IsType<LoxodonResManager>(SimpleContext.Get<IResLoad>());
                loader.SetLocalResource(true);
                GameObject panel = loader.LoadGameObject("UIView/SimpleNamePanel");
                Assert.NotNull(panel);
            }
            finally
            {
                PlayerLoop.Reset();
                SimpleContext.Clear();
            }
        }

        [Fact]
        public void AHotPointWrittenByTheEditorIsReadBackWhereTheDecimalMarkIsAComma()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // ModelInfoEditorTopBar stores a hot point's position so; the anatomy marks read it back.
                string stored = Util.Vector3ToString(new Vector3(1.5f, -2.25f, 0.125f));
                Assert.Equal(new Vector3(1.5f, -2.25f, 0.125f), Util.StringToVector3(stored));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }
    }
}

using System.IO;
using Loxodon.Framework.Bundles;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // Interface mends: the model showers load their assets with IResLoad.LoadAssetAsyn(path,
    // progress, completed). LoxodonResMgr, the IResLoad that GameInstallBase registers, has no
    // LoadAssetAsyn of its own, so the call goes through the interface's and must still hand the
    // asset to the completed callback.
    [Collection("PlayerLoop")]
    public class InterfaceMendTests
    {
        const string Bundle = "interfacemendtests";

        [Fact]
        public void LoadAssetAsynThroughTheRegisteredLoxodonResMgrHandsOverTheAsset()
        {
            string root = BundleUtil.GetReadOnlyDirectory();
            string manifestPath = root + BundleSetting.ManifestFilename;
            string bundleDir = Path.Combine(root, Bundle);
            string savedManifest = File.Exists(manifestPath) ? File.ReadAllText(manifestPath) : null;
            try
            {
                Directory.CreateDirectory(Path.Combine(bundleDir, "Texts"));
                File.WriteAllText(Path.Combine(bundleDir, "Texts", "Info.txt"), "model info");
                File.WriteAllText(manifestPath,
                    "{ \"bundleInfos\": [ { \"name\": \"" + Bundle + "\", \"published\": true, \"assets\": [" +
                    " \"Assets/PackAsset/AppAsset/Texts/Info.txt\" ] } ] }");

                SimpleContext.Remove<IResLoad>();
                SimpleContext.Regist<IResLoad>(MonoSingleton<LoxodonResMgr>.Instance);
                IResLoad resLoad = SimpleContext.Get<IResLoad>();
                resLoad.Initial();
                LoxodonResMgr loader = MonoSingleton<LoxodonResMgr>.Instance;
                loader.StartCoroutine(resLoad.LoadAssetBundle(Bundle, null));
                PlayerLoop.RunFrames(2);

                object result = null;
                float progress = 0;
                loader.StartCoroutine(resLoad.LoadAssetAsyn("Assets/PackAsset/AppAsset/Texts/Info",
                    p => progress = p, o => result = o));
                PlayerLoop.RunFrames(2);

                TextAsset info = Assert.IsType<TextAsset>(result);
                Assert.Equal("model info", info.text);
                Assert.Equal(1f, progress);
            }
            finally
            {
                SimpleContext.Remove<IResLoad>();
                MonoSingleton<LoxodonResMgr>.Instance.RemoveAssetBundle(Bundle);
                if (savedManifest != null)
                    File.WriteAllText(manifestPath, savedManifest);
                else if (File.Exists(manifestPath))
                    File.Delete(manifestPath);
                if (Directory.Exists(bundleDir))
                    Directory.Delete(bundleDir, true);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.Host;
using UnityEngine;
using Xunit;

namespace SELBETO.Tests
{
    // The model tool scenes as the host builds them: the editor's raycast, the tables the editor writes read back by
    // the viewer's loader, and the zip of a <model>_<platform> folder. Their windows come from the encrypted bundles
    // and don't open; the scenes stop at that bundle load.
    [Collection("PlayerLoop")]
    public class ModelToolTests : IDisposable
    {
        public void Dispose()
        {
            SimpleContext.Get<ModelToolEditorMgr>()?.Dispose();
            PlayerLoop.Reset();
            SimpleContext.Clear();
            ViewModelBinder.Remove<ModelToolViewModel>();
            ViewModelBinder.Remove<AnatomyViewModel>();
        }

        static void Start(string start)
        {
            PlayerLoop.Reset();
            SimpleContext.Clear();
            Assert.True(Scenes.Build(start));
            PlayerLoop.RunFrames(3);
        }

        [Fact]
        public void ModelAssetToolSceneGetsPastInitSceneWithTheKeyRayCast()
        {
            Start("ModelAssetToolScene");

            // InitScene ran: the editor manager took the KeyRayCast the install registered and listens to its key clicks
            var rayCast = Assert.IsType<KeyRayCast>(SimpleContext.Get<RayCast>());
            Assert.NotNull(SimpleContext.Get<ModelToolEditorMgr>());
            Assert.NotNull(rayCast.KeyClickEvent);
            Assert.NotNull(SimpleContext.Get<IModelLoader>());
        }

        [Fact]
        public void TablesTheEditorSavesAreReadBackByAnatomyManagerLoad()
        {
            Start("ModelAssetToolScene");
            // what OpenScene does after the bundle load, where the scene stops
            MonoSingleton<AnatomyManager>.Instance.OnInitialized();
            var mgr = SimpleContext.Get<ModelToolEditorMgr>();
            var anatomy = ViewModelBinder.Get<AnatomyViewModel>();
            var tool = ViewModelBinder.Get<ModelToolViewModel>();

            // a folder relative to the working directory: the file module gets paths as given
            string root = "modeltool-" + Guid.NewGuid().ToString("N");
            string folder = root + "/Heart";
            try
            {
                anatomy.LoadModelPath = folder;
                // the names ModelAssetConfigInfoEditorWindow and ModelInfoEditorTopBar pass
                mgr.SaveJsonData("Config.txt", new BundleInfoData { Type = "SINGLE", BundlePath = "heart", NameCN = "心脏" });
                mgr.SaveData<ModelRealtaionInfoList, ModelRealtaionInfo>(Constants.FilePath_ModelRealtaionInfoList + ".dat",
                    new List<ModelRealtaionInfo> { new ModelRealtaionInfo { Id = "Atrium", ResumeId = "e1" } });
                mgr.SaveData<ModelExtensionInfoList, ModelExtensionInfo>(Constants.FilePath_ModelExtensionInfoList + ".dat",
                    new List<ModelExtensionInfo> { new ModelExtensionInfo { Id = "e1", NameCN = "心房" } });
                var hots = new ModelHotPointList();
                hots.InfoList.Add(new HotPointInfoList { Id = "Atrium", HotPointInfos = new List<HotPointInfo> {
                    new HotPointInfo { Id = "hp-1", Position = "(1.0, 2.0, 3.0)", Forward = "(0.0, 1.0, 0.0)", Type = "hotpoint" },
                    new HotPointInfo { Id = "hp-2", Position = "(0.0, 0.0, 1.0)", Forward = "(0.0, 1.0, 0.0)", Type = "hotpoint" } } });
                mgr.SaveJsonData(AnatomyConfig.HOTPOINT + ".dat", hots);

                MonoSingleton<AnatomyManager>.Instance.Load(folder);
                PlayerLoop.RunFrames(10);

                // the viewer's model has the tables, and the editor took relations and extensions
                var model = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl;
                Assert.Equal("心脏", model.ModelInfomation.NameCN);
                Assert.Equal("e1", Assert.Single(model.ModelRealtaionInfoList.InfoList).ResumeId);
                Assert.Equal("心房", Assert.Single(model.ModelExtensionInfoList.InfoList).NameCN);
                Assert.Equal(2, Assert.Single(model.ModelHotPointList.InfoList).HotPointInfos.Count);
                Assert.Equal("e1", tool.ModelRealtaionInfoDictionary["Atrium"].ResumeId);
                Assert.Equal("e1", Assert.Single(tool.ModelExtensionInfos.Value).Id);

                // the model's own objects come from its encrypted bundle; with a root in their place,
                // HotpointModelShower finds the saved hot points and places them under it
                model.Root = new GameObject("Root");
                anatomy.LoadModelCompleted();
                Assert.Equal(new[] { "hp-1", "hp-2" }, tool.HotpointModelViews.Select(v => v.ID).ToArray());
                var first = tool.HotpointModelViews.First().Trans;
                Assert.Same(model.Root.transform, first.parent);
                Assert.Equal(new Vector3(1, 2, 3), first.localPosition);
                // with the type they were saved with, which the top bar writes back on the next save
                Assert.Equal("hotpoint", tool.dicHotpointInfo["hp-2"].Type);
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        [Fact]
        public void HotPointsAfterAnIdSavedTwiceAreStillPlacedOnce()
        {
            Start("ModelAssetToolScene");
            MonoSingleton<AnatomyManager>.Instance.OnInitialized();
            var mgr = SimpleContext.Get<ModelToolEditorMgr>();
            var anatomy = ViewModelBinder.Get<AnatomyViewModel>();
            var tool = ViewModelBinder.Get<ModelToolViewModel>();
            string root = "modeltool-" + Guid.NewGuid().ToString("N");
            string folder = root + "/Heart";
            try
            {
                anatomy.LoadModelPath = folder;
                mgr.SaveJsonData("Config.txt", new BundleInfoData { Type = "SINGLE", BundlePath = "heart", NameCN = "心脏" });
                // hp-1 saved twice, then hp-2
                var hots = new ModelHotPointList();
                hots.InfoList.Add(new HotPointInfoList { Id = "Atrium", HotPointInfos = new List<HotPointInfo> {
                    new HotPointInfo { Id = "hp-1", Position = "(1.0, 2.0, 3.0)", Forward = "(0.0, 1.0, 0.0)", Type = "hotpoint" },
                    new HotPointInfo { Id = "hp-1", Position = "(1.0, 2.0, 3.0)", Forward = "(0.0, 1.0, 0.0)", Type = "hotpoint" },
                    new HotPointInfo { Id = "hp-2", Position = "(0.0, 0.0, 1.0)", Forward = "(0.0, 1.0, 0.0)", Type = "hotpoint" } } });
                mgr.SaveJsonData(AnatomyConfig.HOTPOINT + ".dat", hots);

                MonoSingleton<AnatomyManager>.Instance.Load(folder);
                PlayerLoop.RunFrames(10);
                var model = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl;
                model.Root = new GameObject("Root");
                anatomy.LoadModelCompleted();
                PlayerLoop.RunFrames(1);

                // the point after the duplicate is placed too, and one marker stands for each id
                Assert.Equal(new[] { "hp-1", "hp-2" }, tool.HotpointModelViews.Select(v => v.ID).ToArray());
                var parent = model.Root.transform;
                Assert.Equal(new[] { "hp-1", "hp-2" }, Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray());
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ZipOfAFolderHoldingEveryBaseFileIsWritten()
        {
            Start("ModelAssetToolScene");
            string root = Path.Combine(Path.GetTempPath(), "modeltool-base-" + Guid.NewGuid().ToString("N"));
            // lower case: the check looks the files up under the lowered path, as on Windows
            string model = Path.Combine(root, "heart_win");
            Directory.CreateDirectory(Path.Combine(model, "meta"));
            File.WriteAllText(Path.Combine(model, "Config.txt"), "{}");
            File.WriteAllText(Path.Combine(model, "meta", "a.txt"), "a");
            File.WriteAllText(Path.Combine(model, "meta", "b.txt"), "b");
            // the base files a model zip must hold, a line each, which Init reads
            string baseList = Application.streamingAssetsPath + AtatomyHCV.BaseFilePath;
            File.WriteAllText(baseList, "meta/a.txt\nmeta/b.txt\n");
            try
            {
                var mgr = SimpleContext.Get<IZIP>();
                mgr.Init();
                mgr.GetZipList(model);
                mgr.ZipPath = Path.Combine(root, "heart_win.zip");
                mgr.CompressMulti();
                // both are in the meta folder: none is reported missing, and the zip is written
                Assert.True(SpinWait.SpinUntil(() => mgr.CompressMultiSuccess, 20000), "compression did not finish");
                Assert.True(File.Exists(mgr.ZipPath));
            }
            finally
            {
                File.Delete(baseList);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ZipOfAModelPlatformFolderExtractsToTheFolderItReports()
        {
            Start("ModelAssetToolScene");
            string root = Path.Combine(Path.GetTempPath(), "modeltool-zip-" + Guid.NewGuid().ToString("N"));
            string model = Path.Combine(root, "Heart_win");
            Directory.CreateDirectory(model);
            File.WriteAllText(Path.Combine(model, "Config.txt"), "{}");
            string zip = Path.Combine(root, "Heart_win.zip");
            string reported = null;
            try
            {
                // the install's zip service
                var mgr = SimpleContext.Get<IZIP>();
                mgr.GetZipList(model);
                PlayerPrefs.SetString("OutPath", root);
                mgr.ZipPath = Path.Combine(model, "Heart_win.zip");
                mgr.CompressMulti();
                // the output folder the zip window keeps is where the zip is written
                Assert.True(SpinWait.SpinUntil(() => mgr.CompressMultiSuccess, 20000), "compression did not finish");
                Assert.True(File.Exists(zip));

                FileDlgChoice.Next = zip;
                mgr.SelectUnzipFile();
                mgr.Decompression();
                Assert.True(SpinWait.SpinUntil(() => mgr.LoadZipTempPath != null, 20000), "extraction did not finish");
                reported = mgr.LoadZipTempPath;
                Assert.Equal("{}", File.ReadAllText(Path.Combine(reported, "Config.txt")));
            }
            finally
            {
                PlayerPrefs.SetString("OutPath", "");
                PlayerPrefs.SetString("UnZipPath", "");
                Directory.Delete(root, true);
                if (reported != null && Directory.Exists(reported)) Directory.Delete(reported, true);
            }
        }
    }
}

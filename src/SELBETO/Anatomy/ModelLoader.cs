/*
 * Loads an anatomy model from a folder. LoadAsyn resolves the folder path and loads its resources.
 * It reads the folder's Config.txt as JSON into a BundleInfoData and publishes it to the shared
 * AnatomyViewModel. It then loads the named asset bundle with progress reporting and loads the
 * folder's text data tables into DataManager. dicBundleInfo is keyed by the folder's last path
 * segment, and Unload derives the same key to find and release the bundle.
 */
namespace SELBETO.Anatomy
{
    using Loxodon.Framework.Contexts;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// 模型装载类
    /// </summary>
    public class ModelLoader : IModelLoader
    {
        /// <summary>
        /// assetbundle 资源装载模块
        /// </summary>
        private IResLoad resLoad;

        /// <summary>
        /// 文件IO访问模块
        /// </summary>
        private IFileOperation fileOperation;

        /// <summary>
        /// 配置文件路径
        /// </summary>
        private const string CONFIG = "Config.dat";

        /// <summary>
        /// 资源文件的根目录
        /// </summary>
        protected string rootPath;

        /// <summary>
        /// 模型配置信息
        /// </summary>
        private AnatomyViewModel AnatomyViewModel;

        /// <summary>
        /// 模型bundle信息
        /// </summary>
        private Dictionary<string, BundleInfoData> dicBundleInfo = new Dictionary<string, BundleInfoData>();

        public ModelLoader()
        {
            // The file service's RootPath is reset to empty, and LoadAsyn hands it complete paths
            // built from this class's own rootPath.
            this.fileOperation = SimpleContext.Get<IFileOperation>();
            this.fileOperation.RootPath = string.Empty;
            this.resLoad = SimpleContext.Get<IResLoad>();
            this.rootPath = string.Empty;
            this.AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_rootPath"></param>
        public ModelLoader(string _rootPath) : this()
        {
            this.rootPath = _rootPath;
        }

        /// <summary>
        /// 读取bundle 
        /// </summary>
        /// <param name="_path"></param>
        /// <param name="_progress">进度回调</param>
        /// <param name="_action"> bundle加载完成回调  参数为加载后的bundle</param>
        /// <returns></returns>
        public virtual IEnumerator LoadAsyn(string _path, Action<float> _progress, Action<object> _action = null)
        {
            string modelConfig = string.Empty;
            string bundlePath = "";
            string tmpRootPath = "";

            string path = "";

            // Paths with a slash or rooted paths are used as given. For example, "C:\Models\Heart"
            // becomes "C:/Models/Heart/" with key "Heart". A bare name "Heart" with rootPath "Res"
            // gives "Res/Heart/", and the key is the name itself.
            if (_path.Contains("/") || Path.IsPathRooted(_path))
            {
                _path = _path.Replace(@"\", "/");
                tmpRootPath = _path + "/";
                path = _path.Substring(_path.LastIndexOf("/")+1);
            }
            else
            {
                if ((!string.IsNullOrEmpty(this.rootPath)))
                {
                    tmpRootPath = this.rootPath + "/" + _path + "/";
                }
                else
                {
                    tmpRootPath = _path + "/";
                }

                path = _path;
            }

            string configPath = tmpRootPath + "Config.txt";
            Debug.Log("模型的目录为：" + tmpRootPath);

            // The folder path always ends in "/", so a final folder named encryptModel also
            // matches. Those folders load through the coroutine-based loader with an asynchronous
            // config read, and all others load synchronously.
            if (tmpRootPath.Contains("/encryptModel/"))//自定义协程
            {
                yield return MonoSingleton<LoxodonResManager>.Instance.LoadAsynResource(tmpRootPath);
                yield return this.fileOperation.ReadFileAsyn(configPath, str =>
                {
                    modelConfig = str;
                });
            }
            else//AssetBundle.Load
            {
                MonoSingleton<LoxodonResManager>.Instance.LoadResource(tmpRootPath);
                modelConfig = this.fileOperation.ReadFile(configPath);
            }

            // A missing or empty config is only logged, and execution continues into the JSON
            // parse below.
            if (string.IsNullOrEmpty(modelConfig) || modelConfig == null)
            {
                Debug.LogError("模型路径下无配置信息：" + configPath);
            }

            BundleInfoData bundleInfo = JsonUtility.FromJson<BundleInfoData>(modelConfig);
            // The parse result is pushed to the view model even when it is null, before the null
            // check.
            this.AnatomyViewModel.BundelInfoDataConfig.Value = bundleInfo;

            if (bundleInfo == null)
            {
                Debug.LogError("读取json数据失败无配置信息");
            }
            else
            {
                // The first config stored for a key wins, so reloading a folder with the same name
                // reuses the earlier BundlePath.
                if (!this.dicBundleInfo.ContainsKey(path))
                {
                    this.dicBundleInfo.Add(path, bundleInfo);
                }
                bundlePath = this.dicBundleInfo[path].BundlePath;
            }

            // If parsing failed, bundlePath is still "" and the bundle load is requested with that
            // empty name. The name is lowercased here and in Unload so both refer to the same
            // bundle.
            yield return this.resLoad.LoadAssetBundle(bundlePath.ToLower(), value =>
            {
                if (_progress != null)
                {
                    _progress(value);
                }
            }, null);

            // Data tables load only after the bundle finishes. _action then receives the
            // BundleInfoData, possibly null, as its object argument.
            yield return this.LoadDataAsyn(tmpRootPath);

            if (_action != null)
            {
                _action(bundleInfo);
            }
        }

        /// <summary>
        /// 卸载模型
        /// </summary>
        /// <param name="_bundleID"></param>
        public virtual void Unload(string _bundleID)
        {
            // Only the last "/" segment is used, matching the key LoadAsyn stored; "Models/Heart"
            // becomes "Heart". The view model is cleared only when that key is known.
            string[] arr = _bundleID.Split('/');
            _bundleID = arr[arr.Length - 1];

            if (this.dicBundleInfo.ContainsKey(_bundleID))
            {
                this.AnatomyViewModel.Clear();
                string bundlename = this.dicBundleInfo[_bundleID].BundlePath;
                this.resLoad.RemoveAssetBundle(bundlename.ToLower());
                bool b = this.dicBundleInfo.Remove(_bundleID);
                Debug.Log("模型" + _bundleID + "已卸载");
            }
            else
            {
                Debug.Log("模型" + _bundleID + "未加载");
            }
        }

        /// <summary>
        /// 异步读取文本资料信息
        /// </summary>
        /// <param name="_assetPath"></param>
        /// <returns></returns>
        protected virtual IEnumerator LoadDataAsyn(string _assetPath)
        {
            // DataManager is cleared before this folder's tables load, and each table waits for
            // the previous one. The extension and link tables are both read as
            // ModelExtensionInfoList.
            MonoSingleton<DataManager>.Instance.Clear();
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelHotPointList>(_assetPath, AnatomyConfig.HOTPOINT);
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelTreeStuctureInfo>(_assetPath, "TreeStuctureInfo.txt");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelCatalogInfo>(_assetPath, "ModelCatalogInfo.txt");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelRealtaionInfoList>(_assetPath, AnatomyConfig.MODELRELATION);
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelExtensionInfoList>(_assetPath, AnatomyConfig.MODELEXTENSION);
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelExtensionInfoList>(_assetPath,  AnatomyConfig.MODELLINK);
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<TreeMenuDataList>(_assetPath, AnatomyConfig.TREEMENUDATALIST);
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<MarkStyleDataList>(_assetPath,  AnatomyConfig.MARKSTYLEDATALIST);
        }
    }

}

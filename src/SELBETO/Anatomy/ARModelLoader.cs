/*
 * Loads an anatomy data package from a folder: it resolves the folder URL, reads and parses
 * Config.dat into bundle info, loads the asset bundle that info names, then loads eight data
 * tables through DataManager before calling back. Parsed bundle info is cached by folder name so
 * Unload can later remove the asset bundle and clear the shared view model. Dependencies come from
 * SimpleContext and ViewModelBinder at construction.
 */
using LoxodonResources;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SELBETO.Anatomy
{
    public class ARModelLoader : IModelLoader
    {
        private IResLoad resLoad;
        private IFileOperation fileOperation;
        private AnatomyViewModel AnatomyViewModel;

        private const string CONFIG = "Config.dat";
        protected string rootPath;
        /// <summary>
        /// Keyed by the last path segment for rooted paths or the path as given for relative ones;
        /// Unload looks entries up with the same key.
        /// </summary>
        private Dictionary<string, BundleInfoData> dicBundleInfo = new Dictionary<string, BundleInfoData>();

        public ARModelLoader()
        {
            fileOperation = SimpleContext.Get<IFileOperation>();
            fileOperation.RootPath = string.Empty;
            resLoad = SimpleContext.Get<IResLoad>();
            rootPath = string.Empty;
            this.AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        }

        /// <summary>
        /// rootPath is prefixed only to relative paths in LoadAsyn.
        /// </summary>
        public ARModelLoader(string _rootPath):this()
        {
            rootPath = _rootPath;
        }

        /// <summary>
        /// 资源异步读取
        /// </summary>
        /// <param name="_path"></param>
        /// <param name="_progress"></param>
        /// <returns></returns>
        public virtual IEnumerator LoadAsyn(string _path, Action<float> _progress, Action<object> _action = null)
        {
            string _modelConfig = "";
            string bundleConfigName = "";
            string bundlePath = "";
            string _url = "";
            string configPath = "";
            BundleInfoData bundleInfo = null;

            if (_path.Contains(@"Documents") || System.IO.Path.IsPathRooted(_path))
            {
                _path = _path.Replace(@"file:///", @"/");
                _url = _path + @"/";
                bundleConfigName = _path.Substring(_path.LastIndexOf(@"/") + 1);
            }
            else
            {
                if (!string.IsNullOrEmpty(rootPath))
                {
                    _url = rootPath + @"/" + _path + @"/";
                }
                else
                {
                    _url = _path + @"/";
                }
                bundleConfigName = _path;
            }
            configPath = _url + CONFIG;


            Debug.Log("<color=blue>LoadAssetBundle>></color>" + bundleConfigName);

            Debug.Log("<color=blue>LoadAssetBundle>>Url</color>" + _url);
            // URLs under StreamingAssets are loaded and read asynchronously; all other paths are
            // read synchronously.
            if (_url.Contains("StreamingAssets"))
            {
                yield return MonoSingleton<LoxodonResManager>.Instance.LoadAsynResource(_url);

                yield return fileOperation.ReadFileAsyn(configPath, (str) => { _modelConfig = str; });
            }
            else
            {
                MonoSingleton<LoxodonResManager>.Instance.LoadResource(_url);
                _modelConfig = fileOperation.ReadFile(configPath);
            }

            if (string.IsNullOrEmpty(_modelConfig)|| _modelConfig==null)
            {
                Debug.LogError("请检查解剖数据包KEY是否匹配" + configPath);
            }
            // The parsed result is published to the view model even when null; only a non-null
            // result is cached and supplies the bundle path.
            bundleInfo = JsonUtility.FromJson<BundleInfoData>(_modelConfig);
            AnatomyViewModel.BundelInfoDataConfig.Value = bundleInfo;
            if(bundleInfo==null)
            {
                Debug.LogError("bad data!解剖数据资源为空");
            }
            else
            {
                // An existing entry is kept, so a repeat load reuses the first cached BundlePath
                // rather than the newly parsed one.
                if (!dicBundleInfo.ContainsKey(bundleConfigName))
                {

                    dicBundleInfo.Add(bundleConfigName, bundleInfo);
                }
                bundlePath = dicBundleInfo[bundleConfigName].BundlePath;
            }

            // Asset bundle names are lowercased here and in Unload so both sides use the same key;
            // progress is forwarded only when a callback was given.
            yield return resLoad.LoadAssetBundle(bundlePath.ToLower(),(p) =>
            {
                if (_progress != null)
                {
                    _progress(p);
                }
            }, null);
            // Tables are read from the same folder URL, which ends with a slash because
            // DataManager appends the table name directly.
            yield return LoadDataAsyn(_url);
            if (_action != null)
            {
                _action(bundleInfo);
            }
        }

        /// <summary>
        /// 卸载assetbundle
        /// </summary>
        /// <param name="_bundleID"></param>
        public virtual void Unload(String _bundleID)
        {
            // Only the text after the last slash is kept, e.g. /a/b/Heart becomes Heart; a string
            // without a slash is used whole.
            int index = _bundleID.LastIndexOf('/') + 1;
            _bundleID = _bundleID.Substring(index);
            if (dicBundleInfo.ContainsKey(_bundleID))
            {
                //清掉操作数据
                AnatomyViewModel.Clear();
                String bundlePath = dicBundleInfo[_bundleID].BundlePath;
                resLoad.RemoveAssetBundle(bundlePath.ToLower());
                dicBundleInfo.Remove(_bundleID);
                Debug.Log("<color=yellow>UnLoad..</color>" + bundlePath + " success");
            }
            else
            {
                Debug.Log("<color=yellow>UnLoad..</color>" + _bundleID);
            }

        }

        /// <summary>
        /// Each table finishes before the next starts; ModelJumpInfoList is parsed with the
        /// ModelExtensionInfoList type.
        /// </summary>
        protected virtual IEnumerator LoadDataAsyn(string _assetPath)
        {
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelHotPointList>(_assetPath, "ModelHotPointList");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelTreeStuctureInfo>(_assetPath, "ModelTreeStuctureInfo");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelCatalogInfo>(_assetPath, "ModelCatalogInfo");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelRealtaionInfoList>(_assetPath, "ModelRealtaionInfoList");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelExtensionInfoList>(_assetPath, "ModelExtensionInfoList");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<ModelExtensionInfoList>(_assetPath, "ModelJumpInfoList");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<TreeMenuDataList>(_assetPath, "Model_TreeMenuDataList");
            yield return MonoSingleton<DataManager>.Instance.LoadAsynData<MarkStyleDataList>(_assetPath, "Model_MarkStyleDataList");
        }
    }
}

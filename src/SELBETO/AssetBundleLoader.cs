/*
 * Loads encrypted AssetBundles and caches them by asset name. LoadConfig must run first: it reads
 * a JSON AssetBundleConfig and fills dicEncryptBundle, which maps each asset name to the bundle
 * file name. LoadAssetBundleByWWW then fetches that file from the path built by GetAssetBundlePath
 * and DES-decrypts it with the key and IV from the AssetBundleSetting resource. It loads the
 * result from memory and stores it in dicAssetBundle. The remaining methods read or edit these
 * dictionaries, and the Remove methods also unload bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class AssetBundleLoader
    {
        private AssetBundleSetting abSetting;
        private string loadPath;

        /// <summary>
        /// 加密配置信息
        /// </summary>
        public Dictionary<string, AssetBundleInfo> dicEncryptBundle = new Dictionary<string, AssetBundleInfo>();

        /// <summary>
        /// 所有AssetBundle
        /// </summary>
        public Dictionary<string, AssetBundle> dicAssetBundle = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// 所有名字 包括 AssetName 和 BundleName
        /// 
        /// </summary>
        public Dictionary<string, string> dicAssetName = new Dictionary<string, string>();


        /// <summary>
        /// Both values are replaced in the constructor by EncryptKey and EncryptIV from the
        /// AssetBundleSetting resource.
        /// </summary>
        private string key = "<ENCRYPTION_KEY>";
        private string iv = "<ENCRYPTION_KEY>";

        /// <summary>
        /// Reads the asset named AssetBundleSetting from a Resources folder; the key, IV and base
        /// path used by every later load come from it.
        /// </summary>
        public AssetBundleLoader()
        {
            abSetting = Resources.Load<AssetBundleSetting>("AssetBundleSetting");

            if (abSetting == null)
            {
                Debug.LogError("The ASB Setting Is NULL!");
            }
            key = abSetting.EncryptKey;
            iv = abSetting.EncryptIV;
            loadPath = abSetting.Path;
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        public IEnumerator LoadConfig(string _file, Action _action = null)
        {
            string abPath = GetAssetBundlePath() + _file;

            WWW file = new WWW(abPath);
            yield return file;
            // Entries go in with Dictionary.Add, so an asset name already present, from this file
            // or an earlier LoadConfig, throws and stops the loop.
            AssetBundleConfig configInfo = JsonUtility.FromJson<AssetBundleConfig>(file.text);

            for (int i = 0; i < configInfo.assetBundleInfos.Count; i++)
            {
                dicEncryptBundle.Add(configInfo.assetBundleInfos[i].AssetName, configInfo.assetBundleInfos[i]);
            }
            if (_action != null)
            {
                _action();
            }
        }

        /// <summary>
        /// _file is used as the full URL, unlike LoadConfig, which prefixes GetAssetBundlePath; on
        /// a request error the callback is skipped.
        /// </summary>
        public IEnumerator LoadData(string _file, Action<string> _action)
        {
            WWW file = new WWW(_file);
            yield return file;

            if (file.error == null && _action != null)
            {
                _action(file.text);
            }
        }

        public IEnumerator LoadAssetBundleByWWW(string _abName, Action<float> _lp = null, Action _lc = null)
        {
            // An already loaded bundle reports full progress and completion at once, so
            // LoadAssetBundlesByWWW counts it the same as a fresh load.
            if (dicAssetBundle.ContainsKey(_abName))
            {
                if (_lp != null)
                {
                    _lp(1f);
                }
                if (_lc != null)
                {
                    _lc();
                }
                yield break;
            }
            Debug.Log(_abName);

            // Throws KeyNotFoundException when _abName was not listed by LoadConfig.
            string strAbPath = GetAssetBundlePath() + dicEncryptBundle[_abName].BundleName;
            Debug.Log(strAbPath);

            WWW www = new WWW(strAbPath);
            while (!www.isDone)
            {
                if (_lp != null)
                {
                    _lp(www.progress);
                }
                yield return null;
            }

            if (_lp != null)
            {
                _lp(1f);
            }

            yield return www;
            if (www.error == null)
            {

                float start = Time.realtimeSinceStartup;
                // 解密
                byte[] bytes = EncryUtil.DESDecrypt(www.bytes, key, iv);
                float end = Time.realtimeSinceStartup;
                Debug.Log("resolve 花费时长" + (end - start));

                //加载包
                AssetBundle ab = AssetBundle.LoadFromMemory(bytes);
                dicAssetBundle.Add(_abName, ab);
            }
            else
            {
                Debug.LogError("压缩包解密已损坏" + www.error);
            }

            // Completion is signalled even when the download failed, in which case nothing is
            // added to dicAssetBundle.
            if (_lc != null)
            {
                _lc();
            }

        }

        /// <summary>
        /// Loads the bundles one after another and folds each bundle's 0–1 progress into one
        /// overall value. _tmp holds the share of bundles already finished, and the current bundle
        /// adds 1/n of its own progress. With four names, the second bundle at 0.5 gives 0.25 +
        /// 0.5/4 = 0.375.
        /// </summary>
        public IEnumerator LoadAssetBundlesByWWW(string[] _abName, Action<float> _lp = null, Action _lc = null)
        {
            float _progress = 0;
            float _tmp = 0;

            for (int i = 0; i < _abName.Length; i++)
            {
                yield return LoadAssetBundleByWWW(_abName[i], (p) =>
               {
                   _progress = _tmp + (p / _abName.Length);
                   if (_lp != null)
                   {
                       _lp(_progress);
                   }

               }, () =>
               {
                   // Runs on each bundle's completion, including cached or failed ones, so _tmp
                   // advances by one share per bundle.
                   _tmp += 1f / _abName.Length;
               });
            }

            if (_lc != null)
            {
                _lc();
            }
        }

        public string GetAssetBundlePath()
        {
            if (string.IsNullOrEmpty(loadPath))
            {
                Debug.LogError("加载的AB包未登记路径");
            }

            if (loadPath.Contains("http"))
            {
                return loadPath;
            }

            return "file://" + PathUtil.GetStreamingAssetsPath() +loadPath ;
        }

        public void AddAssetBundle(string _abName, AssetBundle _bundle)
        {
            if (!dicAssetBundle.ContainsKey(_abName))
            {
                dicAssetBundle.Add(_abName, _bundle);
            }
        }

        public AssetBundle GetAssetBundle(string _abName)
        {
            if (!dicAssetBundle.ContainsKey(_abName))
            {
                Debug.LogWarning("AssetBundle:[" + _abName + "],未加载");
                return null;
            }
            return dicAssetBundle[_abName];
        }

        public void RemoveAssetBundle(string _abName)
        {
            AssetBundle ab = GetAssetBundle(_abName);
            if (ab == null)
            {
                return;
            }
            // Unload(true) also destroys the objects already loaded from the bundle, not only the
            // bundle itself.
            ab.Unload(true);
            dicAssetBundle.Remove(_abName);
        }

        public void RemoveAllAssetBundle()
        {
            foreach (var item in dicAssetBundle)
            {
                item.Value.Unload(true);
            }
            dicAssetBundle.Clear();
        }

        public string GetEncryptBundleName(string _bundleName)
        {
            if (dicEncryptBundle.ContainsKey(_bundleName))
            {
                return dicEncryptBundle[_bundleName].BundleName;
            }
            return "";
        }

        public void AddAssetName(string _key, string _value)
        {
            if (!dicAssetName.ContainsKey(_key))
            {

                dicAssetName.Add(_key, _value);
            }
        }

        public string GetAssetBundleName(string _assetName)
        {
            if (dicAssetName.ContainsKey(_assetName))
            {
                return dicAssetName[_assetName];
            }
            return "";
        }

        /// <summary>
        /// Checks the keys of dicAssetBundle, that is, names already loaded through
        /// LoadAssetBundleByWWW or AddAssetBundle.
        /// </summary>
        public bool IsInAssetBundleCache(string _assetName)
        {
            if (dicAssetBundle.ContainsKey(_assetName))
            {
                return true;
            }
            return false;
        }
    }
}

/*
 * Builds one Loxodon bundle resource set that can grow across several encrypted bundle folders,
 * and keeps a lookup from short asset names to asset paths. Both loaders read encode.encode and
 * encode.config from a folder. ProjectConfig turns the config into a key that decrypts the first
 * file into a BundleEncryption, whose key and IV drive an AES stream decryptor. Each load merges
 * its manifest into one shared BundleManifest and repoints the shared parser and BundleManager at
 * it. Published assets are then indexed into dicAssetPath for TryGetValue.
 */
using Loxodon.Framework.Bundles;
using Loxodon.Framework.Examples.Bundle;
using Loxodon.Framework.Security.Cryptography;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using Algorithm = Loxodon.Framework.Bundles.Algorithm;
using BundleManifest = Loxodon.Framework.Bundles.BundleManifest;

namespace SELBETO
{
    public class LoxodonResource
    {
        // 创建Manifest集合
        private BundleManifest mManifest;
        /// <summary>
        /// Kept as the concrete type so its BundleManifest can be reassigned on later loads;
        /// pathInfoParser refers to the same object through the interface.
        /// </summary>
        private SelbetoMappingPathInfoParser pathInfo;
        private IPathInfoParser pathInfoParser;
        private IStreamDecryptor decryptor;
        private ILoaderBuilder builder;
        private IBundleManager manager;
        private IResources mResources;
        /// <summary>
        /// Maps a name cut out of each asset entry (only the last path segment for GameObject
        /// entries) to that entry with every "#digits" run removed.
        /// </summary>
        private Dictionary<string, string> dicAssetPath = new Dictionary<string, string>();
        private IBundleManifestLoader manifestLoader;
        private IFileOperation fileOperation;
        /// <summary>
        /// Replaced by BundleKey and BundleIV on every load that gets past decryption, and
        /// converted to bytes with ASCII encoding before use.
        /// </summary>
        private string iv = "avKlkF1vEQRo0Pst";
        private string key = "Y48tHppiPvqORenA";

        public LoxodonResource()
        {
            fileOperation = SimpleContext.Get<IFileOperation>();
            fileOperation.RootPath = string.Empty;
        }
        public BundleManifest Manifest
        {
            get
            {
                return mManifest;
            }
        }

        public IResources Resources
        {
            get
            {
                return mResources;
            }
        }

        /// <summary>
        /// Coroutine form of GetResource: it yields on both file reads and on the manifest load,
        /// and uses a UnityWebRequestComplexLoaderBuilder. _result is invoked with the shared
        /// IResources only at the end; a missing file or manifest logs an error and ends the
        /// coroutine without calling it.
        /// </summary>
        public IEnumerator LoadAsynResource(string _path, string _fileName, Action<IResources> _result)
        {
            var _encode = "";
            var _configStr = "";
            // _path serves as the folder for the two key files and, with _fileName appended
            // directly with no separator inserted, as the manifest location.
            yield return fileOperation.ReadFileAsyn(_path + "/encode.encode", (o) => _encode = o );
            yield return fileOperation.ReadFileAsyn(_path + "/encode.config", (o)=> _configStr = o);
            // Both strings start as "", so a read that never delivers text and a file that is
            // empty are both caught here.
            if(string.IsNullOrEmpty(_encode) || string.IsNullOrEmpty(_configStr))
            {
                Debug.LogError("in photon AB Not found !!!");
                yield break;
            }
            // Order matters: the config text yields the key that decrypts encode.encode, and only
            // that JSON gives the bundle key and IV, so the decryptor has to exist before the
            // builder that receives it.
            ProjectConfig config = ProjectConfig.GetProjectConfig(_configStr);
            _encode = EncryUtil.AESDecrypt(_encode, config.Key, config.IV);

            BundleEncryption bundleEncryption = JsonUtility.FromJson<BundleEncryption>(_encode);
            key = bundleEncryption.BundleKey;
            iv = bundleEncryption.BundleIV;

            this.decryptor = CryptographUtil.GetDecryptor(Algorithm.AES, Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv));
            if (manifestLoader == null)
            {
                manifestLoader = new BundleManifestLoader();
            }
            // The same manifest loader is reused across calls once created.
            var proLoadAsync = manifestLoader.LoadAsync(_path + _fileName);
            yield return proLoadAsync.WaitForDone();

            BundleManifest _manifest = proLoadAsync.Result;
            if (_manifest == null)
            {
                Debug.LogError("Resources Not Found ！！！！");
                yield break;
            }
            // The shared manifest is created once with active variants "" and "zh-cn"; every later
            // call adds to it instead of replacing it, so bundles from all loaded folders resolve
            // through one manifest.
            if (mManifest == null)
            {
                //创建manifest对象
                mManifest = new BundleManifest();
                mManifest.ActiveVariants = new string[] { "", "zh-cn" };
            }

            mManifest.AddManifest(_manifest);

            // On later calls the existing parser is repointed rather than replaced, because
            // mResources was built with this same object.
            if (pathInfo == null)
            {
                pathInfo = new SelbetoMappingPathInfoParser(mManifest);
            }
            else
            {
                this.pathInfo.BundleManifest = mManifest;
            }

            this.pathInfoParser = pathInfo;
            // Rebuilt on every call with this folder's URI and the new decryptor; an existing
            // manager gets it in place of its previous builder.
            this.builder = new UnityWebRequestComplexLoaderBuilder(new Uri(_path), true, this.decryptor);
            if (manager == null)
            {
                manager = new BundleManager(mManifest, this.builder);
            }
            else
            {
                // The field is only ever assigned a BundleManager, so this cast finds one; the
                // manager object itself is kept because mResources holds it.
                var sourceBundleManager = manager as BundleManager;
                sourceBundleManager.BundleManifest = mManifest;
                sourceBundleManager.LoaderBuilder = builder;
                manager = sourceBundleManager;
            }
            // Created only on the first load; later loads change the parser and manager it already
            // holds instead of creating a new one.
            if (mResources == null)
            {
                //创建新的Resources（公共读）
                mResources = new BundleResources(pathInfoParser, manager);
            }

            // Only the newly loaded manifest is indexed, not the merged one; bundles not marked
            // Published are skipped.
            BundleInfo[] all = _manifest.GetAll();

            for (int i = 0; i < all.Length; i++)
            {
                var item = all[i];
                if (!item.Published)
                    continue;
                var assets = item.Assets;
                AddBundleInfo(assets);
            }

            _result?.Invoke(mResources);
        }



        /// <summary>
        /// Synchronous form of LoadAsynResource using a CustomBundleLoaderBuilder; returns null
        /// when encode.config cannot be read or the manifest does not load, otherwise the shared
        /// IResources.
        /// </summary>
        public IResources GetResource(string _path, string _fileName)
        {
            var _encode = fileOperation.ReadFile(_path + "/encode.encode");
            var _configStr = fileOperation.ReadFile(_path + "/encode.config");
            if (_configStr == null)
            {
                Debug.LogErrorFormat("{0} is not find！！（可能是AB包更新了但是还没有下载完成或者全部下载到本地）", _path + "/encode.config");
                return null;
            }
            ProjectConfig config = ProjectConfig.GetProjectConfig(_configStr);
            _encode = EncryUtil.AESDecrypt(_encode, config.Key, config.IV);
            BundleEncryption bundleEncryption = JsonUtility.FromJson<BundleEncryption>(_encode);
            key = bundleEncryption.BundleKey;
            iv = bundleEncryption.BundleIV;
           
            this.decryptor = CryptographUtil.GetDecryptor(Algorithm.AES, Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv));


            //这里有个Manifest文件的加载
            var _manifest = LoadManifest(_path + _fileName);
            if (_manifest == null)
            {
                Debug.LogError("Resources Not Found ！！！！");
                return null;
            }
            if (mManifest == null)
            {
                //创建manifest对象
                mManifest = new BundleManifest();
                mManifest.ActiveVariants = new string[] { "", "zh-cn" };

            }

            mManifest.AddManifest(_manifest);
            if (pathInfo == null)
            {
                pathInfo = new SelbetoMappingPathInfoParser(mManifest);
            }
            else
            {
                this.pathInfo.BundleManifest = mManifest;
            }


            this.pathInfoParser = pathInfo;
            this.builder = new CustomBundleLoaderBuilder(new Uri(_path), true, this.decryptor);
            if (manager == null)
            {
                manager = new BundleManager(mManifest, builder);
            }
            else
            {
                var sourceBundleManager = manager as BundleManager;
                sourceBundleManager.BundleManifest = mManifest;
                sourceBundleManager.LoaderBuilder = builder;
                manager = sourceBundleManager;
            }
            if (mResources == null)
            {
                //创建新的Resources（公共读）
                mResources = new BundleResources(pathInfoParser, manager);
            }

            BundleInfo[] all = _manifest.GetAll();

            for (int i = 0; i < all.Length; i++)
            {
                var item = all[i];
                if (!item.Published)
                    continue;

                // 添加相对路径和bundleInfo
                var assets = item.Assets;
                AddBundleInfo(assets);

            }

            return mResources;
        }


        /// <summary>
        /// Creates the shared loader on first use and loads the manifest synchronously from the
        /// given location.
        /// </summary>
        public BundleManifest LoadManifest(string _path)
        {
            if (manifestLoader == null)
            {
                //创建加载器
              manifestLoader = new BundleManifestLoader();

            }
            return manifestLoader.Load(_path);
        }

        public void RemoveManifest(BundleManifest _manifest)
        {
        }

        /// <summary>
        /// 添加单包的BundleinInfo
        /// </summary>
        /// <param name="assets"></param>
        private void AddBundleInfo(string[] assets)
        {
            // Every "#" followed by digits is stripped from the whole entry to form the stored
            // path. Entries without "00#00" are logged and skipped. The name and type are then
            // read from the text starting at the first "00#00": the type is everything from 15
            // characters past the first "$", and the name is the characters from offset 26 up to
            // that "$".
            var regex = new Regex("#\\d+", RegexOptions.Compiled);
            for (int i = 0; i < assets.Length; i++)
            {
                // 如果没有00#00开头则为原始文件，不是标准AB
                if (!assets[i].Contains("00#00"))
                {
                    Debug.LogErrorFormat("{0}不是标准AB资源", assets[i]);
                    continue;
                }
                // 剪切出资源名称
                var index = assets[i].IndexOf("00#00");
                var str = assets[i].Substring(index);
                var assetPath = regex.Replace(assets[i], "");
                // 获取资源名与类型
                var arrIndex = str.IndexOf("$");
                var type = str.Substring(arrIndex + 15);
                var bundleName = str.Substring(26, arrIndex - 26);

                // 如果是预制物则只有名称
                if (type == "GameObject")
                {
                    // For a GameObject whose cut name is "ui/panels/Main", only "Main" is kept;
                    // with no slash LastIndexOf gives -1 and Substring(0) keeps the whole name.
                    var slash = bundleName.LastIndexOf("/");
                    bundleName = bundleName.Substring(slash+ 1);
                }

                // Indexer assignment lets a later entry with the same name replace the earlier
                // path instead of throwing as Add would.
                dicAssetPath[bundleName] = assetPath;
            }
        }

        /// <summary>
        /// 移除单包的BundleInfo
        /// </summary>
        /// <param name="bundleInfos"></param>
        private void RemoveBundleInfo(BundleInfo[] bundleInfos)
        {
            // Repeats AddBundleInfo's name extraction for every asset of each published bundle, so
            // that the same keys are removed again.
            var regex = new Regex("#\\d+", RegexOptions.Compiled);

            for (int i = 0; i < bundleInfos.Length; i++)
            {
                var item = bundleInfos[i];
                if (item.Published)
                {
                    var assets = item.Assets;
                    for (int j = 0; j < assets.Length; j++)
                    {
                        // 剪切出资源名称
                        var index = assets[j].IndexOf("00#00");
                        var str = assets[j].Substring(index);
                        var assetPath = regex.Replace(assets[j], "");
                        // 获取资源名与类型
                        var arrIndex = str.IndexOf("$");
                        var type = str.Substring(arrIndex + 15);
                        var bundleName = str.Substring(26, arrIndex - 26);

                        // 如果是预制物则只有名称
                        if (type == "GameObject")
                        {
                            var slash = bundleName.LastIndexOf("/");
                            bundleName = bundleName.Substring(slash + 1);
                        }
                        // A name that is already absent is only logged, so removing the same
                        // bundle twice does not throw.
                        if (dicAssetPath.ContainsKey(bundleName))
                        {
                            dicAssetPath.Remove(bundleName);
                        }
                        else
                        {
                           Debug.LogFormat("移除资源重复一次"+ bundleName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 通过资源文件Id获取资源路径
        /// </summary>
        /// <param name="_pathID"></param>
        /// <param name="_path"></param>
        /// <returns></returns>
        public bool TryGetValue(string _pathID, out string _path)
        {

            // Exact, case-sensitive key lookup; on a miss it logs, sets _path to "" and returns
            // false.
            if (dicAssetPath.ContainsKey(_pathID))
            {

                _path = dicAssetPath[_pathID];

                return true;
            }
            Debug.Log("*******\n AB包中没有" + _pathID + "资源，检查文件是否存在\n********");
            _path = "";
            return false;
        }

    }
}

/*
 * Loads the AR models listed for the current book, one model per coroutine run, within a running
 * size budget in megabytes. StartARAction checks the common path: for a new book it unloads the
 * previous bundles and gets the path list from ARBookXML.GetModelList, and for the same book it
 * adds only models that were missing before and now exist on disk. ARModelLoad works through
 * modlePaths starting at index and updates the shared ProgressViewModel. Clear forgets the book,
 * so the next StartARAction reloads everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Loxodon.Framework.Bundles;
using SELBETO;
using SELBETO.Anatomy;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// AR工具显示控制
    /// </summary>
    public class ARBookMenuControl
    {
        private int index;
        private float maxSize = 200f;//200mb
        private string lastARBookModelPath;

        /// <summary>
        /// Called with false to ask for another ARModelLoad run and with true when loading is
        /// finished; StartARAction also calls it with false when the same book has nothing new to
        /// load.
        /// </summary>
        public Action<bool> finishAction;
        private List<string> modlePaths = new List<string>();
        private IModelLoader modelLoader;

        private float totalSize;
        public ARBookMenuControl()
        {
            modelLoader = SimpleContext.Get<IModelLoader>();
        }
        public float MaxSize
        {
            set { maxSize = value; }
        }

        /// <summary>
        /// 加载AR模型
        /// </summary>
        public bool StartARAction()
        {
            //判断AR漫画之前是否有加载，防止重复加载
            string path = SimpleContext.Get<ISendMsgMobile>().GetCommonPath();
            // Same book as last time: bundles already loaded stay loaded, and only models that
            // have appeared since are queued.
            if (lastARBookModelPath == path)
            {
                if (UpdateLocalModel())
                {
                    return true;
                }
                else
                {
                    finishAction?.Invoke(false);
                    return false;
                }
            }
            //将之前的模型清除
            ClearARModel();
            lastARBookModelPath = path;
            index = 0;
            totalSize = 0.0f;
            //读取xml 获得指定绘本的模型组
            modlePaths = ARBookXML.GetModelList();
            return true;
        }

        /// <summary>
        /// 更新本地模型
        /// </summary>
        private bool UpdateLocalModel()
        {
            bool isLoad = false;
            if (ARBookXML.nonModelPathList.Count > 0)
            {
                // Loading resumes after the models already handled, so only the paths appended
                // below are processed; for example, 3 handled models plus 2 found now give index 3
                // and a list of 5.
                index = modlePaths.Count;
                Debug.Log("上次加载的模型数量" + modlePaths.Count);

                //遍历镜像本地是否有文本中的模型。有的话录入加载数组中。
                List<int> list = new List<int>();
                for (int i = 0; i < ARBookXML.nonModelPathList.Count; i++)
                {
                    string path = ARBookXML.nonModelPathList[i];
                    if (System.IO.Directory.Exists(path))
                    {
                        if (System.IO.File.Exists(path + "/icon-96.png"))
                        {
                            list.Add(i);
                            modlePaths.Add(path);
                            isLoad = true;
                        }
                    }
                }
                // Indices are removed from the highest down so each removal leaves the pending
                // lower indices in place; for found indices 0 and 2, entry 2 goes first.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    ARBookXML.nonModelPathList.RemoveAt(list[i]);
                }
                list.Clear();
            }
            return isLoad;
        }

        /// <summary>
        /// AR模型加载协程
        /// </summary>
        public IEnumerator ARModelLoad()
        {
            // Each run handles one model and then calls finishAction(false) so the caller runs it
            // again. True is reported once the last model is handled, or when the list is empty.
            if (modlePaths.Count > 0)
            {
                // With 4 models at index 1, progress is 0.25 and off is 0.225, so the bar moves
                // from 0.25 to 0.475 as the loader reports p from 0 to 1.
                float progress = (float)index / modlePaths.Count;
                float off = (1 - 0.1f) / modlePaths.Count;
                if (index < modlePaths.Count)
                {
                    // IsInitModel is only evaluated when IsLoadAsset passes; a rejected model just
                    // sets the bar to its starting value.
                    var assetPath = System.IO.Path.Combine(modlePaths[index], "asset");
                    var initPath = System.IO.Path.Combine(modlePaths[index], "info");
                    //检查模型是否能够加载。
                    if (IsLoadAsset(assetPath) && IsInitModel(initPath))
                    {
                        Debug.Log("开始读取模型 " + modlePaths[index]);
                        //AssetBundle
                        yield return modelLoader.LoadAsyn(modlePaths[index],
                            p =>
                            {
                                ViewModelBinder.Get<ProgressViewModel>().Progress.Value = progress + off * p;
                            });
                    }
                    else
                    {
                        ViewModelBinder.Get<ProgressViewModel>().Progress.Value = progress;
                    }
                }
                yield return null;
                index += 1;
                if (index < modlePaths.Count)
                {
                    finishAction.Invoke(false);
                }
                else
                {
                    ViewModelBinder.Get<ProgressViewModel>().Progress.Value = 1;
                    finishAction?.Invoke(true);
                }
            }
            else
            {
                finishAction.Invoke(true);
            }
        }

        /// <summary>
        /// 是否大小满足条件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsLoadAsset(string path)
        {
            string fileCommonText = FileUtil.ReadFile(path);
            if (string.IsNullOrEmpty(fileCommonText))
            {
                return false;
            }
            BundleInfos bundleInfos = JsonUtility.FromJson<BundleInfos>(fileCommonText);
            float fileSize = bundleInfos.bundleInfos[0].FileSize / (1024f * 1024f);
            Debug.Log("模型大小为:" + fileSize);
            // The size is added before the limit test, so a rejected model still counts, and
            // totalSize only grows until StartARAction or Clear resets it. Only the first bundle
            // entry is read, and the division converts bytes to megabytes. With the default budget
            // of 200 and sizes 150, 80 and 10, the totals are 150, 230 and 240: the first model
            // loads and the other two are refused.
            totalSize += fileSize;
            if (totalSize > maxSize)
            {
                Debug.LogFormat("加载额满大小为{0}当前总共大小为{1},不能够加载", maxSize, totalSize);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 模型是否已经加载
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsInitModel(string path)
        {
            string fileCommonText = FileUtil.ReadFile(path);
            if (string.IsNullOrEmpty(fileCommonText))
            {
                return false;
            }
            // Only a model whose info file has IsInit set is loaded; a false flag is logged as
            // already loaded.
            BundleInfoData data = JsonUtility.FromJson<BundleInfoData>(fileCommonText);
            if (!data.IsInit)
            {
                Debug.Log("模型已经加载" + data.NameCN);
            }
            return data.IsInit;
        }

        /// <summary>
        /// 清理Ar模型
        /// </summary>
        private void ClearARModel()
        {
            Debug.Log("上次加载模型数量" + modlePaths.Count);
            for (int i = 0; i < modlePaths.Count; i++)
            {
                var path = modlePaths[i];
                // The bundle name is the text after the last '/', so 'book/models/heart' gives
                // 'heart'; with no '/', LastIndexOf returns -1 and the whole path is used.
                int t1 = path.LastIndexOf('/') + 1;
                var bundleName = path.Substring(t1);
                AnatomyManager.Instance.Unload(bundleName);
            }
            modlePaths.Clear();
        }

        public void Clear()
        {
            ClearARModel();
            lastARBookModelPath = null;
            index = 0;
            totalSize = 0.0f;
        }
    }

    [Serializable]
    public class BundleInfos
    {
        public List<BundleInfo> bundleInfos = new List<BundleInfo>();
    }
}

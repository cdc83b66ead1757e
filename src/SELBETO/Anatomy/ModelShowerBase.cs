/*
 * Base for objects that show one loaded model. It holds the model's bundle info and data tables
 * and builds a persistent root GameObject from the prefabs listed in the bundle. Freeze and
 * UnFreeze toggle the root's active state. Unload clears mark points, asks the model loader to
 * release the bundle by BundleID, then destroys the root, and Dispose simply runs Unload.
 * BundleInfo must be set before LoadAsynAllAssets, UnloadRoot or the identifier properties are
 * used, since each reads it without a null check.
 */
namespace SELBETO.Anatomy
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using System;
    using Loxodon.Framework.Contexts;
    using SELBETO.Common;
    using HighlightingSystem;

    /// <summary>
    /// 模型展示的基类
    /// </summary>
    public class ModelShowerBase : IDisposable
    {
        /// <summary>
        /// 当前模型的父模型的BundleID,根目录则是Ecis
        /// </summary>
        public string parentBundlID;

        /// <summary>
        /// 当前模型的BundleID
        /// <para>可以理解为文件夹路径</para>
        /// </summary>
        public string BundleID;

        /// <summary>
        /// 模型类型
        /// </summary>
        public ModelType modelType;

        /// <summary>
        /// 模型根节点
        /// </summary>
        public GameObject Root;

        /// <summary>
        /// 模型挂点管理器
        /// </summary>
        protected IMarkPointCtrl markPointCtrl;

        /// <summary>
        /// 模型资源list
        /// </summary>
        public ModelAssetsInfo ModelAssetsInfo;

        /// <summary>
        /// 模型bundle对应文档
        /// </summary>
        public BundleInfoData BundleInfo;

        /// <summary>
        /// 模型路径
        /// </summary>
        public string ModelPath;

        /// <summary>
        /// 模型基本信息
        /// </summary>
        public ModelInfomation ModelInfomation;

        /// <summary>
        /// 模型热点信息
        /// </summary>
        public ModelHotPointList ModelHotPointList;

        /// <summary>
        /// 模型关系信息
        /// </summary>
        public ModelRealtaionInfoList ModelRealtaionInfoList;

        /// <summary>
        /// 模型拓展信息
        /// </summary>
        public ModelExtensionInfoList ModelExtensionInfoList;

        /// <summary>
        /// 模型链接信息
        /// <para>这里是其他的模型链接到本模型</para>
        /// </summary>
        public ModelExtensionInfoList ModelLinkInfoList;

        /// <summary>
        /// 模型目录树菜单配置信息
        /// </summary>
        public TreeMenuDataList TreeMenuDataList;

        /// <summary>
        /// 模型标注样式信息
        /// </summary>
        public MarkStyleDataList markStyleDataList;

        /// <summary>
        /// AssetBundle资源加载接口
        /// </summary>
        protected IResLoad resLoad;

        /// <summary>
        /// 模型装载类
        /// </summary>
        protected IModelLoader modelLoader;

        /// <summary>
        /// 默认构造
        /// </summary>
        public ModelShowerBase()
        {
            // Services are fetched from SimpleContext once, so they must be registered before any
            // shower is constructed.
            markPointCtrl = SimpleContext.Get<IMarkPointCtrl>();
            resLoad = SimpleContext.Get<IResLoad>();
            modelLoader = SimpleContext.Get<IModelLoader>();
        }

        /// <summary>
        /// 模型编号
        /// </summary>
        public string ModelIdentifier
        {
            get
            {
                return BundleInfo.ModelIdentifier;
            }
        }

        /// <summary>
        /// 模型类型
        /// </summary>
        public string ModelType
        {
            get
            {
                return BundleInfo.Type;
            }
        }


        /// <summary>
        /// 冻结模型
        /// </summary>
        public virtual void Freeze()
        {
            // The root is deactivated only if it is active itself. Mark points are cleared even
            // when there is no root.
            if (this.Root != null)
            {
                if (this.Root.activeSelf)
                {
                    this.Root.SetActive(false);
                }
            }

            markPointCtrl.Clear();
        }

        /// <summary>
        /// 解冻模型
        /// </summary>
        public virtual void UnFreeze()
        {
            if (this.Root != null)
            {
                if (!this.Root.activeSelf)
                {
                    this.Root.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 加载模型
        /// </summary>
        /// <param name="_bundleId"></param>
        public virtual void Load(string _bundleId)
        {

        }


        /// <summary>
        /// 加载全部的对应资源列表
        /// <para>如ModelInfomation</para>
        /// <para>ModelAssetsInfo</para>
        /// </summary>
        public virtual IEnumerator LoadAsynAllAssets(string _bundleId)
        {
            // After a one-frame wait, assets are addressed as "<BundlePath>/ModelAssetsInfo.asset"
            // and each prefab as "<BundlePath>/<Id>".
            string bundleName = BundleInfo.BundlePath;
            yield return null;
            Debug.Log("模型bundle名称" + bundleName);

            //下载资源列表
            ModelAssetsInfo modelAssetsInfo = resLoad.LoadAsset<ModelAssetsInfo>(bundleName + "/" + "ModelAssetsInfo.asset");//初次加载AssetBundle

            // Root is kept across scene loads, and in this class only UnloadRoot destroys it.
            Root = new GameObject("Root");
            UnityEngine.Object.DontDestroyOnLoad(Root);
            
            // Each listed prefab is instantiated once, in list order.
            for (int i = 0; i < modelAssetsInfo.ModelAssets.Count; i++)
            {
                string path = bundleName + "/" + modelAssetsInfo.ModelAssets[i].Id;
                GameObject go_model = MonoBehaviour.Instantiate<GameObject>(resLoad.LoadAsset<GameObject>(path));

                Collider[] cs;
                // Only active MeshColliders in the instance and its children are found. Each one
                // gets an AnatomyModelController on its own GameObject, so an object with two such
                // colliders gets two controllers.
                Collider[] cds = go_model.GetComponentsInChildren<MeshCollider>();
                cs = cds;

                for (int j = 0; j < cs.Length; j++)
                {
                    AnatomyModelController syuc = cs[j].gameObject.AddComponent<AnatomyModelController>();
                }

                // Setting transform.parent keeps the instance's world position under the root.
                go_model.transform.parent = Root.transform;
            }
        }

        /// <summary>
        /// 卸载模型
        /// </summary>
        public virtual void Unload()
        {
            // The order is: mark points cleared, then the loader releases the bundle and clears
            // the view model, then the root is destroyed.
            markPointCtrl.Clear();
            modelLoader.Unload(BundleID);
            UnloadRoot();
        }

        /// <summary>
        /// 卸载模型根节点
        /// </summary>
        public virtual void UnloadRoot()
        {
            if (Root != null)
            {
                UnityEngine.Object.Destroy(Root);
            }
            // Root is nulled even if it was already null, so repeated calls are harmless for the
            // root but still read BundleInfo for the log.
            Root = null;
            Debug.Log(this.BundleInfo.ModelIdentifier + "模型已卸载");
        }

        public virtual void Update()
        {

        }

        public virtual void Dispose()
        {
            // Disposal is exactly Unload, so a subclass that overrides Unload also changes what
            // Dispose does.
            Unload();
        }

        /// <summary>
        /// 重置相机
        /// </summary>
        public virtual void ResetCamera()
        {

        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using SELBETO.AppData;
using UnityEngine;


namespace SELBETO
{
    public class ShowModelLoader : IDisposable
    {
        IFileOperation fileOperation;


        private string mModelID;

        /// <summary>
        /// 模型信息路径
        /// </summary>
        private string mModelInfoPath;
        /// <summary>
        /// 模型资源路径
        /// </summary>
        private string mModelAssetPath;
        /// <summary>
        /// 模型父节点的名字
        /// </summary>
        private string mModeRootName;

        /// <summary>
        /// 模型详细信息路径
        /// </summary>
        private string mModelDetailInfoPath;

        /// <summary>
        /// 模型标识信息路径
        /// </summary>
        private string mModelSignInfoPath;

        /// <summary>
        /// 模型数据包
        /// </summary>
        private string mModelBundlePath;

        /// <summary>
        /// 模型父节点
        /// </summary>
        private GameObject mRootObject;


        private SimpleList<GameObject> modelList;
        /// <summary>
        /// 所有对象
        /// </summary>
        private Dictionary<string, GameObject> dicModel;

        private ModelDataHandle modelDataHandel;

        #region 	构造函数
        public ShowModelLoader()
        {
            modelList = new SimpleList<GameObject>();
            dicModel = new Dictionary<string, GameObject>();

            fileOperation = SimpleContext.Get<IFileOperation>();
        }

        public ShowModelLoader(ModelDataHandle _modelDataHandel)
        {
            modelList = new SimpleList<GameObject>();
            dicModel = new Dictionary<string, GameObject>();
            modelDataHandel = _modelDataHandel;

            fileOperation = SimpleContext.Get<IFileOperation>();
        }

        #endregion


        #region 公共方法

        /// <summary>
        /// 模型标识信息路径
        /// </summary>
        public string ModelSignInfoPath
        {
            get { return mModelSignInfoPath; }
        }

        /// <summary>
        /// 模型父节点
        /// </summary>
        public GameObject RootObject
        {
            get { return mRootObject; }
        }

        ~ShowModelLoader()
        {
            Dispose();
        }

        public void Dispose()
        {
            UnloadModel();
            modelList = null;
            GC.SuppressFinalize(this);
        }

        public void AddModel(GameObject _obj)
        {
            if (!modelList.Contains(_obj))
            {
                modelList.Add(_obj);
            }
        }

        public void LoadModel(string _infoPath)
        {
            if (modelList.Count > 0)
            {
                UnloadModel();
            }
            //读取路径

            ModelPathInfo pathInfo = JsonUtility.FromJson<ModelPathInfo>(fileOperation.ReadFile(_infoPath));

            if (pathInfo == null)
            {
                Debug.LogError("没有读取到路径信息！");
                return;
            }

            mModelInfoPath = pathInfo.ModelInfoPath;
            mModelAssetPath = pathInfo.ModelAssetPath;
            mModeRootName = pathInfo.ModeRootName;
            mModelDetailInfoPath = pathInfo.ModelDetailInfoPath;
            mModelSignInfoPath = pathInfo.ModelSignInfoPath;


            Debug.Log(mModelSignInfoPath);

            GameObject rootObj = CreateNullObject(mModeRootName);

            ModelData modelData = modelDataHandel.ReadModelData(mModelInfoPath);
            modelDataHandel.ReadModelDetailData(mModelDetailInfoPath);

            foreach (ModelData data in modelData.ChildData)
            {
                CreateObjectController(data, rootObj.transform);
            }
        }
        public IEnumerator IELoadModel(string _infoPath, Action<float> _progress = null, Action _completed = null)
        {
            float timeStart = Time.realtimeSinceStartup;
            if (modelList.Count > 0)
            {
                UnloadModel();
            }

            yield return null;

            //读取路径
            ModelPathInfo pathInfo = JsonUtility.FromJson<ModelPathInfo>(fileOperation.ReadFile(_infoPath));
            if (pathInfo == null)
            {
                Debug.LogError("没有读取到路径信息！");
                yield break;
            }
            mModelID = ShowObjectData.CurrentModelID;
            mModelInfoPath = mModelID + "/" + pathInfo.ModelInfoPath;
            mModelAssetPath = pathInfo.ModelAssetPath;
            mModeRootName = pathInfo.ModeRootName;
            mModelDetailInfoPath = mModelID + "/" + pathInfo.ModelDetailInfoPath;
            mModelSignInfoPath = mModelID + "/" + pathInfo.ModelSignInfoPath;

            mModelBundlePath = mModelAssetPath;

            yield return SimpleContext.Get<IResLoad>().LoadAssetBundle(mModelBundlePath.ToLower(), _progress, null);

            GameObject rootObj = CreateNullObject(mModeRootName);

            mRootObject = rootObj;

            ModelData modelData = modelDataHandel.ReadModelData(mModelInfoPath);

            Debug.Log(mModelInfoPath);

            ModelInfoData modelInfo = modelDataHandel.ReadModelDetailData(mModelDetailInfoPath);

            foreach (ModelData data in modelData.ChildData)
            {
                CreateObjectController(data, rootObj.transform);

            }

            float timeEnd = Time.realtimeSinceStartup;
            Debug.Log("模型加载花费时间：" + (timeEnd - timeStart));
            yield return new WaitForSeconds(0.4f);

            yield return new WaitForEndOfFrame();

            yield return new WaitForEndOfFrame();

            if (_completed != null)
            {
                _completed();
            }

            yield break;
        }

        /// <summary>
        /// 卸载模型
        /// </summary>
        public void UnloadModel()
        {

            mRootObject = null;
            modelDataHandel.Clear();

            for (int i = 0; i < modelList.Count; i++)
            {
#if UNITY_EDITOR
                UnityEngine.Object.DestroyImmediate(modelList[i]);
#else
                UnityEngine.Object.Destroy(modelList[i]);
#endif
            }
            modelList.Clear();
            AsyncOperation asyncOper = Resources.UnloadUnusedAssets();
        }
        #endregion


        #region 私有方法



        #region 创建组件


        /// <summary>
        /// 创建组件
        /// </summary>
        private T CreateObject<T>(ModelData _md) where T : Component
        {
            T comp = LoadObject<T>(_md.ID);

            if (comp == null)
            {
                Debug.LogError("模型不存在！");
                return default(T);
            }

            modelDataHandel.RegistModelData(_md.ID, _md);


            if (_md.ChildData.Count > 0)
            {
                foreach (ModelData data in _md.ChildData)
                {
                    T t = CreateObject<T>(data);
                }
            }

            return comp;
        }

        /// <summary>
        /// 创建对象控制器
        /// </summary>
        private ShowObjectController CreateObjectController(ModelData _md, Transform _parent)
        {
            ShowObjectController comp = LoadObject<ShowObjectController>(_md.ID);

            if (comp == null)
            {
                Debug.LogError("模型不存在！");
                return null;
            }

            comp.name = comp.name + "_" + _md.Index;
            comp.transform.SetParent(_parent);
            comp.OnInit(_md);
            comp.SetLevel();


            modelDataHandel.RegistModelData(_md.ID, _md);

            if (_md.ChildData.Count > 0)
            {
                foreach (ModelData data in _md.ChildData)
                {
                    ShowObjectController mObject = CreateObjectController(data, comp.transform);
                }
            }

            return comp;
        }

        #endregion

        #region 创建物体
        private GameObject CreateNullObject(string _name)
        {

            GameObject obj = new GameObject(_name);

            modelList.Add(obj);

            return obj;
        }


        #endregion

        #region 加载组件


        /// <summary>
        /// 加载点位对象
        /// </summary>
        private T LoadObject<T>(string _type, string _fileName) where T : Component
        {
            Type t = Type.GetType(_type);

            return LoadObject<T>(t, _fileName);
        }

        private T LoadObject<T>(string _fileName) where T : Component
        {
            Type t = typeof(T);

            return LoadObject<T>(t, _fileName);
        }

        private T LoadObject<T>(Type _t, string _fileName) where T : Component
        {
            T t = default(T);

            string assetPath = mModelAssetPath + "/" + _fileName;

            GameObject obj = SimpleContext.Get<IResLoad>().LoadGameObject(assetPath);

            if (obj == null)
            {
                if (_t == null)
                {
                    return default(T);
                }
                obj = new GameObject(_fileName);
            }

            if (_t != null)
            {
                t = obj.AddComponent(_t) as T;
            }

            modelList.Add(obj);




            return t;
        }
        #endregion




        #endregion
    }
}

/*
 * A scene base marked obsolete in favour of PSceneBase. Its constructor fetches a progress bar and
 * a resource loader from SimpleContext and routes load progress into the bar. Its creation helpers
 * make empty objects, objects carrying a given component, or loaded prefabs with that component
 * ensured, and each result goes into dynamicAddObject. UnloadScene closes loading, clears
 * SceneObjctManager, destroys every tracked object, runs the base unload and resets the bar.
 * Dispose nulls the tracking list, so UnloadScene has to run before Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Eye;
using DragonBones;
using TouchScript.Gestures;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace SELBETO
{
    /// <summary>
    /// 场景基类
    /// </summary>
    [Obsolete("已弃用，请使用PSceneBase")]
    public class EyeSceneBase : SceneBase
    {
        //资源加载器
        protected IResLoad resLoad;
        //加载进度条
        protected IProgressBar progressBar;
        //场景初始化的时候动态生成的物体,当场景卸载时要清空
        protected List<GameObject> dynamicAddObject = new List<GameObject>();


        public EyeSceneBase()
        {
            progressBar = SimpleContext.Get<IProgressBar>();
            // The callback dereferences progressBar, so an IProgressBar must be registered before
            // progress is reported.
            mOnProgress = (o) =>
            {
                progressBar.Progress = o;
            };
            resLoad = SimpleContext.Get<IResLoad>();
        }
        public override void Dispose()
        {
            base.Dispose();
            dynamicAddObject = null;
        }

        /// <summary>
        /// 卸载场景,destroy掉场景中的动态生成物体
        /// </summary>
        public override void UnloadScene()
        {
            // The close event and the object manager are cleared before the tracked objects are
            // destroyed and before the base unload runs.
            ManagerCenter.Dispatch(LMRequest.LOADRESOURCE, "event_close", null);
            SceneObjctManager.Instance.Clear();

            foreach (var item in dynamicAddObject)
            {
                GameObject.Destroy(item);
            }
            dynamicAddObject.Clear();
            // The base unload runs after this scene's own objects are gone. The progress reset
            // comes last and is skipped when no bar exists.
            base.UnloadScene();

            if (progressBar == null)
                return;
            progressBar.Progress = 0;


        }

        //显示进度条
        public void ActiveProgressBar(bool _isVisible)
        {
            if (progressBar == null)
                return;
            if (_isVisible)
                progressBar.Show();
            else
                progressBar.Hide();
        }

        /// <summary>
        /// 获取指定标签GameController，给gameController添加自定义类 ObjectControlBase
        /// 
        /// 也可按特殊需求去设置不同标签类的的将脚本
        /// </summary>
        /// <param name="_tag"></param>
        protected void SetGameControllerObject(string _tag = "GameController")
        {
            // A null result means no objects are touched.
            List<GameObject> _arr = GameUtil.GetObjectListByTag(_tag);
            if (_arr != null)
            {
                foreach (var go in _arr)
                {
                    // GetComponent also finds subclasses, so objects that already have a derived
                    // control, such as DistanceLine, keep it.
                    if (go.GetComponent<ObjectControlBase>() == null)
                    {
                        ObjectControlBase _temp = go.AddComponent<ObjectControlBase>();
                    }
                }
            }
        }


        /// <summary>
        /// 销毁物体
        /// </summary>
        /// <param name="_obj"></param>
        public void DestroyObject(GameObject _obj)
        {
            // The object is not removed from dynamicAddObject here.
            GameObject.Destroy(_obj);
        }

        /// <summary>
        /// 设置相机
        /// </summary>
        /// <param name="_targetName"></param>
        protected virtual void SetCamera(string _targetName)
        {
        }
        /// <summary>
        /// 动态创建一个空物体(此创建要在资源加载完后orInit中进行)[不要重写这个方法了，orInit中正好无参数直接用]
        /// </summary>
        /// <param name="_name"></param>
        public GameObject CreateNullObject(string _name)
        {
            GameObject _go = new GameObject(_name);
            // Tracking the object means UnloadScene destroys it.
            dynamicAddObject.Add(_go);
            return _go;
        }
        /// <summary>
        /// 动态创建一个空物体(带有ObjectControlBase组建)(此创建要在资源加载完后orInit中进行)[不要重写了，orInit中正好无参数直接用]
        /// </summary>
        /// <param name="_name"></param>
        public GameObject CreateNullObject<T>(string _name)
        {
            Type _type = typeof(T);

            GameObject _go = new GameObject(_name);
            // AddComponent(Type) needs T to be a Component type.
            _go.AddComponent(_type);
            dynamicAddObject.Add(_go);
            return _go;
        }
        /// <summary>
        /// 动态创建一个物体(此创建要在资源加载完后orInit中进行)[不要重写了，orInit中正好无参数直接用]
        /// </summary>
        /// <param name="_type"></param>
        public GameObject CreateObject(string _type, string _path = null)
        {
            // Type.GetType resolves names without an assembly qualifier only in the calling
            // assembly or mscorlib; anything unresolved returns null.
            Type _typeT = Type.GetType(_type);
            if (_typeT == null)
            {
                return null;
            }

            GameObject _go = CreateObject(_typeT, _path);

            return _go;
        }
        /// <summary>
        /// 动态创建一个物体(此创建要在资源加载完后orInit中进行)[不要重写了，orInit中正好无参数直接用]
        /// </summary>
        public GameObject CreateObject(Type _type, string _path = null)
        {
            GameObject _go = null;
            //固定的单一组件或ObjectControlBase的需求
            if (_path == null)
            {
                // The name appends the type's full name, for example
                // "GoObjectSELBETO.DistanceLine".
                _go = new GameObject("GoObject" + _type);
                Component _temp = _go.AddComponent(_type);
                dynamicAddObject.Add(_go);
                return _go;
            }

            // A null path creates a bare object, while an empty path returns null without creating
            // anything.
            if (string.IsNullOrEmpty(_path))
            {
                return null;
            }
            _go = resLoad.LoadGameObject(_path);
            //如果预制体上没有该组件，则添加
            if (_go != null)
            {
                // A prefab that already has the component keeps its own instance.
                if (_go.GetComponent(_type) == null)
                {
                    Component _temp = _go.AddComponent(_type);
                }
            }
            // The result is tracked even when the loader returned null.
            dynamicAddObject.Add(_go);

            return _go;
        }


        /// <summary>
        /// 动态创建一个物体(此创建要在资源加载完后orInit中进行)[不要重写了，orInit中正好无参数直接用]
        /// </summary>
        public GameObject CreateObject<T>(string _path = null)
        {
            Type _type = typeof(T);

            GameObject _go = CreateObject(_type, _path);

            return _go;
        }



        #region 加载资源
        /// <summary>
        /// 加载bundle
        /// </summary>
        /// <param name="_names"></param>
        protected IEnumerator LoadBundles(params string[] _names)
        {
            // Progress goes through OnProgress, with null passed as the third argument.
            yield return resLoad.LoadAssetBundles(_names, OnProgress, null);
        }

        /// <summary>
        /// 卸载加载的bundle
        /// </summary>
        protected void UnloadBundles()
        {
            // UnloadScene does not call this, so bundles must be unloaded separately.
            this.resLoad.RemoveAllAssetBundle();
        }
        #endregion
    }
}

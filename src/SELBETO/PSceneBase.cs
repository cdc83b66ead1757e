/*
 * Scene base class that creates GameObjects at runtime, records each in dynamicAddObject and
 * destroys them all when the scene unloads. It takes its IResLoad and IProgressBar from
 * SimpleContext when constructed and forwards load progress to the bar through mOnProgress.
 * Objects by path and AssetBundles are loaded through the IResLoad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class PSceneBase : SceneBase
    {
        protected IResLoad resLoad;
        protected IProgressBar progressBar;
        protected SimpleList<GameObject> dynamicAddObject = new SimpleList<GameObject>();


        public PSceneBase()
        {
            progressBar = SimpleContext.Get<IProgressBar>();
            mOnProgress = (o) => { progressBar.Progress = o; };
            resLoad = SimpleContext.Get<IResLoad>();
        }

        /// <summary>
        /// After Dispose the list is null, so UnloadScene, which walks the list, has to run first.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            dynamicAddObject = null;
        }

        public override void UnloadScene()
        {
            SceneObjctManager.Instance.Clear();

            for (int i = 0; i < dynamicAddObject.Count; i++)
            {
                // DestroyImmediate removes the objects at once rather than at the end of the
                // frame, so they are gone before base.UnloadScene runs.
                UnityEngine.Object.DestroyImmediate(dynamicAddObject[i]);
            }
            dynamicAddObject.Clear();

            base.UnloadScene();

            if (progressBar == null)
            {
                return;
            }
            // Resets the bar so the next load starts from zero.
            progressBar.Progress = 0;
        }

        public void ActiveProgressBar(bool _isVisible)
        {
            if (progressBar == null)
            {
                return;
            }
            if (_isVisible)
            {
                progressBar.Show();
            }else
            {
                progressBar.Hide();
            }
        }

        /// <summary>
        /// Gives every object with the tag an ObjectControlBase unless it already has one; a null
        /// list adds nothing.
        /// </summary>
        protected void SetGameControllerObject(string _tag = "GameController")
        {
            List<GameObject> list = GameUtil.GetObjectListByTag(_tag);
            if (list != null)
            {
                foreach (GameObject item in list)
                {
                    if (item.GetComponent<ObjectControlBase>() == null)
                    {
                        item.AddComponent<ObjectControlBase>();
                    }
                }
            }
        }

        public void DestroyObject(GameObject _obj)
        {
            // Destroy is deferred to the end of the frame.
            UnityEngine.Object.Destroy(_obj);
        }

        protected virtual void SetCamera(string _targetName)
        {

        }

        public GameObject CreateNullObject(string _name)
        {
            GameObject obj = new GameObject(_name);
            dynamicAddObject.Add(obj);
            return obj;
        }

        public GameObject CreateNullObject<T>(string _name)
        {
            Type type = typeof(T);
            GameObject obj = new GameObject(_name);
            Component component = obj.AddComponent(type);
            dynamicAddObject.Add(obj);
            return obj;
        }

        public GameObject CreateObject(string _type, string _path = null)
        {
            // Type.GetType needs an assembly-qualified name for types outside the executing
            // assembly and mscorlib; an unresolved name makes this return null.
            Type type = Type.GetType(_type);
            if (type == null)
            {
                return null;
            }
            GameObject obj = CreateObject(type, _path);
            return obj;
        }

        public GameObject CreateObject(Type _type, string _path = null)
        {
            GameObject obj = null;
            // A null path creates an empty object named after the type; for example,
            // CreateObject<Rigidbody>() gives "GameObject:UnityEngine.Rigidbody". An empty path
            // returns null and tracks nothing. Any other path is loaded through
            // resLoad.LoadGameObject, and the component is added only when it is missing.
            if (_path == null)
            {
                obj = new GameObject("GameObject:" + _type.ToString());
                Component component = obj.AddComponent(_type);
                dynamicAddObject.Add(obj);
                return obj;
            }

            if (string.IsNullOrEmpty(_path))
            {
                return null;
            }

            obj = resLoad.LoadGameObject(_path);
            if (obj != null)
            {
                if (obj.GetComponent(_type) == null)
                {
                    Component component = obj.AddComponent(_type);
                }
            }
            dynamicAddObject.Add(obj);
            return obj;
        }

        public GameObject CreateObject<T>(string _path = null)
        {
            Type type = typeof(T);
            GameObject obj = CreateObject(type, _path);
            return obj;
        }

        protected IEnumerator LoadBundles(params string[] _names)
        {
            yield return resLoad.LoadAssetBundles(_names,OnProgress);

        }

        protected void UnloadBundles()
        {
            // Removes every bundle held by resLoad, not only those this scene loaded.
            resLoad.RemoveAllAssetBundle();
        }
        
    }
}

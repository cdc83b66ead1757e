/*
 * Loads Unity assets from Resources folders by path and can keep each loaded object in a
 * path-keyed table, so later loads of that path skip Resources.Load. LoadAsset and LoadAssetOnly
 * both get the prefab through LoadResource and then instantiate it. LoadAsset makes a new copy on
 * each call, while LoadAssetOnly hands back the instance it stored for the path until that
 * instance is destroyed. The table is created in Awake, so loads must come after Awake has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 资源加载
    /// 因为多个地方都需要用到基础资源，所以有地方调用Resources.Load()后，会缓存起来一份
    /// 同样的路径，第二次调用Resources.Load()时，会使用缓存，不会调动硬盘读取。
    /// 我们希望我们在外部决定是否使用缓存。
    /// </summary>
    [MonoSingletonPath("资源加载管理器")]
    public class ResManager : MonoSingleton<ResManager>
    {
        private Hashtable resCache;

        private Dictionary<string, GameObject> assetCache = new Dictionary<string, GameObject>();

        private void Awake()
        {
            resCache = new Hashtable();
        }

        /// <summary>
        /// 加载资源，_isCache标志了资源是否本地缓存
        /// </summary>
        public T LoadResource<T>(string path, bool _isCache = false) where T : UnityEngine.Object
        {
            // A cache hit returns at once, even if _isCache is false on this call; if the cached
            // object is not a T, the as cast yields null.
            if (resCache.Contains(path))
            {
                return resCache[path] as T;
            }
            // 可以直接Resources.Load, 加载在Resources目录下的资源
            T t = Resources.Load<T>(path);
            if (t == null)
            {
                Debug.LogWarning(GetType() + " 没有找到：" + path);
            }
            else if (_isCache)
            {
                // Only non-null results are stored, and Contains was checked above, so Add never
                // meets a duplicate key here.
                resCache.Add(path, t);
            }
            return t;
        }

        public GameObject LoadAsset(string path, bool _isCache = false)
        {
            Debug.Log(path);
            GameObject prefab = LoadResource<GameObject>(path, _isCache);
            GameObject t = prefab == null ? null : GameObject.Instantiate(prefab);
            if (t == null)
            {
                Debug.LogError(GetType() + " 没有找到：" + path);
                return null;
            }
            return t;
        }

        public GameObject LoadAssetOnly(string path, bool _isCache = false)
        {
            // Returns the same instance for a path on every call while that instance exists.
            // Instances are always stored here, whatever _isCache is.
            if (assetCache.ContainsKey(path) && assetCache[path] != null)
            {
                return assetCache[path];
            }
            GameObject prefab = LoadResource<GameObject>(path, _isCache);
            GameObject t = prefab == null ? null : GameObject.Instantiate(prefab);
            if (t == null)
            {
                Debug.LogError(GetType() + " 没有找到：" + path);
                return null;
            }
            // The indexer overwrites an entry whose instance was destroyed, since Unity's != null
            // check treats destroyed objects as null.
            assetCache[path] = t;
            return t;
        }
    }
}

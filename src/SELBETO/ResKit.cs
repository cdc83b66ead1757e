/*
 * Static entry point that loads assets only from Resources, with LoadGameObject returning a fresh
 * instance of the loaded prefab on each call.
 */
using SELBETO;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 作为资源管理的入口
    /// </summary>
    public class ResKit
    {

        public static T LoadAsset<T>(string _path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(_path);
        }

        /// <summary>
        /// 用于加载预设，进度条页面简单，直接从Resource进行加载，很多时候，可以直接用该API，因服装预设很大，可以考虑Asset优化
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public static GameObject LoadGameObject(string _path)
        {
            // Each call creates a new instance, and none are cached.
            return GameObject.Instantiate(LoadAsset<GameObject>(_path));
        }
    }
}

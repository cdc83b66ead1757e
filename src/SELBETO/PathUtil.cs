using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 路径工具；返回的路径以“/”结尾，后面可直接接文件名
    /// </summary>
    public static class PathUtil
    {
        /// <summary>
        /// StreamingAssets 路径
        /// </summary>
        public static string GetStreamingAssetsPath()
        {
            return Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// 可写路径
        /// </summary>
        public static string GetWritePath()
        {
            return Application.persistentDataPath + "/";
        }
    }
}

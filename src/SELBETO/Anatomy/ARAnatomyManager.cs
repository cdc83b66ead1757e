/*
 * Adds a guarded load extension to AnatomyManager, using two static fields shared by all callers
 * to remember the last requested bundle path and whether a load is in progress.
 */
using UnityEngine;
using System;

namespace SELBETO.Anatomy
{
    public static class ARAnatomyManager
    {
        public static string currentBundlePath;
        /// <summary>
        /// Set before a load starts and cleared by the completion callback; while it is true,
        /// further requests are dropped.
        /// </summary>
        static bool isLoading;

        public static void LoadModle(this AnatomyManager anatomyMgr, string _bundleID, Action _action = null)
        {
            if (!System.IO.Directory.Exists(_bundleID))
            {
                Debug.LogWarningFormat("资源路径不存在:{0}", _bundleID);
                return;
            }
            Debug.LogFormat("<color=#00ff00>requestLoad isLoading=></color> {0}", isLoading);
            if (isLoading)
            {
                return;
            }
            // Requesting the loaded path again sets isLoading while the callback runs, then clears
            // it.
            if (string.Compare(_bundleID, currentBundlePath) == 0)
            {
                Debug.LogFormat("<color=#00ff00>requestLoad reloadSameBundle currentBundlePath=></color> {0}", currentBundlePath);
                isLoading = true;
                if (_action != null)
                {
                    _action();
                }
                isLoading = false;
            }
            else
            {
                // For a different path, the path is recorded before loading and a flag-clearing
                // delegate is appended, so it runs after the caller's action in the combined
                // delegate passed to Load.
                currentBundlePath = _bundleID;
                isLoading = true;
                _action += () => { isLoading = false;Debug.LogFormat("<color=#00ff00>  <回调> isLoading=></color> {0}",(isLoading==false)); };
                anatomyMgr.Load(_bundleID, _action);
            }
        }
    }
}

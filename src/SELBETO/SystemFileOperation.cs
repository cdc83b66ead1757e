/*
 * Reads text files whose paths are resolved against mRootPath from AbstractFileOperation. ReadFile
 * reads synchronously through FileUtil. ReadFileAsyn loads through WWW as a coroutine and passes
 * the text to the callback, or null on error. Both methods strip trailing slashes from mRootPath
 * and store the result back in the field, so the shared root stays normalized after the first
 * call.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 系统文件操作
    /// </summary>
    public class SystemFileOperation : AbstractFileOperation
    {
        public SystemFileOperation(string _rootPath) : base(_rootPath)
        {
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        public override string ReadFile(string _path)
        {
            using (var pPath = new PString())
            {
                if (!string.IsNullOrEmpty(mRootPath))
                {
                    // Trimming is written back to the field: a root of "data//" becomes "data" for
                    // good, and exactly one "/" is then appended.
                    mRootPath = mRootPath.TrimEnd('/');
                    pPath.Add(mRootPath).Add("/");
                }

                pPath.Add(_path);
                return FileUtil.ReadFile(pPath.ToString());
            }
        }

        /// <summary>
        /// 读取文件异步
        /// </summary>
        public override IEnumerator ReadFileAsyn(string _path, Action<string> _result)
        {
            using (var pPath = new PString())
            {
                if (!string.IsNullOrEmpty(mRootPath))
                {
                    mRootPath = mRootPath.TrimEnd('/');
                    pPath.Add(mRootPath).Add("/");
                }

                // Unlike ReadFile, this strips leading slashes from _path when a root is set, so
                // "/a.txt" with root "data" becomes "data/a.txt".
                if (!string.IsNullOrEmpty(mRootPath)) _path = _path.TrimStart('/');
                pPath.Add(_path);
                var pFullPath = pPath.Value;
                var pLoader = new WWW(pFullPath);
                yield return pLoader;

                if (_result != null)
                {
                    if (string.IsNullOrEmpty(pLoader.error))
                    {
                        _result.Invoke(pLoader.text);
                    }
                    else
                    {
                        // On error the method logs both the error and the path, then passes null,
                        // so callers must treat null as failure.
                        Debug.LogWarning("*******" + pLoader.error);
                        Debug.LogWarning("*******" + pFullPath);
                        _result.Invoke(null);
                    }
                }

                // The loader is disposed only when the coroutine runs to this point, even if no
                // callback was supplied.
                pLoader.Dispose();
                pLoader = null;
            }
        }
    }
}

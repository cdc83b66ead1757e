/*
 * Runs a version check as a coroutine, so it must be started with StartCoroutine. It reads a JSON
 * AppVirsion record from the working directory, fetches a file of the same name under that
 * record's ServerPath, and compares the two Virsion strings. An unreadable server record, a failed
 * download or matching versions pass the local AssetPath to the callback. Differing versions open
 * a message box: its first action starts the updater and quits, and its second passes the server's
 * AssetPath. When the local file cannot be read or parsed, the callback is not invoked at all.
 */
using System.Collections;
using System.Diagnostics;
using System;
using UnityEngine;
using Loxodon.Framework.Asynchronous;
using Loxodon.Framework.Contexts;
using DemoSubPackage.Example1;

namespace SELBETO
{
    /// <summary>
    /// The shape of the version JSON. JsonUtility fills these public fields by name, so the JSON
    /// keys must match them exactly, with these spellings. ServerPath is the folder against which
    /// both the remote record and UpdateFile are resolved.
    /// </summary>
    [Serializable]
    public class AppVirsion
    {
        public string Virsion;
        public string ServerPath;
        public string UpdateFile;
        public string AssetPath;
    }

    public class AutoUpdate
    {
        /// <summary>
        /// Holds the local record once CheckVirsion parses it. It is null when that JSON yields
        /// nothing.
        /// </summary>
        public AppVirsion appVirsion;

        /// <summary>
        /// _aciton receives an asset folder path. It may be null, because every call site checks it
        /// first.
        /// </summary>
        public IEnumerator CheckVirsion(Action<string> _aciton)
        {
            // The local record is looked up in the process's current working directory, not in
            // Unity's data folder, so the folder the program is launched from matters.
            string local_AutoUpdateXmlPath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "shijieditu.json");
            UnityEngine.Debug.Log("旧版本路径：" + local_AutoUpdateXmlPath);
            WWW local_Www = new WWW(local_AutoUpdateXmlPath);

            // Suspends until the read finishes. A null error is the only success test made.
            yield return local_Www;
            using (local_Www)
            {
                if (local_Www.error == null)
                {
                    string local_Json = local_Www.text;

                    appVirsion = JsonUtility.FromJson<AppVirsion>(local_Json);
                    if (appVirsion == null)
                    {
                        string log = "自动升级:获取旧版本信息出错！可能历史版本未发布升级包！";
                        UnityEngine.Debug.Log(log);
                    }
                    else
                    {
                        local_Www.Dispose();
                        local_Www = null;

                        // The remote record has the same file name, joined onto the local record's
                        // ServerPath with Path.Combine.
                        string path = System.IO.Path.Combine(appVirsion.ServerPath, "shijieditu.json");
                        UnityEngine.Debug.Log("新版本路径：" + path);
                        local_Www = new WWW(path);
                        yield return local_Www;
                        using (local_Www)
                        {
                            if (local_Www.error == null)
                            {
                                string server_Json = local_Www.text;

                                AppVirsion serverAppVirsion = JsonUtility.FromJson<AppVirsion>(server_Json);
                                if (serverAppVirsion == null)
                                {
                                    string log = "自动升级:获取新版本信息出错！可能服务器端多个人在使用或上次程序异常退出未修改服务器配置文件！";
                                    UnityEngine.Debug.Log(log);
                                    if (_aciton != null)
                                    {
                                        _aciton(appVirsion.AssetPath);
                                    }
                                }
                                else
                                {
                                    // This is an exact, case-sensitive ordinal comparison with no
                                    // ordering. "1.2" and "1.2.0" count as different, and an older
                                    // server version also opens the update prompt.
                                    if (string.Equals(serverAppVirsion.Virsion, appVirsion.Virsion))
                                    {
                                        string log = "自动升级:获取新版本与本地版相同，不进行升级！";
                                        UnityEngine.Debug.Log(log);
                                        if (_aciton != null)
                                        {
                                            _aciton(appVirsion.AssetPath);
                                        }
                                    }
                                    else
                                    {
                                        // The first action launches shijieditu.exe from the
                                        // working directory with ServerPath joined to UpdateFile
                                        // as its only argument. The second action carries on with
                                        // the server record's AssetPath.
                                        MessageData<object, Action, Action> messageData = new MessageData<object, Action, Action>("提示", () =>
                                        {
                                            string uploadExeyu = System.IO.Path.Combine(System.Environment.CurrentDirectory, "shijieditu.exe");
                                            UnityEngine.Debug.Log("读取更新程序路径：" + uploadExeyu);
                                            string xmlPath = System.IO.Path.Combine(serverAppVirsion.ServerPath, serverAppVirsion.UpdateFile);
                                            UnityEngine.Debug.Log("读取升级说明文件路径：" + xmlPath);
                                            // Application.Quit follows straight away and does not
                                            // wait for the started process.
                                            Process proces = Process.Start(uploadExeyu, xmlPath);
                                            Application.Quit();
                                        }, () =>
                                        {
                                            if (_aciton != null)
                                            {
                                                // Declining the update uses the server's AssetPath,
                                                // unlike every other fallback in this method.
                                                _aciton(serverAppVirsion.AssetPath);
                                            }
                                        });
                                        UIManager.Instance.ShowUIView<MessageBoxWinow>(messageData);
                                    }
                                }
                            }
                            else
                            {
                                // A failed remote download still lets the program continue with
                                // the local AssetPath.
                                string log = "自动升级:请确认程序节点路径，可能路径配置错误或者没有网络和服务器！";
                                UnityEngine.Debug.Log(log);
                                if (_aciton != null)
                                {
                                    _aciton(appVirsion.AssetPath);
                                }
                            }
                        }
                    }
                }
                else
                {
                    string log = "自动升级:获取本地版本信息出错！可能更新路径配置错误！";
                    UnityEngine.Debug.Log(log);
                }
            }
        }
    }
}

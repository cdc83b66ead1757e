/*
 * Scrambles every file in a chosen folder and writes the results to a sibling folder. One of three
 * on-screen buttons picks the asset type and calls StartSetAsset, which asks Open for a folder. It
 * then starts a coroutine that reads each top-level file and hands its bytes to the byte-level
 * WriteAsset. That method XORs bytes with the key in a way that depends on the type, turning audio
 * into Base64 text first, and saves the result under the same file name in a folder named after
 * the source with "_Encry" appended.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace SELBETO
{
    public class ModelAssetEncry : MonoBehaviour
    {

        /// <summary>
        /// Selects which transform WriteAsset applies. The OnGUI buttons set it just before each
        /// run.
        /// </summary>
        private enum ASSETTYPE
        {
            video, audio, pic
        }
        private ASSETTYPE aSSETTYPE = ASSETTYPE.video;
        private string key = "YOUR_ASSET_KEY";
        /// <summary>
        /// The folder being processed, set by StartSetAsset. WriteAsset derives the output folder
        /// from it.
        /// </summary>
        private string encryPath;
        /// <summary>
        /// The UTF-8 bytes of key, filled in Start. WriteAsset uses them as the XOR key.
        /// </summary>
        private byte[] keyByte;

        void Start()
        {
            this.keyByte = System.Text.Encoding.UTF8.GetBytes(this.key);
        }

        /// <summary>
        /// 加密 并上传资源
        /// </summary>
        void StartSetAsset()
        {
            string _ExtensionName = Open();
            if (string.IsNullOrEmpty(_ExtensionName))
            {
                return;
            }

            this.encryPath = _ExtensionName;
            // GetFiles lists only the folder's own files, not those in subfolders.
            FileInfo[] ds = new DirectoryInfo(_ExtensionName).GetFiles();
            StartCoroutine(this.WriteAsset(ds));
        }

        System.Collections.IEnumerator WriteAsset(FileInfo[] infos)
        {
            UnityEngine.Debug.Log(infos.Length);
            for (int i = 0; i < infos.Length; i++)
            {
                var path = infos[i].FullName;
                // Each file is read through WWW using a file URI built from its full path, which
                // yields the raw bytes.
                var www = new WWW(new Uri(path).AbsoluteUri);
                yield return www;
                if (www.error == null)
                {
                    UnityEngine.Debug.Log(path);
                    var assetBytes = www.bytes;
                    WriteAsset(assetBytes, infos[i].Name);
                    // Pauses 0.2 s after each written file. A failed read moves straight on to the
                    // next file.
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    UnityEngine.Debug.Log("WWW ERROR:" + path);
                }

                path = null;
                www = null;
            }
        }

        /// <summary>
        /// Changes assetBytes in place, or replaces it for audio, then writes it out. The inner
        /// loop XORs the same byte with every key byte, so with key length k only offsets 0, k, 2k
        /// and so on change, each by all key bytes combined. For example, with k = 4 a 10-byte
        /// picture has bytes 0, 4 and 8 changed.
        /// </summary>
        private void WriteAsset(byte[] assetBytes, string fileName)
        {
            var key = this.keyByte;

            if (this.aSSETTYPE == ASSETTYPE.pic) //图片加密，全部字节
            {
                //所有byte 加密 

                for (var i = 0; i < assetBytes.Length; i += key.Length)
                {
                    for (var j = 0; j < key.Length; j++)
                    {
                        assetBytes[i] = (byte)(assetBytes[i] ^ key[j]);
                    }
                }
            }
            else if (this.aSSETTYPE == ASSETTYPE.video) //视频加密，前1024字节
            {
                // Only the first 1024 bytes are covered. A 3000-byte video with a 4-byte key has
                // offsets 0, 4 and so on up to 1020 changed.
                var copyLen = assetBytes.Length < 1024 ? assetBytes.Length : 1024;
                UnityEngine.Debug.LogFormat("fileName:{0} encry length{1}", fileName, copyLen);
                for (var i = 0; i < copyLen; i += key.Length)
                {
                    for (var j = 0; j < key.Length; j++)
                    {
                        assetBytes[i] = (byte)(assetBytes[i] ^ key[j]);
                    }
                }
            }
            else
            {
                // Audio is first turned into Base64 text, which grows it by a third, so 3000 bytes
                // become 4000. The first 1024 bytes of that text are then XORed the same way as
                // video.
                assetBytes = System.Text.Encoding.UTF8.GetBytes(System.Convert.ToBase64String(assetBytes));

                int copyLen = assetBytes.Length < 1024 ? assetBytes.Length : 1024;
                UnityEngine.Debug.LogFormat("fileName:{0} encry length{1}", fileName, copyLen);
                for (int i = 0; i < copyLen; i += key.Length)
                {
                    for (int j = 0; j < key.Length; j++)
                    {
                        assetBytes[i] = (byte)(assetBytes[i] ^ key[j]);
                    }
                }
            }

            // Output goes beside the source folder, so a folder named clips gets clips_Encry next
            // to it. Files with the same name already there are overwritten.
            var tempPath = Path.Combine(Path.GetDirectoryName(encryPath), Path.GetFileName(encryPath) + "_Encry");

            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }

            UnityEngine.Debug.Log("加密文件夹路径" + tempPath);

            UnityEngine.Debug.Log("加密文件路径" + fileName);

            File.WriteAllBytes(Path.Combine(tempPath, fileName), assetBytes);
        }



        #region 
        /// <summary>
        /// ZipUtils.Open is called with the last used folder, or StreamingAssets the first time,
        /// and "*". The path it returns has backslashes turned into slashes and is cut at its last
        /// slash, so C:\a\b\x.mp4 becomes C:/a/b, the folder that gets processed. That folder's
        /// parent is saved to PlayerPrefs as the next starting folder. A null or empty result is
        /// returned as it is, and StartSetAsset then stops.
        /// </summary>
        private string Open()
        {
            string path = PlayerPrefs.GetString("SelectPath");


            if (string.IsNullOrEmpty(path))
            {
                path = UnityEngine.Application.streamingAssetsPath;
            }

            string _Directory = ZipUtils.Open(path, "*");
            if (!string.IsNullOrEmpty(_Directory))
            {
                _Directory = _Directory.Replace("\\", "/");
                _Directory = _Directory.Substring(0, _Directory.LastIndexOf("/"));

                UnityEngine.Debug.Log("最终处理文件夹路径=" + _Directory);
                if (path != Path.GetDirectoryName(_Directory))
                {
                    PlayerPrefs.SetString("SelectPath", Path.GetDirectoryName(_Directory));
                }
            }

            return _Directory;
        }
        #endregion
        /// <summary>
        /// Three buttons along the bottom-right edge, 90 pixels apart. WriteAsset reads aSSETTYPE
        /// again for each file, so pressing another button during a run changes how the remaining
        /// files are treated.
        /// </summary>
        private void OnGUI()
        {
            if (GUI.Button(new Rect(Screen.width - 300, Screen.height - 40, 80, 35), "视频加密"))
            {
                this.aSSETTYPE = ASSETTYPE.video;
                StartSetAsset();

            }
            if (GUI.Button(new Rect(Screen.width - 210, Screen.height - 40, 80, 35), "音频加密"))
            {
                this.aSSETTYPE = ASSETTYPE.audio;
                StartSetAsset();
            }

            if (GUI.Button(new Rect(Screen.width - 120, Screen.height - 40, 80, 35), "图片加密"))
            {
                this.aSSETTYPE = ASSETTYPE.pic;
                StartSetAsset();
            }
        }
    }
}

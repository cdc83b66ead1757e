/*
 * Packs model folders into a zip and unpacks a chosen zip through ZipUtils, keeping progress, the
 * current entry name and result paths for a UI to poll. The constructor hooks ZipUtils' static
 * progress events and completion actions: progress handlers update saveProcess and decompProcess,
 * and completion sets loadZipTempPath or zipSuccess. For packing, GetZipList scans a root folder
 * and optional child folders into two lists. CompressMulti then checks those entries against
 * required names that Init loads from a text file in StreamingAssets, and refuses to pack if any
 * is missing. For unpacking, SelectUnzipFile picks the archive and Decompression extracts it to
 * the temporary cache folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using UnityEngine;

namespace SELBETO
{
    public class AssetZipMgr : IZIP
    {
        //压缩进度
        private float saveProcess = 0;
        //解压进度
        private float decompProcess = 0;
        //当前压缩、解压文件名称，进度条显示
        private string zipFileName = null;
        //单次压缩一个文件。临时解压路径
        private string loadZipTempPath = null;
        //压缩路径
        private string zipPath = null;
        //是否压缩多个模型成功
        private bool zipSuccess = false;
        //解压路径
        private string strUnZipPath = null;

        //压缩文件夹信息列表
        private List<ZipFileInfo> fileNameList = new List<ZipFileInfo>();

        /// <summary>
        /// Entries found under the child folders passed to GetZipList; handed to
        /// ZipUtils.CompressMulti with fileNameList but never tested by CheckBaseFileExist.
        /// </summary>
        private List<ZipFileInfo> fileNameChildList = new List<ZipFileInfo>();

        private List<string> testlist = new List<string>();

        /// <summary>
        /// Keys are required paths read from the base file, lowercased and trimmed; a value turns
        /// true once CheckBaseFileExist finds a matching packed entry, and NullFileName reports the
        /// keys still false.
        /// </summary>
        private Dictionary<string, bool> baseFileList = new Dictionary<string, bool>();

        public AssetZipMgr()
        {
            Clear();
            Debug.Log("AssetZipMgr构造");
            // Progress handlers are added to the events with +=, while the two completion actions
            // are assigned with =, so a later AssetZipMgr replaces the completion callbacks of an
            // earlier one.
            ZipUtils.SaveProgress += zipProgress;
            ZipUtils.ExtractProgress += ExtractProgress;
            ZipUtils.DecompressionSuccessAction = LoadZip;
            ZipUtils.CompressMultiSuccessAction = ZipSuccess;
        }

        /// <summary>
        /// Progress values are whole percentages from 0 to 100 stored in a float; see zipProgress
        /// and ExtractProgress for how they are computed.
        /// </summary>
        public float GetSaveProcess
        {
            get
            {
                return saveProcess;
            }
        }

        public float GetDecompProcess
        {
            get
            {
                return decompProcess;
            }
        }

        /// <summary>
        /// Name of the archive entry last reported by a progress event; set to null when a new pack
        /// or unpack starts.
        /// </summary>
        public string GetCurZipFileName
        {
            get
            {
                return zipFileName;
            }
        }

        /// <summary>
        /// Set by LoadZip when ZipUtils reports that extraction finished; a caller polls it to
        /// learn where the unpacked content is.
        /// </summary>
        public string LoadZipTempPath
        {
            get
            {
                return loadZipTempPath;
            }

            set
            {
                loadZipTempPath = value;
            }
        }

        public string ZipPath
        {
            get
            {
                return zipPath;
            }

            set
            {
                zipPath = value;
            }
        }

        /// <summary>
        /// Only ZipSuccess sets this to true and nothing here sets it back, so a caller resets it
        /// through the setter before the next pack.
        /// </summary>
        public bool CompressMultiSuccess
        {
            get
            {
                return zipSuccess;
            }

            set
            {
                zipSuccess = value;
            }
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the object; it empties the scanned lists and
        /// detaches the two progress handlers from the static events.
        /// </summary>
        ~AssetZipMgr()
        {
            Clear();
            Debug.Log("AssetZipMgr析构");
            ZipUtils.SaveProgress -= zipProgress;
            ZipUtils.ExtractProgress -= ExtractProgress;
        }

        /// <summary>
        /// Must run before CompressMulti, because the required-file check knows only the keys
        /// loaded here.
        /// </summary>
        public void Init()
        {
            //初始化baseFile列表
            InitBaseFileList();
        }

        //选择压缩文件夹
        public string SelectZipFolder()
        {
            string path = PlayerPrefs.GetString("selectZipFolder");
            if (path == null)
            {
                path = Application.streamingAssetsPath;
            }

            // Opens a file dialog at path with a filter for *.zip files; the result is the chosen
            // file path, or empty or null when nothing is chosen.
            string browsePath = ZipUtils.Open(path, "输出文件名称\0*.zip\0\0");

            //将\替换成/
            if (!string.IsNullOrEmpty(browsePath))
            {
                browsePath = browsePath.Replace("\\".ToString(), "/");
                // Drops the file name, so the method returns the folder holding the chosen
                // archive, e.g. "C:\a\b\out.zip" becomes "C:/a/b".
                browsePath = browsePath.Substring(0, browsePath.LastIndexOf("/"));
                Debug.Log("文件选择路径" + browsePath);
                // The stored value is the parent of the chosen folder, e.g. "C:/a" for
                // "C:/a/b/out.zip".
                if (path != Path.GetDirectoryName(browsePath))
                {
                    PlayerPrefs.SetString("selectZipFolder", Path.GetDirectoryName(browsePath));
                }
            }

            return browsePath;
        }

        //压缩多个文件
        public void CompressMulti()
        {
            // Found entries are flagged first, so NullFileName reports only the keys still
            // unmatched; a non-null result aborts packing and shows those names in a UI message.
            CheckBaseFileExist();
            string fileName = NullFileName();
            if (fileName != null)
            {
                ManagerCenter.Dispatch(AreaCode.AtatomyScenes, MessageType.ShowUI, new MessageData<object, object>("缺少基本模型文件：", fileName));
                Debug.LogError("缺少基本模型文件：" + fileName);
                return;
            }

            zipFileName = null;

            // With OutPath "D:/out" and zipPath "C:/a/model.zip" the archive goes to
            // "D:/out/model.zip"; with no OutPath, ZipPath is used as it was set.
            string path = PlayerPrefs.GetString("OutPath");

            Debug.Log("选择的文件夹" + path);
            if (string.IsNullOrEmpty(path))
            {
                Debug.Log("路径为空" + Path.GetDirectoryName(ZipPath));
            }
            else
            {
                ZipPath =  Path.Combine(path, Path.GetFileName(zipPath));
            }
            Debug.Log("最终的zip路径" + Path.GetDirectoryName(ZipPath));

            // Completion arrives through ZipSuccess, which sets CompressMultiSuccess, and progress
            // through zipProgress.
            ZipUtils.CompressMulti(fileNameList, fileNameChildList, ZipPath, true);
        }

        //选择解压文件
        public string SelectUnzipFile()
        {
            // The stored preference is the folder of the last chosen archive, used as the dialog's
            // starting folder.
            strUnZipPath = PlayerPrefs.GetString("UnZipPath");
            if (strUnZipPath == null || strUnZipPath=="")
            {
                strUnZipPath = Application.streamingAssetsPath;
            }
            string path = ZipUtils.Open(strUnZipPath, "输出文件名称\0*.zip\0\0");

            //将\替换成/
            if (!string.IsNullOrEmpty(path))
            {
                path = path.Replace("\\".ToString(), "/");

                // strUnZipPath keeps the full archive path for Decompression, while only its
                // folder is saved for the next dialog.
                strUnZipPath = path;
                path = path.Substring(0, path.LastIndexOf("/"));
                Debug.Log("文件选择路径" + strUnZipPath);
                PlayerPrefs.SetString("UnZipPath", path);

            }
            else
            {
                // If the dialog is cancelled this still returns the previous path or the fallback
                // folder, not null, while Decompression then skips extraction.
                string lastPath = strUnZipPath;
                strUnZipPath = null;
                return lastPath;
            }

            return strUnZipPath;
        }

        //解压文件
        public void Decompression()
        {
            zipFileName = null;
            // strUnZipPath is null until a zip file is chosen in SelectUnzipFile, and is reset to
            // null when its dialog is cancelled.
            if (strUnZipPath != null)
            {
                // The path ZipUtils reports once extraction is done arrives through LoadZip.
                string folderPath = Application.temporaryCachePath;

                Debug.Log("解压路径: " + strUnZipPath);

                ZipUtils.Decompression(strUnZipPath, folderPath, true);
            }
        }

        //遍历文件夹，以及子文件存储到列表
        void GetFileInfos(string rootPath, string parentFoldName, List<ZipFileInfo> _fileNameList)
        {
            // Scans one level only; each file directly in rootPath becomes an entry holding its
            // full path, rootPath and the given folder label.
            DirectoryInfo theFolder = new DirectoryInfo(rootPath);

            FileInfo[] fileInfo = theFolder.GetFiles();

            for (int i = 0; i < fileInfo.Length; i++)
            {
                Debug.Log("压缩文件名----------：" + fileInfo[i].FullName);

                ZipFileInfo zipInfo = new ZipFileInfo(fileInfo[i].FullName, rootPath, parentFoldName);

                _fileNameList.Add(zipInfo);
            }

            //遍历文件夹
            DirectoryInfo[] dirInfo = theFolder.GetDirectories();
            // Each direct subfolder becomes a single entry for the whole folder, but only when it
            // has files directly inside it and no subfolder of its own name, e.g. "root/skin" is
            // skipped if "root/skin/skin" exists.
            for (int i = 0; i < dirInfo.Length; i++)
            {
                if (!Directory.Exists(dirInfo[i].FullName + "/" + dirInfo[i].Name))
                {
                    FileInfo[] zipFolder = dirInfo[i].GetFiles();

                    if (zipFolder != null && zipFolder.Length > 0)
                    {
                        ZipFileInfo zipInfo = new ZipFileInfo(dirInfo[i].FullName, rootPath, parentFoldName);
                        _fileNameList.Add(zipInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 获得文件信息集合
        /// </summary>
        /// <returns>The file list.</returns>
        public List<ZipFileInfo> GetZipFileList()
        {
            // Returns the same list instance that GetZipList fills and Clear empties.
            return fileNameList;
        }

        //压缩进度
        private void zipProgress(object sender, SaveProgressEventArgs e)
        {
            // Converts bytes to a whole percent with long integer division, e.g. 250 of 1000 bytes
            // gives 25000 / 1000 = 25; events with no total yet are ignored, so the percent and
            // entry name keep their last values.
            long total = e.TotalBytesToTransfer;

            long process = e.BytesTransferred * 100;

            if (total != 0)
            {
                saveProcess = (int)(process / total);
                zipFileName = e.CurrentEntry.FileName;
            }
        }

        //解压进度
        private void ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            long total = e.TotalBytesToTransfer;

            long process = e.BytesTransferred * 100;

            if (total != 0)
            {
                // Same calculation as zipProgress, and each update is also logged.
                decompProcess = (int)(process / total);
                zipFileName = e.CurrentEntry.FileName;

                Debug.Log(zipFileName+ " 解压进度" + decompProcess);
            }
        }

        //加载ZIP包成功的回调
        private void LoadZip(string path)
        {
            loadZipTempPath = path;
        }

        //压缩是否成功回调
        private void ZipSuccess(string zipPath)
        {
            zipSuccess = true;
        }

        /// <summary>
        /// The root folder's own name labels its entries; each child item supplies the folder to
        /// scan (parentPath) and its label (parentFoldName). Results are appended to the member
        /// lists, so Clear must run before a rescan to avoid repeated entries. Only the root list
        /// is returned.
        /// </summary>
        public List<ZipFileInfo> GetZipList(string path, List<ZipFileInfo> childPath = null)
        {
            Debug.Log(childPath != null ? childPath.Count : 0);
            Debug.Log("完整路径" + path);
            Debug.Log("文件名称" + Path.GetFileName(path));
            GetFileInfos(path, Path.GetFileName(path), fileNameList);
            if (childPath != null)
            {
                for (int i = 0; i < childPath.Count; i++)
                {
                    GetFileInfos(childPath[i].parentPath, childPath[i].parentFoldName, fileNameChildList);
                }
            }

            return fileNameList;

        }

        //初始化baseFile列表
        private void InitBaseFileList()
        {
            string path = Application.streamingAssetsPath + AtatomyHCV.BaseFilePath;

            // On first run the file is created and the method returns with the list untouched,
            // which is empty at that point, so nothing is required.
            if (!File.Exists(path))
            {
                FileUtil.CreateFile(path);
                return;
            }

            //读取文件
            string fileString = FileUtil.ReadFileNoCompress(path);
            Debug.Log("baseFile 读取出来的结果为" + fileString);

            if (fileString != null)
            {
                baseFileList.Clear();

                // Each non-empty line becomes one key, lowercased and trimmed so a trailing
                // carriage return is dropped; a repeated line makes Dictionary.Add throw.
                string[] stringArray = fileString.Split('\n');

                for (int i = 0; i < stringArray.Length; i++)
                {
                    if (stringArray[i] != null && stringArray[i] != "")
                    {
                        baseFileList.Add(stringArray[i].ToLower().Trim(), false);
                    }
                }
            }

        }

        //是否有基本模型文件缺失
        private string NullFileName()
        {
            // Returns null when every flag is true or the list is empty; otherwise it returns each
            // missing key followed by two spaces, e.g. "k1  k2  ".
            string lostName = null;
            foreach (KeyValuePair<string, bool> pair in baseFileList)
            {
                if (!pair.Value)
                {
                    lostName += pair.Key + "  ";
                }

            }
            return lostName;
        }


        //检查baseFile是否存在
        private void CheckBaseFileExist()
        {
            // Each scanned root entry is tested against every key. A key matches when the entry's
            // lowercased path with forward slashes contains it. Otherwise a key with slashes is
            // split, and if the entry contains the first segment, the rest is looked up as a file
            // under the entry: key "heart/mesh/a.obj" with entry "c:/m/heart" checks
            // "c:/m/heart/mesh/a.obj".
            for (int i = 0; i < fileNameList.Count; i++)
            {
                // A copy is walked, so a flag can be set and the entry still checked against the
                // remaining keys.
                foreach (KeyValuePair<string, bool> pair in new List<KeyValuePair<string, bool>>(baseFileList))
                {
                    var fileName = fileNameList[i].name.ToLower();
                    fileName = fileName.Replace("\\".ToString(), "/");
                    if (fileName.Contains(pair.Key))
                    {
                        baseFileList[pair.Key] = true;
                        continue;
                    }
                    var array = pair.Key.Split('/');

                    if (array.Length > 1)
                    {
                        if (fileName.Contains(array[0]))
                        {
                            string tempK = array[1];
                            for (int j = 2; j < array.Length; j++)
                            {
                                tempK += "/" + array[j];
                            }

                            if (File.Exists(Path.Combine(fileName, tempK)))
                            {
                                baseFileList[pair.Key] = true;
                                continue;
                            }
                            else
                            {
                                Debug.Log("不包含的地址：" + Path.Combine(fileName, tempK));
                                // Moves on to check this entry against the remaining keys.
                                continue;
                            }

                        }
                    }
                }

            }

        }

        //清空
        public void Clear()
        {
            // Empties only the scanned lists; the required-file flags, progress values and paths
            // keep their values.
            fileNameList.Clear();
            fileNameChildList.Clear();
        }

    }

    //封装一个文件夹类
    public class ZipFileInfo
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string name;
        /// <summary>
        /// 文件的父路径
        /// </summary>
        public string parentPath;
        /// <summary>
        /// 文件父文件夹名称
        /// </summary>
        public string parentFoldName;

        /// <summary>
        /// name holds a full path, either to a file or to a folder that GetFileInfos takes as a
        /// whole.
        /// </summary>
        public ZipFileInfo(string _name, string _parentPath, string _parentFoldName)
        {
            name = _name;
            parentPath = _parentPath;
            parentFoldName = _parentFoldName;
        }
    }
}

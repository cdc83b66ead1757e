/*
 * Wraps the Ionic.Zip library for four jobs: single-entry compression in memory, packing lists of
 * files and folders into one archive in the background, extracting an archive in the background,
 * and showing native Windows open and save dialogs. The stream helpers always return a
 * MemoryStream, which stays empty when the input is null or an error is swallowed. CompressMulti
 * and Decompression start a BackgroundWorker and return true once it is queued. Their results
 * arrive through the static success callbacks, which run on the worker thread, while the static
 * progress events are attached to each archive's own progress events.
 */
using Ionic.Zip;
using SELBETO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

/// <summary>
/// Zip压缩解压类
/// </summary>
public class ZipUtils {
    /// <summary>
    /// Each archive copies the current subscribers when it is created, so handlers added after a
    /// run has built its ZipFile are not called for that run.
    /// </summary>
    public static event EventHandler<SaveProgressEventArgs> SaveProgress;
    public static event EventHandler<ExtractProgressEventArgs> ExtractProgress;

    /// <summary>
    /// 流压缩
    /// </summary>
    /// <param name="sourceStream"></param>
    /// <param name="entryName"></param>
    /// <returns></returns>
    public static Stream ZipCompress(Stream sourceStream,string entryName = "zip") {
        // Returned even on failure, so callers get an empty stream rather than null and should
        // check Length.
        MemoryStream memoryStream = new MemoryStream();
        if (sourceStream != null) {
            // The caller's position is saved so that finally can put it back whether or not
            // zipping succeeded.
            long position = 0L;
            try {
                //存储源字节流位置
                position = sourceStream.Position;
                //将位置设置为初始位置
                sourceStream.Position = 0L;
                //用IO创建压缩对象
                using (ZipFile zipFile = new ZipFile()) {
                    //将字节流添加到压缩文件中
                    zipFile.AddEntry(entryName, sourceStream);
                    //将压缩文件保存到字节流中
                    zipFile.Save(memoryStream);
                    //将初始位置设置为0
                    memoryStream.Position = 0L;
                }
            }
            catch {

            }
            finally {
                // Setting Position can itself throw, for example on a non-seekable stream, so the
                // restore has its own catch.
                try {
                    sourceStream.Position = position;
                }
                catch {

                }
            }
        }
        return memoryStream;
    }

    /// <summary>
    /// 解压缩
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Stream ZipDecompress(byte[] data) {
        Stream outputStream = new MemoryStream();
        if (data != null) {
            try {
                using (ZipFile zip = ZipFile.Read(new MemoryStream(data))) {
                    // Only the first entry is extracted and any others are ignored; an archive
                    // with no entries or one that fails to read gives an empty stream.
                    if (zip.Entries.Count > 0) {
                        zip.Entries.First().Extract(outputStream);
                        // Rewinds so callers read the extracted bytes from the start.
                        outputStream.Position = 0L;
                    }
                }
            }
            catch {

            }
        }
        return outputStream;
    }

    /// <summary>
    /// 将多个资源压缩并打包
    /// </summary>
    /// <param name="list">资源列表</param>
    /// <param name="childList">子资源列表</param>
    /// <param name="strZipName">压缩包路径</param>
    /// <param name="IsDirStruct">子目录结构</param>
    /// <returns></returns>
    public static bool CompressMulti(List<ZipFileInfo> list, List<ZipFileInfo> childList, string strZipName, bool IsDirStruct) {
        try {
            UnityEngine.Debug.Log("list count: " + list.Count);
            UnityEngine.Debug.Log("childList count: " + childList.Count);
            // The method returns true once the worker has started, and errors inside DoWork show
            // up only as a log message in RunWorkerCompleted.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.RunWorkerCompleted += (o, e) => {
                if (e.Error != null) {
                    Debug.LogError(e.Error.Message);
                }
                // The worker is disposed after it finishes, whether DoWork succeeded or threw.
                worker.Dispose();
            };
            worker.DoWork += (o, e) => {
                // Entry names use the system default encoding, the same one Decompression reads
                // with.
                using (ZipFile zip = new ZipFile(Encoding.Default)) {
                    zip.SaveProgress += SaveProgress;
                    zip.StatusMessageTextWriter = Console.Out;

                    // This is the root folder for every entry: for example, "D:/out/Heart_01.zip"
                    // gives "Heart".
                    string fileName = Path.GetFileNameWithoutExtension(strZipName).Split('_')[0];

                    foreach (var item in list) {
                        // Only the top-level list has its backslashes turned into forward slashes;
                        // childList paths are used as given.
                        var fullName = item.name.Replace(@"\", "/");
                        if (Directory.Exists(fullName)) {  //获取所有文件夹
                            UnityEngine.Debug.Log("1=========" + fullName);
                            // A folder goes under root/its name without extension: for example,
                            // C:/data/Bones becomes Heart/Bones.
                            var entry = zip.AddDirectory(fullName, fileName + "/" + Path.GetFileNameWithoutExtension(fullName));
                        }
                        if (File.Exists(fullName)) { //获取所有文件
                            UnityEngine.Debug.Log("2=========" + fullName);
                            // Files from the top-level list go straight into the root folder.
                            var entry = zip.AddFile(fullName, fileName);
                        }
                    }


                    foreach (var item in childList) {
                        if (Directory.Exists(item.name)) {  //获取所有文件夹
                            // Child items go one level deeper, under root/parentFoldName: for
                            // example, Heart/Skin/<folder name>.
                            var entry = zip.AddDirectory(item.name, fileName + "/" + item.parentFoldName + "/" + Path.GetFileNameWithoutExtension(item.name));
                        }
                        if (File.Exists(item.name)) { //获取所有文件
                            var entry = zip.AddFile(item.name, fileName + "/" + item.parentFoldName);
                        }
                    }

                    UnityEngine.Debug.Log("4===>>>" + strZipName);
                    zip.Save(strZipName);
                    zip.Dispose();

                    // Runs on the worker thread only after Save has returned, so an exception from
                    // Save skips it.
                    if (CompressMultiSuccessAction != null) {
                        CompressMultiSuccessAction(strZipName);
                    }
                }
            };
            worker.RunWorkerAsync();
            return true;
        }
        catch (Exception e) {
            Debug.LogError(e.Message);
            return false;
        }
    }

    /// <summary>
    /// 指定文件解压
    /// </summary>
    /// <param name="strZipPath">压缩文件的路径</param>
    /// <param name="strUnZipPath">解压的目录</param>
    /// <param name="overWrite">是否覆盖</param>
    /// <returns></returns>
    public static bool Decompression(string strZipPath, string strUnZipPath, bool overWrite) {
        try {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.RunWorkerCompleted += (o, e) => {
                if (e.Error != null) {
                    Debug.LogError(e.Error.Message);
                }
                worker.Dispose();
            };
            worker.DoWork += (o, e) => {
                ReadOptions options = new ReadOptions();
                options.Encoding = Encoding.Default;
                using (ZipFile zip = ZipFile.Read(strZipPath, options)) {
                    zip.ExtractProgress += ExtractProgress;
                    zip.StatusMessageTextWriter = Console.Out;

                    foreach (var item in zip) {
                        // An empty target falls back to the zip path up to its first '.': for
                        // example, D:/out/Heart_01.zip gives D:/out/Heart_01. The value is kept
                        // for the remaining entries.
                        if (string.IsNullOrEmpty(strUnZipPath)) {
                            //解压目录与压缩包同名
                            strUnZipPath = strZipPath.Split('.').First();
                        }
                        // Entries whose resolved path would leave the target folder, such as
                        // "../a.txt", are skipped rather than extracted.
                        if (!IsInsideFolder(strUnZipPath, item.FileName)) {
                            continue;
                        }
                        // overWrite chooses between replacing existing files silently and keeping
                        // the existing copy.
                        if (overWrite) {
                            item.Extract(strUnZipPath, ExtractExistingFileAction.OverwriteSilently);
                        }
                        else {
                            item.Extract(strUnZipPath, ExtractExistingFileAction.DoNotOverwrite);
                        }
                    }
                    zip.Dispose();

                    if (DecompressionSuccessAction != null) {
                        // Reports the target joined with the archive name up to its first '_',
                        // the root folder CompressMulti puts the files under.
                        var zipFileName = Path.GetFileNameWithoutExtension(strZipPath).Split('_').First();
                        var dir = Path.Combine(strUnZipPath, zipFileName);
                        // For example, D:/out with Heart_01.zip gives D:/out/Heart.
                        dir = dir.Replace(@"\", "/");
                        DecompressionSuccessAction(dir);
                    }
                }
            };
            worker.RunWorkerAsync();
            return true;
        }
        catch (Exception e) {
            Debug.LogError(e.Message);
            return false;
        }
    }

    /// <summary>
    /// 选择文件
    /// </summary>
    /// <param name="initialDir"></param>
    /// <returns></returns>
    public static string Open(string initialDir, string type = "文件(*.zip)\0*.zip") {
        // Fills the dialog structure for the native open dialog and returns the chosen path, or ""
        // when the dialog is cancelled or fails.
        OpenFileDlg fileInfo = new OpenFileDlg();
        fileInfo.structSize = System.Runtime.InteropServices.Marshal.SizeOf<OpenFileDlg>(fileInfo);
        fileInfo.dlgOwner = Windows32DLL.GetCurForegroundWindow();// 文件上绑定父物体
        // The filter is display text and a pattern separated by '\0', as in the default value.
        fileInfo.filter = type;//过滤器 
        // The buffers hold 256 and 64 characters, and their lengths are passed as the most the
        // dialog may write.
        fileInfo.file = new string(new char[256]);
        fileInfo.maxFile = fileInfo.file.Length;
        fileInfo.fileTitle = new string(new char[64]);
        fileInfo.maxFileTitle = fileInfo.fileTitle.Length;
        // Backslashes are turned into forward slashes here, unlike in OpenSaveDialog.
        fileInfo.initialDir = initialDir.Replace(@"\", "/"); // 默认路径
        fileInfo.title = "Open File"; //标题  
        fileInfo.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;
        if (OpenFileDialog.GetOpenFileName(fileInfo)) {
            return fileInfo.file;
        }
        return "";
    }

    /// <summary>
    /// 打开保存文件
    /// </summary>
    /// <param name="initialDir"></param>
    /// <returns></returns>
    public static string OpenSaveDialog(string initialDir, string _ext = "文件(*.*)\0*.*") {
        // The dialog structure is disposed when the using block ends, after the chosen path has
        // been read.
        using (SaveFileDlg fileInfo = new SaveFileDlg()) {
            fileInfo.structSize = System.Runtime.InteropServices.Marshal.SizeOf<SaveFileDlg>(fileInfo);
            fileInfo.dlgOwner = Windows32DLL.GetCurForegroundWindow();// 文件上绑定父物体
            // The filter is fixed to all files; _ext is used only as the default extension.
            fileInfo.filter = "文件(*.*)\0*.*";//过滤器 
            fileInfo.file = new string(new char[256]);
            fileInfo.maxFile = fileInfo.file.Length;
            fileInfo.fileTitle = new string(new char[64]);
            fileInfo.maxFileTitle = fileInfo.fileTitle.Length;
            fileInfo.initialDir = initialDir;// 默认路径
            fileInfo.title = "Save File";//标题 
            fileInfo.defExt = _ext;
            fileInfo.flags = 0x00080000 | 0x00000800 | 0x00000008;
            if (SaveFileDialog.GetSaveFileName(fileInfo)) {
                return fileInfo.file;
            }
            return "";
        }
    }

    /// <summary>
    /// Resolves the target to a full path and checks that it starts with the base folder, ignoring
    /// case. A separator is added to root first so that D:/out does not match D:/output/x. For
    /// example, base D:/out with entry ../a.txt resolves to D:/a.txt, so the result is false.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string entryName) {
        string root = Path.GetFullPath(baseDir);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString())) {
            root += Path.DirectorySeparatorChar;
        }
        string target = Path.GetFullPath(Path.Combine(root, entryName));
        return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// These static callbacks are shared by every call. Decompression passes the extracted root
    /// folder and CompressMulti passes the saved archive path.
    /// </summary>
    public static Action<string> DecompressionSuccessAction;
    public static Action<string> CompressMultiSuccessAction;
}

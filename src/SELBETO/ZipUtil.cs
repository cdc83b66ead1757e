/*
 * Extracts a zip held in memory into a folder as a coroutine, one entry per frame. Entries can be
 * rebased when isRootPath is set, and IsInsideFolder checks each path before anything is written.
 * Progress goes through the static UpNumObj delegate as (done, total) and ends with a final
 * (total, total) report.
 */
using Ionic.Zip;
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace SELBETO
{
    public class ZipUtil
    {
        public delegate void overDelegate();
        public delegate void UpNum(double index, double num);

        public static bool isRootPath = false;
        /// <summary>
        /// 上传进度更新 1 索引 2 全部
        /// </summary>
        public static UpNum UpNumObj;
        public static overDelegate overD;

        /// <summary>
        /// 解压  协程启动
        /// </summary>
        public static IEnumerator UnZip(byte[] _bytes,string _unzipFolder, string _password = "")
        {
            // Empty or missing data ends the coroutine before the folder is created.
            if (_bytes == null || _bytes.Length == 0)
            {
                yield break;
            }
            if (!Directory.Exists(_unzipFolder))
            {
                Directory.CreateDirectory(_unzipFolder);
            }

            ZipFile zipFile = null;
            double index = 0;
            double imax = 0;
            double jmax = 0;
            zipFile = ZipFile.Read(new MemoryStream(_bytes));
            if (!string.IsNullOrEmpty(_password))
            {
                zipFile.Password = _password;
            }

            {
                jmax = zipFile.Count;
                for (int i = 0; i < zipFile.Count; ++i)
                {
                    // Yielding before every entry spreads the work over frames, so a 300-entry
                    // archive takes at least 300 frames.
                    yield return null;

                    ZipEntry entry = zipFile[i];
                    if (entry.FileName != string.Empty)
                    {
                        // With isRootPath set, a leading folder named like the target is stripped.
                        // Folder Models/Heart and entry Heart/mesh.obj extract as
                        // Models/Heart/mesh.obj instead of Models/Heart/Heart/mesh.obj. Renaming
                        // the entry changes where Extract writes it.
                        var path = Path.GetFileNameWithoutExtension(_unzipFolder);
                        if (isRootPath)
                        {
                            if (entry.FileName.StartsWith(path))
                            {
                                entry.FileName = Replace(entry.FileName, path + "/", "", 1);
                            }
                        }
                        // Only entries that resolve inside the folder are written, and they
                        // silently overwrite existing files.
                        if (IsInsideFolder(_unzipFolder, entry.FileName))
                        {
                            entry.Extract(_unzipFolder, ExtractExistingFileAction.OverwriteSilently);
                        }
                        else
                        {
                            Debug.LogErrorFormat("[ZipUtil] entry outside target folder skipped: {0}", entry.FileName);
                        }

                        imax += 1;
                        // Percent of entries done, to two decimals; a report is sent only when it
                        // differs from the last one. Entries with empty names count toward jmax
                        // but not imax, so the closing call reports jmax of jmax.
                        var tmp = Math.Round(imax / jmax * 100, 2);
                        if (UpNumObj != null &&index != tmp)
                        {
                            index = tmp;
                            UpNumObj.Invoke(imax, jmax);
                        }
                    }
                }

                if (UpNumObj != null)
                {
                    UpNumObj.Invoke(jmax, jmax);

                }
            }

            if (zipFile != null)
            {
                zipFile.Dispose();
                zipFile = null;
            }
            GC.Collect();
            GC.Collect(0);
        }

        /// <summary>
        /// 判断条目解压后的路径是否位于目标文件夹内
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName)
        {
            // The root gets a trailing separator so that /out does not accept /outside/x. An entry
            // such as ../x resolves above the root and fails the ordinal prefix test. An empty
            // folder means the current directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string separator = Path.DirectorySeparatorChar.ToString();
            if (!root.EndsWith(separator))
            {
                root += separator;
            }
            string target = Path.GetFullPath(Path.Combine(root, entryName));
            return target.StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// 替换特定位置
        /// </summary>
        public static string Replace(string str, string pattern, string newstr, int index)
        {
            int leadListIndex = 0;

            // The pattern is escaped to match literally, and the counter replaces only the
            // index-th match, counting from 1. Replace("a/b/a/b", "a/", "", 2) gives a/b/b, and an
            // index past the last match changes nothing.
            return Regex.Replace(str, Regex.Escape(pattern), m => (++leadListIndex == index) ? newstr : m.Value);
        }
    }
}

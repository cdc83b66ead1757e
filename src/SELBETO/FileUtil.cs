/*
 * Reads go through FileUtilExtensions unchanged, while writes, deletes and folder creation use
 * System.IO directly. Write, WriteBytes and CreateFile first make any missing parent folder
 * through CreateParentFolder. WriteBytes and DeleteFile catch exceptions, log them and return
 * false, while Write and CreateFile let them reach the caller.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 文件工具：读、写、删除文件，创建文件夹
    /// （读取交给旧的 FileUtilExtensions）
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// 以字节数组形式读取指定文件，文件不存在或读取失败返回null
        /// </summary>
        /// <param name="pathName">全路径文件名</param>
        public static byte[] ReadFileWithByte(string pathName)
        {
            return FileUtilExtensions.ReadFileWithByte(pathName);
        }

        /// <summary>
        /// 读取 某个文件内容；路径和文件名直接相连，路径要以分隔符结尾
        /// </summary>
        /// <param name="pathName">要读取的文件路径</param>
        /// <param name="filenme">要读取的文件名称</param>
        public static string ReadFile(string pathName, string filenme)
        {
            // Plain concatenation: "D:/data/" + "a.txt" gives "D:/data/a.txt", but "D:/data" gives
            // "D:/dataa.txt".
            return ReadFile(pathName + filenme);
        }

        /// <summary>
        /// 读取文件内容，去掉引号外的空白；文件不存在或读取失败返回null
        /// </summary>
        /// <param name="pathName">全文件路径名</param>
        public static string ReadFile(this string pathName)
        {
            // Declared as an extension, so "path".ReadFile() works too.
            return FileUtilExtensions.ReadFile(pathName);
        }

        /// <summary>
        /// 读取文件内容,但是不进行压缩；文件不存在返回null
        /// </summary>
        public static string ReadFileNoCompress(this string pathName)
        {
            return FileUtilExtensions.ReadFileNoCompress(pathName);
        }

        /// <summary>
        /// 写入文本（UTF8），文件夹不存在时先创建，已有文件被覆盖
        /// </summary>
        public static void Write(string pathName, string content)
        {
            CreateParentFolder(pathName);
            // Null content writes an empty file; UTF8Encoding(false) writes no byte order mark.
            File.WriteAllText(pathName, content ?? string.Empty, new UTF8Encoding(false));
        }

        /// <summary>
        /// 写入字节，文件夹不存在时先创建；成功返回true
        /// </summary>
        public static bool WriteBytes(string pathName, byte[] bytes)
        {
            try
            {
                CreateParentFolder(pathName);
                // Null bytes make WriteAllBytes throw, which is caught below and returns false.
                File.WriteAllBytes(pathName, bytes);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("文件写入失败\n{0}\n{1}", pathName, e.Message);
                return false;
            }
        }

        /// <summary>
        /// 删除文件；文件存在并删除成功返回true
        /// </summary>
        public static bool DeleteFile(string pathName)
        {
            try
            {
                if (!File.Exists(pathName))
                {
                    // A missing file returns false without logging.
                    return false;
                }
                File.Delete(pathName);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("文件删除失败\n{0}\n{1}", pathName, e.Message);
                return false;
            }
        }

        /// <summary>
        /// 创建文件夹（已存在时不做任何事）
        /// </summary>
        public static void CreateFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                // CreateDirectory also makes any missing parent folders.
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// 创建空文件，文件夹不存在时先创建；已有文件不变
        /// </summary>
        public static void CreateFile(string pathName)
        {
            if (File.Exists(pathName))
            {
                return;
            }
            CreateParentFolder(pathName);
            // File.Create returns an open stream; disposing it releases the file for later writes.
            File.Create(pathName).Dispose();
        }

        private static void CreateParentFolder(string pathName)
        {
            string dir = Path.GetDirectoryName(pathName);
            // A bare name like "a.txt" has an empty folder part, so nothing is created and the
            // file goes to the working directory.
            if (!string.IsNullOrEmpty(dir))
            {
                CreateFolder(dir);
            }
        }
    }
}

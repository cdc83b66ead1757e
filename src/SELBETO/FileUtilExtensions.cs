/*
 * Reads files from disk as raw bytes or as text, logging and returning null when the file is
 * missing. ReadFile(path, name) joins its two arguments and hands the result to ReadFile(path).
 * That method passes the text through Compress, which drops whitespace outside double-quoted runs,
 * and then trims it. ReadFileNoCompress returns the text without stripping, after a UTF-8
 * re-encode, and has no exception handler of its own.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// Marked obsolete, so each call site compiles with a warning.
    /// </summary>
    [System.Obsolete]
    public static class FileUtilExtensions
    {
        /// <summary>
        /// 以字节数组形式读取指定文件
        /// </summary>
        /// <param name="pathName">全路径文件名</param>
        public static byte[] ReadFileWithByte(string pathName)
        {
            // Any exception from the existence check or the read yields null with no log entry,
            // unlike the missing-file case below.
            try
            {
                if (!File.Exists(pathName))
                {
                    Debug.LogError("没有找到这个文件 : " + pathName);
                    return null;
                }

                return File.ReadAllBytes(pathName);
            }
            catch(Exception)
            {
                return null;
            }
            
        }

        /// <summary>
        /// 读取 某个文件内容
        /// </summary>
        /// <param name="pathName">要读取的文件路径</param>
        /// <param name="filenme">要读取的文件名称</param>
        /// <returns>返回  文件内容</returns>
        public static string ReadFile(string pathName, string filenme)
        {
            // The two parts are concatenated with no separator, so pathName must already end with
            // one, e.g. "Data/" + "a.json".
            return ReadFile(pathName + filenme);
        }

        /// <summary>
        /// 读取文件内容
        /// </summary>
        /// <param name="pathName">全文件路径名</param>
        /// <returns>返回文件内容的字符串</returns>
        public static string ReadFile(string pathName)
        {
            try
            {
                if (!Directory.Exists(pathName))
                {
                    Debug.LogWarning("没有找到文件夹 : " + pathName);
                }
                if (!File.Exists(pathName))
                {
                    Debug.LogWarning("没有找到这个文件 : " + pathName);
                    return null;
                }

                using (StreamReader sr = File.OpenText(pathName))
                {
                    string text = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                    return Compress(text).Trim();
                }
            }catch(Exception e)
            {
                // The path and exception message are logged, and the caller gets null just as for
                // a missing file.
                Debug.LogErrorFormat("文件读取失败\n{0}\n{1}", pathName, e.Message);
                return null;
            }
            
        }

        /// <summary>
        /// 压缩文本
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static string Compress(string json)
        {
            StringBuilder sb = new StringBuilder();

            using (StringReader sr = new StringReader(json))
            {
                int now;
                int last = 0;
                bool isInQuotes = false;

                // Read returns -1 at the end of input; because the test is > 0, a NUL character
                // (code 0) also ends the loop.
                while ((now = sr.Read()) > 0)
                {
                    // A quote toggles the in-quotes state unless the character before it is a
                    // backslash, so an escaped \" inside a string does not end it.
                    if (last != '\\' && now == '\"') isInQuotes = isInQuotes ? false : true;

                    // Whitespace is kept only inside quotes. Example: { "a b" : 1 } becomes {"a
                    // b":1}; the spaces around the braces and colon are dropped, while the one in
                    // "a b" stays.
                    if (!char.IsWhiteSpace((char)now) || isInQuotes)
                    {
                        sb.Append((char)now);
                    }

                    last = now;
                }
            }
            
            return sb.ToString();
        }


        /// <summary>
        /// 读取文件内容,但是不进行压缩
        /// </summary>
        /// <returns></returns>
        public static string ReadFileNoCompress(string pathName)
        {
            // There is no try/catch here, so an exception from opening or reading the file reaches
            // the caller.
            if (!Directory.Exists(pathName))
            {
                Debug.LogWarning("没有找到文件夹 : " + pathName);
            }
            if (!File.Exists(pathName))
            {
                Debug.LogWarning("没有找到这个文件 : " + pathName);
                return null;
            }

            using (StreamReader sr = File.OpenText(pathName))
            {
                string text = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();

                // The text is encoded to UTF-8 bytes and decoded back before being returned.
                UTF8Encoding utf8 = new UTF8Encoding();
                byte[] encode = utf8.GetBytes(text);
                text = utf8.GetString(encode);
                return text;
            }
        }
    }
}

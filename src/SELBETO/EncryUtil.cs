/*
 * Computes MD5 digests as hex text with System.Security.Cryptography; the AES and DES methods
 * ignore their input, key and IV.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 加解密工具。
    /// 资源包和配置的解密（AESDecrypt、DESDecrypt）在本构建中不解密：
    /// 只报错并返回null，加密的资源保持加密。
    /// </summary>
    public static class EncryUtil
    {
        /// <summary>
        /// MD5摘要，32位小写十六进制字符串
        /// </summary>
        public static string GetMD5Hash(byte[] _bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Null input makes ComputeHash throw; any other input gives 16 bytes.
                byte[] hash = md5.ComputeHash(_bytes);
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                for (int i = 0; i < hash.Length; i++)
                {
                    // Each byte becomes two lowercase digits, e.g. 10 becomes "0a", so 16 bytes
                    // give 32 characters.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// AES解密：本构建不解密，返回null
        /// </summary>
        public static string AESDecrypt(string _encode, string _key, string _iv)
        {
            Debug.LogError("EncryUtil.AESDecrypt: 本构建不解密加密的资源");
            // Callers get null whatever the key or IV, and must not dereference it.
            return null;
        }

        /// <summary>
        /// DES解密：本构建不解密，返回null
        /// </summary>
        public static byte[] DESDecrypt(byte[] _bytes, string _key, string _iv)
        {
            Debug.LogError("EncryUtil.DESDecrypt: 本构建不解密加密的资源");
            return null;
        }
    }
}

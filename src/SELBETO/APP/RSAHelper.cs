/*
 * Performs RSA decryption and encryption of strings in two styles. RSAEncrypt, RSADecrypt and
 * RsaDecrypt take XML keys for RSACryptoServiceProvider with OAEP padding and base64 ciphertext,
 * and RsaDecrypt works block by block so that ciphertext longer than one key size can be handled.
 * DecryptString instead unpacks a base64 key through ResolveKey into exponent and modulus and does
 * modular exponentiation over '-'-separated pieces. Failures come back as null or an empty string
 * rather than as exceptions.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SELBETO.APP
{
    /// <summary>
    /// 适用于.Net的RSA加密解密算法实现
    /// </summary>
    public static class RSAHelper
    {
        /// <summary>
        /// 获取加密串
        /// </summary>
        /// <param name="publickey"> 公钥 </param>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string RSAEncrypt(string publickey, string content)
        {
            try
            {
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(publickey);
                // Passing true selects OAEP padding, which caps plaintext per call below the key
                // size, for example 86 bytes with a 1024-bit key and SHA-1 OAEP; longer content
                // throws.
                byte[] cipherbytes = rsa.Encrypt(Encoding.UTF8.GetBytes(content), true);
                return Convert.ToBase64String(cipherbytes);
            }
            catch (Exception ex)
            {
                // Any exception, such as a malformed key or content that is too long, yields null,
                // so callers must check for null.
                return null;
            }



        }


        /// <summary>
        /// 获取解密字符串
        /// </summary>
        /// <param name="privatekey"> 私钥</param>
        /// <param name="content">密文</param>
        /// <returns></returns>
        public static string RSADecrypt(string privatekey, string content)
        {
            try
            {
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(privatekey);
                // The content must be base64 of a single OAEP block, and the XML must carry the
                // private key parameters.
                byte[] cipherbytes = rsa.Decrypt(Convert.FromBase64String(content), true);
                return Encoding.UTF8.GetString(cipherbytes);
            }
            catch (Exception ex)
            {
                return null;
            }



        }

        public static string RsaDecrypt(string privateKey, string encryptedInput)
        {

            // A null or empty input or key returns null before any key is loaded.
            if (string.IsNullOrEmpty(encryptedInput))
            {
                return null;
            }

            if (string.IsNullOrEmpty(privateKey))
            {
                return null;
            }

            try
            {
                using (var rsa = new RSACryptoServiceProvider())
                {
                    var inputBytes = Convert.FromBase64String(encryptedInput);
                    rsa.FromXmlString(privateKey);

                    // Every RSA ciphertext block is exactly as long as the modulus, so a 1024-bit
                    // key reads 128 bytes at a time, and 256 input bytes are decrypted as two
                    // blocks.
                    int bufferSize = rsa.KeySize / 8;
                    byte[] buffer = new byte[bufferSize];

                    using (MemoryStream inputStream = new MemoryStream(inputBytes))
                    using (MemoryStream outputStream = new MemoryStream())
                    {
                        while (true)
                        {
                            int readSize = inputStream.Read(buffer, 0, bufferSize);
                            if (readSize <= 0)
                            {
                                break;
                            }

                            // The copy trims the buffer to the bytes actually read, so a short
                            // final read does not pass stale bytes from the previous block.
                            byte[] temp = new byte[readSize];
                            Array.Copy(buffer, 0, temp, 0, readSize);

                            byte[] decryptedBytes = rsa.Decrypt(temp, true);
                            outputStream.Write(decryptedBytes, 0, decryptedBytes.Length);
                        }
                        // The plaintext pieces are joined before UTF-8 decoding, so a character
                        // whose bytes span two blocks still decodes whole.
                        return Encoding.UTF8.GetString(outputStream.ToArray());
                    }
                }
            }
            catch (Exception e)
            {
                return null;
            }

        }

        /// <summary>
        /// The first byte gives the length of b1 and the remaining bytes form b2; for example, [3,
        /// a, b, c, d, e] gives b1 = a, b, c and b2 = d, e.
        /// </summary>
        private static void ResolveKey(string key, out byte[] b1, out byte[] b2)
        {
            var bytes = Convert.FromBase64String(key);
            b1 = new byte[(int)bytes[0]];
            // If the first byte exceeds the bytes that follow, this size is negative and the
            // allocation throws, which the public DecryptString turns into an empty string.
            b2 = new byte[bytes.Length - bytes[0] - 1];

            for (int i = 1, index1 = 0, index2 = 0; i < bytes.Length; i++)
            {
                if (i <= bytes[0])
                {
                    b1[index1++] = bytes[i];
                }
                else
                {
                    b2[index2++] = bytes[i];
                }
            }
        }

        public static string DecryptString(string encryptString, string key)
        {
            var result = string.Empty;
            try
            {
                byte[] b1;
                byte[] b2;
                ResolveKey(key, out b1, out b2);
                var e = new BigInteger(b1);
                var n = new BigInteger(b2);
                result = DecryptString(encryptString, e, n);
            }
            catch
            {
                // Unlike the other methods, failure here gives an empty string rather than null.
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// RSA解密字符串
        /// </summary>
        /// <param name="encryptString"></param>
        /// <param name="e"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        private static string DecryptString(string encryptString, BigInteger e, BigInteger n)
        {
            var result = new StringBuilder();
            foreach (var encyptItem in encryptString.Split('-'))
            {

                // Each piece is built with radix argument 16, raised to e modulo n, and its bytes
                // are decoded with Encoding.Default, so the resulting text depends on the
                // platform's default encoding.
                var bitem = new BigInteger(encyptItem, 16);
                var x = bitem.modPow(e, n);
                var item = Encoding.Default.GetString(x.getBytes());
                result.Append(item);
            }
            return result.ToString();
        }
    }
}

/*
 * Provides two reversible ciphers. The first XORs bytes with a repeating password, and
 * CreatDataToFile uses it to write an ASCII string to disk. The second is a DES round trip:
 * Encrypt returns the ciphertext as a hex string and Decrypt parses that hex back. Because XOR
 * with the same key undoes itself, DecryptByte runs the very same EncryptByte loop on a copy of
 * its input.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SELBETO
{
    public class EncryptUtil
    {
        /// <summary>
        /// 在文件夹建立特殊加密字符文件
        /// </summary>
        /// <param name="_dataStr">Data string.</param>
        /// <param name="_key">密钥</param>
        /// <param name="_path">Path.</param>
        public static void CreatDataToFile(string _dataStr, string _key, string _path)
        {
            // A null or empty path returns without writing anything or raising an error.
            if (string.IsNullOrEmpty(_path)) return;
            var pByte = Encoding.ASCII.GetBytes(_dataStr);
            // EncryptByte changes pByte in place and returns that same array, so this reassignment
            // keeps the same reference.
            pByte = EncryptByte(pByte, _key);
            File.WriteAllBytes(_path, pByte);
        }

        /// <summary>
        /// 解密二进制数据(复制后异或)
        /// </summary>
        public static byte[] DecryptByte(byte[] data, string _password)
        {
            // The copy leaves the caller's array unchanged, because EncryptByte writes into
            // whatever array it is given. For example, 0x41 ^ 'k' (0x6B) gives 0x2A, and 0x2A ^
            // 0x6B gives 0x41 again.
            var pBuffer = new byte[data.Length];

            for (var i = 0; i < data.Length; i++)
            {
                pBuffer[i] = data[i];
            }

            // The return value is ignored because pBuffer itself is the result.
            EncryptByte(pBuffer, _password);

            return pBuffer;
        }

        /// <summary>
        /// 用密钥异或加密二进制数据(原数组上修改)
        /// </summary>
        public static byte[] EncryptByte(byte[] _data, string _password)
        {
            var pLen = _data.Length;
            var j = 0;
            var pBuffer = _data;

            for (var i = 0; i < pLen; i++)
            {
                // j wraps to the start of the password, so the key repeats; with password "ab" and
                // 5 bytes the keys are a, b, a, b, a. An empty password makes _password[0] throw
                // IndexOutOfRangeException on the first byte.
                if (j >= _password.Length)
                    j = 0;
                // The byte is XORed with the char's numeric value and the result is cast to byte,
                // so only the low 8 bits of each password char take effect.
                pBuffer[i] = (byte) (pBuffer[i] ^ _password[j++]);
            }

            return pBuffer;
        }

        public static string Encrypt(string pToEncrypt, string sKey)
        {
            var pDes = new DESCryptoServiceProvider();
            var pInputByteArray = Encoding.Default.GetBytes(pToEncrypt);
            // DES takes an 8-byte key and IV, and both come from the ASCII bytes of sKey. So sKey
            // must be exactly 8 ASCII characters, or setting Key throws.
            pDes.Key = Encoding.ASCII.GetBytes(sKey);
            pDes.IV = Encoding.ASCII.GetBytes(sKey);
            var pMs = new MemoryStream();
            var pCs = new CryptoStream(pMs, pDes.CreateEncryptor(), CryptoStreamMode.Write);
            pCs.Write(pInputByteArray, 0, pInputByteArray.Length);
            // FlushFinalBlock pads and writes the last block; without it pMs would lack the final
            // ciphertext bytes.
            pCs.FlushFinalBlock();
            var pStringBuilder = new StringBuilder();
            var pData = pMs.ToArray();

            for (var i = 0; i < pData.Length; i++)
            {
                var pByte = pData[i];
                // X2 writes two uppercase hex digits per byte, for example 10 becomes "0A", so the
                // string is twice the ciphertext length.
                pStringBuilder.AppendFormat("{0:X2}", pByte);
            }

            return pStringBuilder.ToString();
        }

        public static string Decrypt(string pToDecrypt, string sKey)
        {
            var pDes = new DESCryptoServiceProvider();
            // Integer halving drops a trailing odd character: "0A1" yields one byte, 0x0A.
            var pInputByteArray = new byte[pToDecrypt.Length / 2];

            for (var i = 0; i < pToDecrypt.Length / 2; i++)
            {
                var pIntValue = System.Convert.ToInt32(pToDecrypt.Substring(i * 2, 2), 16);
                pInputByteArray[i] = (byte) pIntValue;
            }

            pDes.Key = Encoding.ASCII.GetBytes(sKey);
            pDes.IV = Encoding.ASCII.GetBytes(sKey);
            var pMs = new MemoryStream();
            var pCs = new CryptoStream(pMs, pDes.CreateDecryptor(), CryptoStreamMode.Write);
            pCs.Write(pInputByteArray, 0, pInputByteArray.Length);
            pCs.FlushFinalBlock();

            // Encrypt and Decrypt both use Encoding.Default for the text, so a round trip matches
            // only when both sides share that default encoding.
            return Encoding.Default.GetString(pMs.ToArray());
        }
    }
}

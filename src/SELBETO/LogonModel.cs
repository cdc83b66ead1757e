/*
 * Decodes a launch parameter string into encrypted parts and decides whether a model may be
 * loaded. Init runs ParamDecrypt, which splits the string and AES-decrypts the first and third
 * parts with the password from the LogonInformation resource. GetFileContent then reads a fixed
 * byte range of a file and uses it, together with the cached license, as the key for the second
 * part. IsLoadModel checks the decrypted time value and compares an MD5 of the collected values
 * with the fourth part. The calls must run in that order, because each one fills fields that the
 * next reads; a wrong part count or any failed decryption sets Error.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 登录界面和内容读取操作
    /// </summary>
    public class LogonModel : ILongonModel
    {
        /// <summary>
        /// The exact number of '-'-separated parts that ParamDecrypt and GetFileContent accept.
        /// </summary>
        private const int paramLength = 5;
        private string param1;
        private string license;
        /// <summary>
        /// Set to true by a wrong part count or by any failed DecryptAES call, and never reset
        /// afterwards.
        /// </summary>
        private bool error;
        private string userName;

        private string param2;
        private string param3;
        private string fileParam;
        private string[] paramArray;

        public LogonModel()
        {

        }

        /// <summary>
        /// 外部模型KEY
        /// </summary>
        public string GetModel
        {
            // Returns the second '-'-separated piece of the decrypted first part, so "x-y" gives
            // "y". It is null until ParamDecrypt has run, and also null when that decryption
            // failed.
            get
            {
                if (param1 == null)
                {
                    return null;
                }
                string[] str = param1.Trim().Split('-');
                return str[1];
            }
        }

        /// <summary>
        /// 登录码
        /// </summary>
        public string License
        {
            get
            {
                // Loaded once and then kept. GetFileContent reads this field directly, so it only
                // holds a value after this getter has run, as it does during Init.
                if (license == null)
                {
                    license = Resources.Load<LogonInfo>("Information/LogonInformation").key;
                }
                return license;
            }
        }
        /// <summary>
        /// 参数解密密码
        /// </summary>
        public string ParamPwd
        {
            get
            {
                // Unlike License, ParamPwd, StartPosition and Length read the asset again on every
                // access.
                return Resources.Load<LogonInfo>("Information/LogonInformation").password;
            }
        }
        /// <summary>
        /// AES的起始点
        /// </summary>
        public int StartPosition
        {
            get
            {
                return Resources.Load<LogonInfo>("Information/LogonInformation").startPostion;
            }
        }
        /// <summary>
        /// AES的加密截取长度
        /// </summary>
        public int Length
        {
            get
            {
                return Resources.Load<LogonInfo>("Information/LogonInformation").length;
            }
        }

        public bool Error
        {
            get
            {
                return error;
            }
        }

        public string GetUserName
        {
            get
            {
                return userName;
            }
        }

        /// <summary>
        /// 分解URI
        /// 参数之间以“-”分割
        /// 参数1，2，3，4（若是模型文件则为模型码，若是动画文件则为动画名称），3（模型相关参数）（动画参数）
        /// 参数      是否可用
        /// 参数1:      param1为 模型码:key 或者 动画名字：动画
        /// 参数2:      模型相关的传输过程
        /// 参数3：     模型文件MD5整体码校验（含动画）
        /// 参数4：     用户名/医院等加密后的字符串
        /// </summary>
        /// <param name="param"></param>
        public  void Init(string param)
        {
            //防止空内容
            if (param == null || param == string.Empty)
                return;

            //解密出错时，将无法访问
            ParamDecrypt(param, License);
        }

        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="pw"></param>
        /// <returns></returns>
        public string MD5Encrypt(string content, string pw)
        {
            return GetMD5(content);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="content">待解密的内容</param>
        /// <param name="key">秘钥</param>
        /// <returns></returns>
        public void ParamDecrypt(string content, string key)
        {
            Debug.LogFormat("Decorate Content: {0}", content);

            // Input without any '-' is ignored and no field changes, so Error stays false.
            if (!content.Contains("-"))
                return;

            // The parameters come from the piece after the first "--". For example,
            // "app--A-B-C-D-E" splits into "app" and "A-B-C-D-E", and the second piece then splits
            // into the five parts A to E.
            string[] paramArr = content.Split(new string[] { "--" }, StringSplitOptions.RemoveEmptyEntries);
            Debug.LogFormat("参数: {0}", paramArr[1]);
            paramArray = paramArr[1].Split('-');
            // Any count other than five sets Error and leaves param1 and userName unset.
            if (paramArray.Length != paramLength)
            {
                error = true;
                return;
            }

            // Logs only the even-indexed parts 0, 2 and 4.
            for (int i = 0; i < paramArray.Length; i += 2)
            {
                Debug.LogFormat(" Param_{0} :{1}", i, paramArray[i]);
            }

            // Parts 0 and 2 use the resource password. Part 1 waits for GetFileContent, because
            // its key needs the file bytes, and part 3 stays plain as the expected hash.
            param1 = DecryptAES(paramArray[0], ParamPwd);
            userName = DecryptAES(paramArray[2], ParamPwd);
        }

        /// <summary>
        /// 获得文件内容
        /// </summary>
        public string GetFileContent(string path)
        {
            Debug.Log(path);
            Debug.Log(StartPosition);
            Debug.Log(Length);
            Debug.Log("开始读取文件尾部信息");

            // StartPosition and Length from the LogonInformation asset select the bytes to read; a
            // missing file gives an empty string.
            string temp = GetFileData(path, StartPosition, Length);
            Debug.LogFormat("从配置文件中读取尾部加密内容:{0}", temp);
            fileParam = temp;

            // Runs only after ParamDecrypt has accepted five parts. Otherwise param2 and param3
            // stay null, and IsLoadModel then returns false.
            if (paramArray != null && paramArray.Length == paramLength)//新模型
            {
                // The key is the file text followed by the license field. A 16-character ASCII
                // file text plus a 16-character ASCII license gives a 32-byte UTF-8 key, which is
                // an AES-256 size; other byte counts make DecryptAES fail and return null.
                param2 = DecryptAES(paramArray[1], fileParam + license);
                param3 = paramArray[3];
                Debug.LogFormat("解密后Param_1：{0},Param_2：{1},Param_3：{2}", param1, param2, param3);
            }
            else
            {
                Debug.LogError("paramArr is null");
            }

            return temp;
        }

        /// <summary>
        /// 判断是否可以加载模型
        /// </summary>
        public bool IsLoadModel()
        {
            bool flag = false;

            // An empty expected hash lets the model load with no further check.
            if (param3 == "")//因为老模型没有加密
            {
                return flag = true;
            }

            if (param3 != null)
            {
                if(param2 == null)
                {
                    Debug.LogError("Parameter 2 is null!");
                    return flag;
                }
                // int.Parse throws on a non-numeric param2. The hash is compared only when
                // IsTimeOut returns true; otherwise the expiry span is logged and false is
                // returned.
                if (DataTimeExtensions.IsTimeOut(int.Parse(param2)))
                {
                    // Hashes param1 + param2 + fileParam. The comparison below ignores letter
                    // case, because GetMD5 produces lowercase hex and param3 may not be lowercase.
                    string earparam3 = MD5Encrypt(param1 + param2 + fileParam, fileParam + license);
                    Debug.Log("计算文件的校验码：" + earparam3);

                    if (earparam3.ToLower() == param3.ToLower())
                    {
                        flag = true;
                    }
                }
                else
                {
                    Debug.LogFormat("模型已经过期，超时{0}天{1}小时{2}分钟", DataTimeExtensions.timeSpan.Days,
                        DataTimeExtensions.timeSpan.Hours, DataTimeExtensions.timeSpan.Minutes);
                }
            }

            return flag;
        }

        /// <summary>
        /// 指定大小字节读取文件数据
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="startPosition"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public string GetFileData(string fileName, long startPosition, int length)
        {
            byte[] readBytes;
            string tempString = string.Empty;

            // A missing file returns string.Empty instead of throwing.
            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    readBytes = new byte[length];
                    // Reads up to length bytes, counted from startPosition measured from the start
                    // of the file, and then decodes them as UTF-8.
                    fs.Seek(startPosition, SeekOrigin.Begin);
                    fs.Read(readBytes, 0, length);
                    fs.Close();
                    fs.Dispose();
                }
                tempString = Encoding.UTF8.GetString(readBytes);
            }
            return tempString;
        }
        public string DecryptAES(string cipherText, string strKey)
        {
            Debug.Log("cipherText：" + cipherText);

            try
            {
                // cipherText must be Base64. The key is the UTF-8 bytes of strKey, so it must come
                // to 16, 24 or 32 bytes; otherwise setting Key throws and control passes to the
                // catch below.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                RijndaelManaged rijndaelManaged = new RijndaelManaged();
                rijndaelManaged.Key = Encoding.UTF8.GetBytes(strKey);
                rijndaelManaged.BlockSize = 128;
                rijndaelManaged.Mode = CipherMode.CBC;
                rijndaelManaged.Padding = PaddingMode.PKCS7;

                byte[] plainBytes = rijndaelManaged.CreateDecryptor().TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
                string result = Encoding.UTF8.GetString(plainBytes);
                //初始化清理
                rijndaelManaged.Clear();
                return result;
            }
            catch (Exception exception)
            {
                // Every failure, from Base64 parsing to padding, sets Error and returns null,
                // which leaves fields such as param1 or param2 null.
                Debug.LogError("解密失败" + exception.Message);
                error = true;
                return null;

            }
        }

        public string GetMD5(string myString)
        {
            // Produces 32 lowercase hex characters, two for each of the 16 hash bytes through
            // "x2"; for example, byte 0x0A becomes "0a".
            MD5CryptoServiceProvider fromData = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.UTF8.GetBytes(myString);
            byte[] hashedDataBytes = fromData.ComputeHash(bytes);
            string hashedDataString = null;
            for (int i = 0; i < hashedDataBytes.Length; i++)
            {
                hashedDataString += hashedDataBytes[i].ToString("x2");
            }
            return hashedDataString;
        }
    }

}

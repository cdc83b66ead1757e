/*
 * Validates an encrypted launch string. AppStart is given a key, company name and application
 * name, then IsRunApp decrypts the string, parses it as JSON into AppStartInfo, checks its MD5
 * stamp against the stored names plus its time, and passes that time to
 * DataTimeExtensions.IsTimeOut. On success it builds a ProjectInfo from the parsed fields; failed
 * checks write a message to the static error field shared by all instances.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SELBETO.APP
{
    public class AppStart : IAPPWork
    {
        private AppStartInfo startInfo;
        public static string error;                // 错误信息
        private string key;                                // 验证码
        private string companyName;        // 公司名称
        private string appName;                // 应用名称
        public AppStart()
        {

        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_key">验证码</param>
        /// <param name="_companyName">公司名称</param>
        /// <param name="_appName">应用名称</param>
        /// <param name="platform">平台：0：window；1：Android；2：ios</param>
        public AppStart(string _key,string _companyName,string _appName,int platform=0)
        {
            // Only platform 0 changes the name. A path of more than two backslash-separated parts
            // gets ".vshost" appended when its second-to-last part is exactly "debug", and a name
            // of one or two parts always gets it; e.g. "C:\bin\debug\App" has 4 parts with "debug"
            // at index 2, giving "C:\bin\debug\App.vshost".
            switch (platform)
            {
                case 0:
                    string[] appName = _appName.Split('\\');
                    if (appName.Length>2)
                    {
                        if (appName[appName.Length-2].Equals("debug")==true)
                        {
                            _appName += ".vshost";
                        }
                    }
                    else
                    {
                        _appName += ".vshost";
                    }
                    break;
            }
            AppInit(_key, _companyName, _appName);
        }
        /// <summary>
        /// 初始化参数
        /// </summary>
        public void AppInit(string _key,string _companyName,string _appName)
        {
            this.key = _key;
            this.companyName = _companyName;
            this.appName = _appName;
        }
        /// <summary>
        /// 验证启动参数，通过后输出项目信息
        /// </summary>
        public bool IsRunApp(string info, out ProjectInfo content)
        {
            content = null;
            // AppInfo must succeed first because it sets startInfo, which the MD5 and time checks
            // read; short-circuiting keeps them from running otherwise.
            if (!AppInfo(info) || !IsEqualsMD5() || IsOutTime())
            {
                return false;
            }
            content = new ProjectInfo(startInfo.appName, startInfo.modelName, startInfo.userName, startInfo.teacherUserName, startInfo.calss);
            return true;
        }
        /// <summary>
        /// 解密后的参数信息
        /// </summary>
        private bool AppInfo(string _info)
        {
            // Decrypts with the key from AppInit; a null or empty result is rejected before JSON
            // parsing.
            string info = RSAHelper.RsaDecrypt(key, _info);
            if (string.IsNullOrEmpty(info))
            {
                error = "验证失败：解密后参数为null或空";
                return false;
            }
            try
            {
                // Malformed JSON throws and is caught below, while the JSON text "null" yields
                // null and is handled after.
                startInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<AppStartInfo>(info);
            }
            catch (Exception e)
            {
                error ="验证失败："+ e.Message;
                return false;
            }
            if (startInfo==null)
            {
                error = "验证失败：解密后参数为null";
                return false;
            }
            return true;
        }
        /// <summary>
        /// MD5验证
        /// </summary>
        private bool IsEqualsMD5()
        {
            // Joined with no separator, so the sender must hash the same concatenation, e.g. "App"
            // + "Co" + "12345" gives "AppCo12345".
            string str = appName + companyName + startInfo.time;
            string md5 = GetMD5(str);
            if (md5.Equals(startInfo.md5))
            {
                return true;
            }
            else
            {
                error = "验证失败：MD5验证不通过";
                return false;
            }
        }
        /// <summary>
        /// 超时验证
        /// </summary>
        private bool IsOutTime()
        {
            try
            {
                // int.Parse throws on a null, non-numeric or out-of-range time, which goes to the
                // catch.
                bool b = DataTimeExtensions.IsTimeOut(int.Parse(startInfo.time));
                if (b==true)
                {
                    error = "验证失败：连接超时";
                }
                return b;
            }
            catch (Exception)
            {
                error = "验证失败：目标客户端连接时间格式错误time = " + startInfo.time;
                return false;
            }
        }
        /// <summary>
        /// 获取MD5
        /// </summary>
        private string GetMD5(string myString)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] fromData = Encoding.UTF8.GetBytes(myString);

            byte[] targetData = md5.ComputeHash(fromData);

            string byte2String = null;

            for (int i = 0; i < targetData.Length; i++)
            {
                // Lowercase hex without padding, so 0x0A adds "a" and 0xFF adds "ff"; the result
                // can be shorter than 32 characters.
                byte2String += targetData[i].ToString("x");
            }

            return byte2String;
        }
    }
}

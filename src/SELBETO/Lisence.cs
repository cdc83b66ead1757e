/*
 * Gates entry to a scene behind a licence record of the form begin|end|count|flag|value. The
 * record is kept both in key.txt under the data folder and in PlayerPrefs under LisceneID. Start
 * reads the file first, falls back to PlayerPrefs, and creates a fresh record from the EncrypInfo
 * asset when neither exists. A passing record has its count decremented and is written back to
 * both stores before the button is shown. A failed check shows ErrorInfo and stops with the button
 * still hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SELBETO
{
    public class Lisence : MonoBehaviour
    {
        public string SceneName;
        EncrypInfo encrypInfoData;
        string password;
        public Text LogText;
        [TextArea(2,5)]
        public string ErrorInfo;
        string keyPath;
        bool isLock;
        public GameObject Button;
        int logCounts;
        int logDays;

        void Awake()
        {
            Util.FullScreen(true);
        }

        IEnumerator Start()
        {
            keyPath = Application.dataPath + "/key.txt";
            // The asset named __EncrypInfo must exist in a Resources folder; its Password is the
            // key for every stored record.
            encrypInfoData = Resources.Load<EncrypInfo>("__EncrypInfo");
            password = encrypInfoData.Password;
            isLock = true;
            Button.SetActive(false);
            WWW www1 = new WWW("file://" + keyPath);
            yield return www1;
            // A null error means key.txt was read; any error, such as a missing file, takes the
            // PlayerPrefs branch.
            if (www1.error == null)
            {
                Debug.Log("授权文件已存在：");
                byte[] byte_Down = www1.bytes;
                // Reading undoes a byte-level layer and then a string-level layer, so what is
                // written back is the string-encrypted record passed with the password.
                byte_Down = EncryptUtil.DecryptByte(byte_Down,encrypInfoData.Password);
                //字节数组转化成密文字符串
                string key = Encoding.UTF8.GetString(byte_Down);
                //解密成明文字符串
                key = EncryptUtil.Decrypt(key, password);
                Debug.Log(key);
                // Fewer than five fields, a non-numeric count or a non-boolean flag throws here
                // and ends the coroutine.
                string[] list = key.Split('|');
                string beginTime = list[0];
                string endTime = list[1];
                int counts = int.Parse(list[2]);
                bool IsLock = bool.Parse(list[3]);
                string lisceneValue = list[4];
                if (lisceneValue == encrypInfoData.LisceneValue)
                {
                    // When the fourth field is true, the date and count checks are skipped,
                    // nothing is rewritten, and the displayed remaining values stay 0.
                    if(!IsLock)
                    {
                        if (CompareUseTime(beginTime, endTime))
                        {
                            if (CompareUseCount(counts))
                            {
                                // Each successful start uses one run: a record with count 3 is
                                // saved with 2, and a record with 1 is saved with 0, which the
                                // next start rejects.
                                counts -= 1;
                                logCounts = counts;
                                logDays = GetDays(endTime);
                                key = beginTime + "|" + endTime + "|" + counts + "|" + IsLock+ "|" + lisceneValue;
                                PlayerPrefs.SetString(encrypInfoData.LisceneID, EncryptUtil.Encrypt(key, password));
                                EncryptUtil.CreatDataToFile(EncryptUtil.Encrypt(key, password), password, keyPath);
                                Debug.Log("剩余次数：" + counts);
                            }
                            else
                            {
                                Debug.Log(ErrorInfo);
                                LogText.text = ErrorInfo;
                                yield break;
                            }
                        }
                        else
                        {
                            Debug.Log(ErrorInfo);
                            LogText.text = ErrorInfo;
                            yield break;
                        }
                    }
                  
                }
                else
                {
                    Debug.Log("您的授权码错误，请拨打示例科技官方客服电话咨询：");
                    LogText.text = ErrorInfo;
                    yield break;
                }
            }
            else if (www1.error != null)
            {
                Debug.Log("授权文件不存在：");
                // This copy is decrypted at string level only, and only its date window and count
                // are checked.
                string value = PlayerPrefs.GetString(encrypInfoData.LisceneID);
                if (!string.IsNullOrEmpty(value))
                {
                    Debug.Log("始制并配置用户授权文件：");
                    string key = EncryptUtil.Decrypt(value, encrypInfoData.Password);
                    string[] list = key.Split('|');
                    string beginTime = list[0];
                    string endTime = list[1];
                    int counts = int.Parse(list[2]);
                    bool IsLock = bool.Parse(list[3]);
                    string lisceneValue = list[4];
                    if (CompareUseTime(beginTime, endTime))
                    {
                        if (CompareUseCount(counts))
                        {
                            counts -= 1;
                            logCounts = counts;
                            logDays = GetDays(endTime);
                            key = beginTime + "|" + endTime + "|" + counts + "|" + IsLock + "|" + lisceneValue;
                            PlayerPrefs.SetString(encrypInfoData.LisceneID, EncryptUtil.Encrypt(key, password));
                            EncryptUtil.CreatDataToFile(EncryptUtil.Encrypt(key, password), password, keyPath);
                            Debug.Log("剩余次数：" + counts);
                        }
                        else
                        {
                            Debug.Log(ErrorInfo);
                            LogText.text = ErrorInfo;
                            yield break;
                        }
                    }
                    else
                    {
                        Debug.Log(ErrorInfo);
                        LogText.text = ErrorInfo;
                        yield break;
                    }

                }
                else
                {
                    Debug.Log("始制并配置用户授权文件：");
                    bool isUnlock = encrypInfoData.IsUnlock;
                    bool isShowLogo = encrypInfoData.IsShowLogo;
                    // Dates are stored as the date part of the culture-formatted DateTime string,
                    // which DateTime.Parse later reads back as midnight of that day.
                    string beginTime = DateTime.Now.ToString().Split(' ')[0];
                    string endTime = DateTime.Now.AddDays(encrypInfoData.UseableDays).ToString().Split(' ')[0];
                    int counts = encrypInfoData.UseableCount;
                    string lisceneValue = encrypInfoData.LisceneValue;
                    // The new record takes its flag from IsUnlock and its count from UseableCount,
                    // and creating it spends no run.
                    string info = beginTime + "|" + endTime + "|" + counts + "|" + isUnlock + "|" + lisceneValue;
                    PlayerPrefs.SetString(encrypInfoData.LisceneID, EncryptUtil.Encrypt(info, password));
                    EncryptUtil.CreatDataToFile(EncryptUtil.Encrypt(info, password), password, keyPath);
                }
            }

            www1.Dispose();
            www1 = null;
            isLock = true;
            Button.SetActive(true);
            // logDays and logCounts are set only on paths that spent a run, so they read 0 when a
            // record was just created or the checks were skipped.
            LogText.text = "剩余授权天数：" + logDays +"\r\n"+ "剩余使用次数：" + logCounts + "\r\n" + "点击“连接电源”确认启动软件" ;
            Debug.Log("检测成功");
        }
        public void Load()
        {
            // isLock is set at the top of Start, before any check runs.
            if(isLock)
            {
                SceneManager.LoadScene(SceneName);
            }
        }
        /// <summary>
        /// 软件使用时间是否过期
        /// </summary>
        public static bool CompareUseTime(string minTime, string maxTime)
        {
            DateTime currentTime = DateTime.Now;
            // Both ends are dates without a time and parse as midnight, so the window runs from
            // the start of the begin day until the start of the end day.
            if (currentTime >= DateTime.Parse(minTime))
            {
                if (currentTime <= DateTime.Parse(maxTime))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断授权时间是否到期
        /// </summary>
        public static bool CompareUseTime(DateTime _curTime, string maxTime)
        {
            if (_curTime <= DateTime.Parse(maxTime))
            {
                return true;
            }
            return false;
        }

        public static bool CompareUseCount(int _curCount)
        {
            if(_curCount>0)
            {
                return true;
            }
            return false;
        }

        public static int GetDays(string _maxTime)
        {
            DateTime currentTime = DateTime.Now;
            DateTime maxTime = DateTime.Parse(_maxTime);
            // TimeSpan.ToString puts whole days before the first '.' only when the span is at
            // least a day; otherwise the text before it is hh:mm:ss. So 3 days 4 hours gives
            // "3.04:00:00…" and returns 3. Five hours gives 0, and a date 2 days 3 hours in the
            // past gives -2.
            string str=maxTime.Subtract(currentTime).ToString();
            if(str.Split('.')[0].Contains(":"))
            {
                return 0;
            }
            else
            {
                string s = maxTime.Subtract(currentTime).ToString();
                return int.Parse(s.Split('.')[0]);
            }           
        }
    }
}

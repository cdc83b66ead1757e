using System;
using UnityEngine;

namespace SELBETO
{
    [CreateAssetMenu(menuName = "创建加密配置信息")]
    public class EncrypInfo : ScriptableObject
    {
        /// <summary>
        /// 字符串加密的秘钥
        /// </summary>
        public string Password;
        /// <summary>
        /// 授权码标识符
        /// </summary>
        public string LisceneID;
        /// <summary>
        /// 解锁密码
        /// </summary>
        public string LisceneValue;

        /// <summary>
        /// 是否解锁文字播放
        /// </summary>
        public bool IsUnlock;
        /// <summary>
        /// 是否显示软件架子logo
        /// </summary>
        public bool IsShowLogo;
        /// <summary>
        /// 是否锁定机器
        /// </summary>
        public bool IsLockMachine;
        /// <summary>
        /// 可使用次数
        /// </summary>
        public int UseableCount;
        /// <summary>
        ///起始使用天数
        /// </summary>
        public string StartDay;
        /// <summary>
        /// 可使用天数
        /// </summary>
        public int UseableDays;

        /// <summary>
        /// StartDay keeps only the text before the first space of the current local time. Its date
        /// format therefore follows the machine's culture settings.
        /// </summary>
        public EncrypInfo()
        {
            StartDay = DateTime.Now.ToString().Split(' ')[0];
        }
    }
}

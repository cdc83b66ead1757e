using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// unity发送数据到电脑端
    /// </summary>
    public class SendMobileMsg
    {
        /// <summary>
        /// 获取数据包路径
        /// </summary>
        public const string getCommonPath = "GetCommonPath";
        /// <summary>
        /// 获取书的小模型XML
        /// </summary>
        public const string bookModelXML = "BookModelXML";
        /// <summary>
        /// 获取场景类型
        /// </summary>
        public const string getSceneType = "GetSceneType";
        /// <summary>
        /// 播放视频热点
        /// </summary>
        public const string hotSpotVideo = "HotSpotVideo";
        /// <summary>
        /// 播放音频热点
        /// </summary>
        public const string hotSpotAudio = "HotSpotAudio";
        /// <summary>
        /// 播放图片热点
        /// </summary>
        public const string hotSpotImage = "HotSpotImage";
        /// <summary>
        /// 播放链接热点
        /// </summary>
        public const string hotLink = "HotLink";
        /// <summary>
        /// 没有找到模型对应内容
        /// </summary>
        public const string notFoundModelContent = "NotFoundModelContent";
        /// <summary>
        /// 退出应用
        /// </summary>
        public const string unityQuit = "UnityQuit";

        public SendMobileMsg(){

        }

        /// <summary>
        /// 发送消息到unity android
        /// </summary>
        /// <param name="funcName">调后台的方法名称</param>
        /// <param name="parm"></param>
        public static object SendMsgToMobile<T>(string funcName, object parm1 = null,object parm2 = null)
        {
            // Both branches only log and return null, so every caller gets null back and has to
            // supply its own fallback.
            if (parm1 != null)
            {
                // parm1 and parm2 are cast to string for logging, so only strings or null may be
                // passed as arguments.
                Debug.LogFormat("方法:{0} 传递参数:{1} - {2}", funcName, (string)parm1,(string)parm2);
                return null;
            }
            else
            {
                Debug.LogFormat("方法:{0} 不带参数", funcName);
                return null;
            }
        }

        public static void SendMsgToMobile(string funcName,object parm = null)
        {
            // The same cast applies here: parm has to be a string or null.
            Debug.LogFormat("方法:{0} 传递参数:{1}", funcName, (string)parm);
        }


        #region Android
        /// <summary>
        /// 设置更改系统状态栏图标颜色的方向
        /// </summary>
        /// <param name="_value"></param>
        public static void SetAndroidStatusBar(int _value)
        {
            
        }
        #endregion
    }
}

/*
 * Answers the app's requests to the host side by sending named messages through
 * SendMobileMsg.SendMsgToMobile and turning each reply into a result. A null or empty reply falls
 * back to a local value: the streaming assets folder as the data path, a bundled BookModel.xml for
 * the book models, or false for the hot spot and link calls. MenuBtnMsg routes a tapped menu cell,
 * by the cell's Type, to one of these calls or to a model load.
 */
using System;
using UnityEngine;
using TouchScript;

namespace SELBETO
{
    /// <summary>
    /// unity和电脑端数据交接基类
    /// </summary>
    public class UnityMobileMsgControll : ISendMsgMobile,Anatomy.IMenuListMsg
    {
        /// <summary>
        /// Rewritten on every GetCommonPath call rather than reused.
        /// </summary>
        private string commonPath;
        
        public UnityMobileMsgControll()
        {
        }

        /// <summary>
        /// 获取数据包路径(绝对路径)
        /// </summary>
        /// <returns></returns>
        public string GetCommonPath()
        {
            // The reply is cast to string, and a null or empty reply falls back to
            // Application.streamingAssetsPath.
            commonPath = (string)SendMobileMsg.SendMsgToMobile<string>(SendMobileMsg.getCommonPath);
            if(string.IsNullOrEmpty(commonPath))
            {
                commonPath = Application.streamingAssetsPath;
            }
            return commonPath;
        }

        /// <summary>
        /// 获取书小模型的XML
        /// </summary>
        /// <returns></returns>
        public string BookModelXML()
        {
            // The reply is treated as a file path. Without a reply the BookModel.xml under
            // streaming assets is used instead, and in both cases the path goes through
            // ReadFileNoCompress.
            string xmlStr = (string)SendMobileMsg.SendMsgToMobile<string>(SendMobileMsg.bookModelXML);
            if(string.IsNullOrEmpty(xmlStr))
            {
                xmlStr = Application.streamingAssetsPath + "/ParisARBook/BookModel.xml";
                xmlStr = xmlStr.ReadFileNoCompress();
            }
            else
            {
                xmlStr = xmlStr.ReadFileNoCompress();
            }
            Debug.Log("modelXml = " + xmlStr);
            return xmlStr;
        }


        /// <summary>
        /// 打开超链接
        /// </summary>
        /// <returns></returns>
        public bool HotLink(string linkURL)
        {
            object temp = SendMobileMsg.SendMsgToMobile<bool>(SendMobileMsg.hotLink, linkURL);
            // A null reply counts as not opened; a non-null reply is unboxed as a bool.
            if (temp != null)
                return (bool)temp;
            else
                return false;
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        /// <returns></returns>
        public bool HotSpotAudio(string path)
        {
            object temp = SendMobileMsg.SendMsgToMobile<bool>(SendMobileMsg.hotSpotAudio, path);
            if (temp != null)
                return (bool)temp;
            else
                return false;
        }

        /// <summary>
        /// 图片热点方法
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public bool HotSpotImage(string path, string content)
        {
            object Tempobj = SendMobileMsg.SendMsgToMobile<bool>(SendMobileMsg.hotSpotImage, path, content);
            if (Tempobj != null)
                return (bool)Tempobj;
            return false;
        }

        /// <summary>
        /// 播放视频热点
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool HotSpotVideo(string path,string content)
        {
            object Tempobj = SendMobileMsg.SendMsgToMobile<bool>(SendMobileMsg.hotSpotVideo, path,content);
            if(Tempobj != null)
                return (bool)Tempobj;
            return false;
        }

        /// <summary>
        /// 响应菜单按钮触发动作
        /// </summary>
        /// <returns></returns>
        public bool MenuBtnMsg(object _data)
        {
            // Returns false for null data, for an object that is not a TreeMenuCell, or for an
            // empty Value; every other case returns true, whatever the called action reports.
            if (_data == null)
                return false;

            var cell = _data as Anatomy.TreeMenuCell;
            if (cell == null)
                return false;

            if(string.IsNullOrEmpty(cell.treeMenuData.Value))
                return false;

            string tempPath = ViewModelBinder.Get<Anatomy.AnatomyViewModel>().LoadModelPath;
            // A relative Value is trimmed and joined to the loaded model's folder, so
            // LoadModelPath "/data/heart" with Value " clip.mp4 " gives "/data/heart/clip.mp4".
            tempPath = System.IO.Path.Combine(tempPath, cell.treeMenuData.Value.Trim());
            string tempContent = cell.treeMenuData.Content;
            // When Content is empty, the cell Name is used as the content instead.
            if (string.IsNullOrEmpty(tempContent))
            {
                tempContent = cell.treeMenuData.Name;
            }
            Debug.Log("按钮类型:" + cell.treeMenuData.Type);
            // Types that match no case do nothing but still return true.
            switch(cell.treeMenuData.Type)
            {
                case "Audio":
                    bool temp = HotSpotAudio(tempPath);
                    break;
                case "Video":
                    bool isPlay = HotSpotVideo(tempPath, tempContent);
                    break;
                case "Image":
                    bool isPlay1 = HotSpotImage(tempPath, tempContent);
                    break;
                // Links pass the raw Value, not the combined path.
                case "WebSite":
                    //链接非全局工具
                    bool isPlay2 = HotLink(cell.treeMenuData.Value);
                    break;
                case "Prefab":
                    // Prefab paths join GetCommonPath, a '/' and the untrimmed Value. The load has
                    // no completion callback, and the model view is then told the tool prefab
                    // name.
                    string tempPath1 = GetCommonPath() + "/" + cell.treeMenuData.Value;
                    MonoSingleton<Anatomy.AnatomyManager>.Instance.Load(tempPath1, null);
                    ManagerCenter.Dispatch(ViewType.MODEL, "ModelName", "Tool_Prefab");
                    break;
            }
            return true;
        }

        /// <summary>
        /// 没有找到模型对应内容
        /// </summary>
        /// <param name="content"></param>
        public void NotFoundModelContent(string content)
        {
            SendMobileMsg.SendMsgToMobile(SendMobileMsg.notFoundModelContent, content);
        }

        /// <summary>
        /// 退出应用
        /// </summary>
        public void UnityQuit()
        {
            // The bundle path is cleared and the run mode quit before the host is told to quit.
            Anatomy.ARAnatomyManager.currentBundlePath = null;
            SimpleContext.Get<IVRARSetup>().Quit();
            SendMobileMsg.SendMsgToMobile(SendMobileMsg.unityQuit);
        }

    }
}

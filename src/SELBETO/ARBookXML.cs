/*
 * Parses the book's model XML, supplied by ISendMsgMobile, into static lists that
 * ARBookMenuControl and ARMgr read. GetModelList clears all three lists and then walks the
 * children of the root data element, recursing into module elements and reading each leaf three
 * element. Each leaf that has an icon becomes an ARCardInfo. Its model folder goes to
 * modelPalthList if it contains icon-96.png, and to nonModelPathList otherwise; ARBookMenuControl
 * checks that second list again later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;
using SELBETO;

namespace SELBETO
{
    /// <summary>
    /// AR模型加载
    /// </summary>
    public class ARBookXML
    {
        private static List<ARCardInfo> arCardInfoList = new List<ARCardInfo>();
        public static List<ARCardInfo> ARCardInfoList
        {
            get { return ARBookXML.arCardInfoList; }
        }
        //ARBookXML文件资源路径保存
        public static List<string> modelPalthList = new List<string>();
        //不存在模型文件资源的保存
        public static List<string> nonModelPathList = new List<string>();

        /// <summary>
        /// Set on each GetModelList call and put in front of every icon and model path.
        /// </summary>
        public static string bookPath = null;


        /// <summary>
        /// 获取所有模型加载的路径
        /// </summary>
        public static List<string> GetModelList()
        {
            bookPath = SimpleContext.Get<ISendMsgMobile>().GetCommonPath();
            arCardInfoList.Clear();
            modelPalthList.Clear();
            nonModelPathList.Clear();
            string fileCommonText = GetXMLContent();
            Debug.Log(fileCommonText);
            //解析xml文件
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws on malformed text; only the children of the data element are walked.
            xmlDoc.LoadXml(fileCommonText);
            XmlNode node = xmlDoc.SelectSingleNode("data");
            ModelNodeList(node.ChildNodes);
            return modelPalthList;
        }
        /// <summary>
        /// 获取模型组XML数据
        /// </summary>
        private static string GetXMLContent()
        {
            string fileCommonText = SimpleContext.Get<ISendMsgMobile>().BookModelXML();
            return fileCommonText;
        }

        private static void ModelNodeList(XmlNodeList catalogNodeList)
        {
            for (int m = 0; m < catalogNodeList.Count; m++)
            {
                if (catalogNodeList[m].Name.Equals("module"))
                {
                    ModelNodeList(catalogNodeList[m].ChildNodes);
                }
                else if (catalogNodeList[m].Name.Equals("three"))
                {
                    // Only leaf entries describe a card; other three entries are skipped and not
                    // recursed into.
                    if (catalogNodeList[m].Attributes["role"].Value.Equals("leaf"))
                    {
                        string icon = null;
                        string modelcn = null;
                        string modelpath = null;
                        foreach (XmlElement element in catalogNodeList[m].ChildNodes)
                        {
                            XmlNodeList node = element.ChildNodes;
                            if (element.Name.Equals("image"))
                            {
                                // The icon path is the text under the first child of the image
                                // element.
                                if (node[0].ChildNodes[0]!=null)
                                {
                                    icon = node[0].ChildNodes[0].Value;
                                }
                            }
                            else if (element.Name.Equals("modelcn"))
                            {
                                modelcn = node[0].Value;
                            }
                            else if (element.Name.Equals("modelpath"))
                            {
                                modelpath = node[0].Value;
                                // Every occurrence of '/model' is removed, so 'pages/heart/model'
                                // becomes 'pages/heart'.
                                modelpath = modelpath.Replace("/model", ""); ;
                            }
                        }
                        // An entry without an icon adds no card and no path to either list.
                        if (!string.IsNullOrEmpty(icon))
                        {
                            ARCardInfo aRCardInfo = new ARCardInfo();

                            var t1 = icon.LastIndexOf('/') + 1;
                            // The target name is the icon file name up to its first dot, so
                            // 'img/card01.jpg' gives 'card01'.
                            aRCardInfo.imageName = icon.Substring(t1).Split('.')[0];

                            aRCardInfo.imagePath = bookPath + "/" + icon;

                            aRCardInfo.modelPath = bookPath + "/" + modelpath;
                            aRCardInfo.modelName = modelcn;
                            // ARMgr casts this value to EasyImageTargetController.TargetType.
                            aRCardInfo.imageType = 1;
                            // Cards are added whether or not the model is present, so ARMgr
                            // creates a target for each one.
                            arCardInfoList.Add(aRCardInfo);

                            if (System.IO.Directory.Exists(aRCardInfo.modelPath) && System.IO.File.Exists(aRCardInfo.modelPath + "/icon-96.png"))
                            {
                                modelPalthList.Add(aRCardInfo.modelPath);
                                Debug.Log(modelcn);
                                Debug.Log(modelpath);
                                Debug.Log(icon);
                                Debug.Log("--------------------------------------");
                            }
                            else
                            {
                                nonModelPathList.Add(aRCardInfo.modelPath);
                                Debug.LogFormat("当前AR模型 {0} 不存在  路径为：{1}", modelcn, bookPath + "/" + modelpath);
                            }
                        }

                    }
                }

            }
        }
    }
}

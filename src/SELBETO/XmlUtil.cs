namespace SELBETO
{
    /// <summary>
    /// XML file helpers; creating and adding items currently do nothing.
    /// </summary>
    public class XmlUtil
    {
        /// <summary>
        /// 创建Xml文件
        /// </summary>
        /// <param name="_path">文件路径</param>
        public static void CreatXML<T>(string _path) where T : class
        {
        }

        /// <summary>
        /// 删除XML文件
        /// </summary>
        public static void DeleteXMLFile(string _path)
        {
            // The result of the deletion is discarded, so callers are not told about failure.
            bool isOk = FileUtil.DeleteFile(_path);
        }

        /// <summary>
        /// 增加XML数据个体
        /// </summary>
        public static void AddXMLItem(string _path)
        {
        }
    }
}

namespace SELBETO.APP
{
    /// <summary>
    /// Values are stored exactly as given; nothing here validates them.
    /// </summary>
    class AppStartInfo
    {
        /// <summary>
        /// 应用程序名称
        /// </summary>
        public string appName;
        /// <summary>
        /// 模块名称
        /// </summary>
        public string modelName;
        /// <summary>
        /// 连接时间（时间戳）
        /// </summary>
        public string time;
        /// <summary>
        /// 防伪验证码
        /// </summary>
        public string md5;
        /// <summary>
        /// 登陆账号
        /// </summary>
        public string userName;
        /// <summary>
        /// 教师账户
        /// </summary>
        public string teacherUserName;
        /// <summary>
        /// 班级
        /// </summary>
        public string calss;
        /// <summary>
        /// All seven parameters are strings, so a swapped argument still compiles and lands in the
        /// wrong field; keep call sites in this order.
        /// </summary>
        public AppStartInfo(  string _appName, string _modelName, string _time, string _md5, string _userName, string _teacherUserName, string _class)
        {
            this.appName = _appName;
            this.modelName = _modelName;
            this.time = _time;
            this.md5 = _md5;
            this.userName = _userName;
            this.teacherUserName = _teacherUserName;
            calss = _class;
        }
    }
}

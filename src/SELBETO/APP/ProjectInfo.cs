/*
 * Plain data holder for the app, model, user, teacher user and class names; the constructor copies
 * its five arguments in order into the public fields, with _class stored in calss.
 */
namespace SELBETO.APP
{
    public class ProjectInfo
    {
        public string appName;
        public string modelName;
        public string userName;
        public string teacherUserName;
        public string calss;

        public ProjectInfo(string _appName, string _modelName, string _userName, string _teacherUserName, string _class)
        {
            appName = _appName;
            modelName = _modelName;
            userName = _userName;
            teacherUserName = _teacherUserName;
            calss = _class;
        }
    }
}

/*
 * Base for file access relative to a root folder. Subclasses supply the synchronous and coroutine
 * reads. Writing is shared: it joins the root and the relative path, then hands the text to
 * FileUtil.Write.
 */
using System;

namespace SELBETO
{
    public abstract class AbstractFileOperation : IFileOperation
    {
        protected string mRootPath;
        public string RootPath
        {
            get { return mRootPath; }
            set { mRootPath = value; }
        }
        public AbstractFileOperation()
        {

        }
        public AbstractFileOperation(string _rootPath)
        {
            mRootPath = _rootPath;
        }

        /// <summary>
        /// With root "Data" and path "a.txt" the target is "Data/a.txt"; with a null or empty root
        /// the path is used as given.
        /// </summary>
        public virtual void WriteFile(string _path, string _cnt)
        {
            using (PString stringBuilder = new PString())
            {
                stringBuilder.Add(mRootPath);
                if(!string.IsNullOrEmpty(mRootPath))
                {
                    stringBuilder.Add("/");
                }
                var t = stringBuilder.Add(_path);
                FileUtil.Write(stringBuilder.ToString(), _cnt);
            }
        }

        public abstract string ReadFile(string _path);

        public abstract System.Collections.IEnumerator ReadFileAsyn(string _path, Action<string> _result);
    }
}

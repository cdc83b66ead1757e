using System;

namespace SELBETO
{
    /// <summary>
    /// 文件读写接口: paths are relative to RootPath.
    /// </summary>
    public interface IFileOperation
    {
        string RootPath { get; set; }

        void WriteFile(string _path, string _cnt);

        string ReadFile(string _path);

        System.Collections.IEnumerator ReadFileAsyn(string _path, Action<string> _result);
    }
}

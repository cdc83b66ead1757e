// Stands in for the Windows file dialog (comdlg32 GetOpenFileName/GetSaveFileName with its
// OPENFILENAME record). No dialog can be shown here: the dialog returns no choice, unless the
// caller has already put a full path into `file`, which is then taken as the choice, or a test
// has set `FileDlgChoice.Next`, the path the next dialog returns.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SELBETO
{
    /// <summary>
    /// 打开文件对话框的参数（OPENFILENAME）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class OpenFileDlg
    {
        public int structSize = 0;
        public IntPtr dlgOwner = IntPtr.Zero;
        public string filter = null;
        public string file = null;
        public int maxFile = 0;
        public string fileTitle = null;
        public int maxFileTitle = 0;
        public string initialDir = null;
        public string title = null;
        public int flags = 0;
    }

    /// <summary>
    /// 保存文件对话框的参数（OPENFILENAME）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class SaveFileDlg : IDisposable
    {
        public int structSize = 0;
        public IntPtr dlgOwner = IntPtr.Zero;
        public string filter = null;
        public string file = null;
        public int maxFile = 0;
        public string fileTitle = null;
        public int maxFileTitle = 0;
        public string initialDir = null;
        public string title = null;
        public int flags = 0;
        public string defExt = null;

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// 打开文件对话框
    /// </summary>
    public static class OpenFileDialog
    {
        /// <summary>
        /// 选中文件时返回true，路径在 dlg.file
        /// </summary>
        public static bool GetOpenFileName(OpenFileDlg dlg)
        {
            string path = FileDlgChoice.Get(dlg.file);
            if (path == null)
            {
                return false;
            }
            dlg.file = path;
            dlg.fileTitle = Path.GetFileName(path);
            return true;
        }
    }

    /// <summary>
    /// 保存文件对话框
    /// </summary>
    public static class SaveFileDialog
    {
        /// <summary>
        /// 选定保存路径时返回true，路径在 dlg.file
        /// </summary>
        public static bool GetSaveFileName(SaveFileDlg dlg)
        {
            string path = FileDlgChoice.Get(dlg.file);
            if (path == null)
            {
                return false;
            }
            dlg.file = path;
            dlg.fileTitle = Path.GetFileName(path);
            return true;
        }
    }

    /// <summary>
    /// 对话框的选择：file 中已有完整路径时就是它，否则（空缓冲区、只有文件名）没有选择
    /// </summary>
    public static class FileDlgChoice
    {
        /// <summary>
        /// 测试设置的下一次对话框的选择，用一次
        /// </summary>
        public static string Next;

        public static string Get(string _file)
        {
            if (Next != null)
            {
                _file = Next;
                Next = null;
            }
            if (_file == null)
            {
                return null;
            }
            string path = _file.TrimEnd('\0');
            if (path.Length == 0 || path.IndexOf('\0') >= 0 || !Path.IsPathRooted(path))
            {
                return null;
            }
            return path;
        }
    }
}

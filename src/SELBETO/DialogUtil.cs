/*
 * Fills an OpenFileDlg or SaveFileDlg record and hands it to OpenFileDialog or SaveFileDialog.
 * These take the choice from FileDlgChoice.Get: either a rooted path already in file, or
 * FileDlgChoice.Next. Open's buffer starts as NUL characters only, so it picks a file only through
 * FileDlgChoice.Next. Save then writes the bytes with FileUtil.WriteBytes.
 */
using System.IO;

namespace SELBETO
{
    /// <summary>
    /// 系统对话框工具：选择文件、选择文件夹、保存数据
    /// </summary>
    public static class DialogUtil
    {
        /// <summary>
        /// 选择一个文件，没有选择时返回空字符串
        /// </summary>
        /// <param name="_title">对话框标题</param>
        public static string Open(string _title)
        {
            OpenFileDlg dlg = new OpenFileDlg();
            dlg.structSize = System.Runtime.InteropServices.Marshal.SizeOf<OpenFileDlg>(dlg);
            dlg.dlgOwner = Windows32DLL.GetCurForegroundWindow();
            // The filter is pairs of display text and pattern, separated by NUL and ended by a
            // double NUL; this one allows every file.
            dlg.filter = "文件(*.*)\0*.*\0\0";
            dlg.file = new string(new char[256]);
            dlg.maxFile = dlg.file.Length;
            dlg.fileTitle = new string(new char[64]);
            dlg.maxFileTitle = dlg.fileTitle.Length;
            dlg.title = _title;
            dlg.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;
            if (OpenFileDialog.GetOpenFileName(dlg))
            {
                return dlg.file;
            }
            return string.Empty;
        }

        /// <summary>
        /// 选择文件夹；本构建没有文件夹对话框，总是没有选择（空字符串）
        /// </summary>
        public static string OpenDirDlg()
        {
            return string.Empty;
        }

        /// <summary>
        /// 弹出保存对话框并把数据写到选定的文件；选定并写好返回true
        /// </summary>
        /// <param name="_data">要保存的数据</param>
        /// <param name="_defaultName">默认文件名，或对话框的起始文件夹</param>
        public static bool Save(byte[] _data, string _defaultName)
        {
            using (SaveFileDlg dlg = new SaveFileDlg())
            {
                dlg.structSize = System.Runtime.InteropServices.Marshal.SizeOf<SaveFileDlg>(dlg);
                dlg.dlgOwner = Windows32DLL.GetCurForegroundWindow();
                dlg.filter = "图片(*.jpg)\0*.jpg\0\0";
                dlg.defExt = "jpg";
                // An existing folder becomes the starting folder, with a buffer of NULs only, so
                // no file is chosen from it alone.
                if (!string.IsNullOrEmpty(_defaultName) && Directory.Exists(_defaultName))
                {
                    dlg.initialDir = _defaultName;
                    dlg.file = new string(new char[256]);
                }
                else
                {
                    // A name is padded with 256 NULs. Trimmed back, a rooted one such as
                    // C:\out\a.jpg is the choice, while a bare a.jpg or a null name gives none.
                    dlg.file = (_defaultName ?? string.Empty) + new string(new char[256]);
                }
                dlg.maxFile = dlg.file.Length;
                dlg.fileTitle = new string(new char[64]);
                dlg.maxFileTitle = dlg.fileTitle.Length;
                dlg.title = "Save File";
                dlg.flags = 0x00080000 | 0x00000800 | 0x00000002;
                if (!SaveFileDialog.GetSaveFileName(dlg))
                {
                    return false;
                }
                // Returns the result of WriteBytes, so a failed write also gives false.
                return FileUtil.WriteBytes(dlg.file, _data);
            }
        }
    }
}

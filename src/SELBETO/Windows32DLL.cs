/*
 * Passes the result of user32's GetForegroundWindow straight through a public method, so callers
 * get the handle of the window now in the foreground.
 */
using System;
using System.Runtime.InteropServices;

namespace SELBETO
{
    /// <summary>
    /// Windows窗口函数
    /// </summary>
    public static class Windows32DLL
    {
        [DllImport("user32")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// 当前前台窗口（对话框的父窗口）
        /// </summary>
        public static IntPtr GetCurForegroundWindow()
        {
            // Windows may return IntPtr.Zero here, for example while a window is losing
            // activation.
            return GetForegroundWindow();
        }
    }
}

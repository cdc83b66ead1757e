/*
 * On Windows, finds the first top-level window owned by the current process and sets its title to
 * WindowName, using user32 calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class SetWindowText : MonoBehaviour
{
    [DllImport("user32", CharSet = CharSet.Unicode)]

    static extern bool SetWindowTextW(IntPtr hwnd, string title);

    [DllImport("user32")]
    static extern int EnumWindows(EnumWindowsCallBack lpEnumFunc, IntPtr lParam);


    private IntPtr myWindowHandle;

    public string WindowName = "CAS_TIMS";

    public void Start()
    {
        IntPtr paraent = (IntPtr)System.Diagnostics.Process.GetCurrentProcess().Id;
        // EnumWindows calls back once per top-level window and stops early when the callback
        // returns false. The handle is therefore set before SetWindowTextW runs.
        EnumWindows(new EnumWindowsCallBack(EnumWindCallback), paraent);
        // If no window matched, the handle is still IntPtr.Zero.
        bool b2 = SetWindowTextW(myWindowHandle, WindowName);
    }

    [DllImport("user32")]
    private static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref IntPtr lpdwProcessId);
    private bool EnumWindCallback(IntPtr hwnd, IntPtr lParam)
    {
        IntPtr zero = IntPtr.Zero;
        // The window's owning process id is written into the ref argument and compared with the id
        // passed as lParam.
        uint num = GetWindowThreadProcessId(hwnd, ref zero);
        if (zero == lParam)
        {
            myWindowHandle = hwnd;
            return false;
        }
        return true;
    }

    private delegate bool EnumWindowsCallBack(IntPtr hwnd, IntPtr lParam);
}

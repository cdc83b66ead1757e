/*
 * Wraps Win32 user32 calls to control the player's own window: find it, minimise, maximise or
 * restore it, and strip its frame. It also sets the window's position and size, shows or hides the
 * taskbar, and drags the window with the mouse. Both constructors find the handle by enumerating
 * top-level windows for one owned by this process, falling back to the foreground window. They
 * store it in the static currentWindow, which every later call uses and which the newest instance
 * overwrites. WinType records the last state requested through this class, not a state read back
 * from the system.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace SELBETO
{
    public class WinTools
    {
        /// <summary>
        /// Holds the result of the EnumWindows callback; it is zero after a search that finds no
        /// window of this process.
        /// </summary>
        public IntPtr myWindowHandle = IntPtr.Zero;
        public WinTypeEnum WinType;
        public enum WinTypeEnum
        {
            MIN,
            MAX,
            WIN
        }

        delegate bool EnumWindowsCallBack(IntPtr hwnd, IntPtr lParam);


        [DllImport("user32", CharSet = CharSet.Unicode)]
        private static extern bool SetWindowTextW(IntPtr hwnd, string title);

        [DllImport("user32")]
        static extern int EnumWindows(EnumWindowsCallBack lpEnumFunc, IntPtr lParam);

        [DllImport("user32")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref IntPtr lpdwProcessId);


        const uint SWP_SHOWWINDOW = 0x0040;
        const int GWL_STYLE = -16;
        const int WS_BORDER = 1;
        /// <summary>
        /// 0x80000000 is outside int's range, so unchecked is needed for the cast to a negative
        /// int.
        /// </summary>
        const int WS_POPUP = unchecked((int)0x80000000); //窗口样式      

        const int SW_SHOWMINIMIZED = 2;//激活窗口并使其图标最小化  
        const int SW_SHOWMAXIMIZED = 3;//激活窗口并使其图标最大化  
        const int SW_SHOWRESTORE = 1;//激活并显示窗口，如果窗口最小化或最大化，则系统将其恢复为原来的尺寸和位置。在恢复最小化窗口时，应用程序应该指定这个标志。
        const int SW_HIDE = 0;//隐藏窗口   
        const int SW_RESTORE = 9;//恢复窗口         


        /// <summary>
        /// 显示窗口
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);
        /// <summary>
        /// A second overload that takes an int handle, used with the int that FindWindow returns.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hwnd, int _nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter,
            int X, int Y, int cx, int cy, uint uFlags);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool SetCapture(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern bool IsZoomed(IntPtr hWnd);

        public WinTools(int _winWidth,int _winHeight)
        {
            WinType = WinTypeEnum.MIN;
            curTaskBarState = true;
            winWidth = _winWidth;
            winHeight = _winHeight;
            currentWindow = GetAppWindow();
            if (currentWindow == IntPtr.Zero)
            {
                currentWindow = GetForegroundWindow();
            }
            // Only this constructor computes screenPostion; after the parameterless one it stays a
            // default Rect.
            Init();
        }

        public WinTools()
        {
            WinType = WinTypeEnum.MIN;
            curTaskBarState = true;
            currentWindow = GetAppWindow();
            if (currentWindow == IntPtr.Zero)
            {
                currentWindow = GetForegroundWindow();
            }
        }

        /// <summary>
        /// EnumWindows calls this once per top-level window, and lParam carries this process's id.
        /// Returning false stops the enumeration, so the first window owned by the process is kept.
        /// Each non-matching window resets the result to zero.
        /// </summary>
        bool EnumWindCallback(IntPtr hwnd, IntPtr lParam)
        {
            IntPtr temp = IntPtr.Zero;
            uint rs = GetWindowThreadProcessId(hwnd, ref temp);
            bool ret;
            if (temp == lParam)
            {
                myWindowHandle = hwnd;
                ret = false;
            }
            else
            {
                myWindowHandle = IntPtr.Zero;
                ret = true;
            }
            return ret;
        }

        public IntPtr GetAppWindow()
        {
            // The process id travels as lParam, which is the only data passed to the callback.
            IntPtr curProcess = ((IntPtr)Process.GetCurrentProcess().Id);

            EnumWindows(new EnumWindowsCallBack(EnumWindCallback), curProcess);

            return myWindowHandle;
        }

        public void SetWindowText(string windowName)
        {
            bool ret = SetWindowTextW(currentWindow, windowName);
        }

        bool curTaskBarState;
        bool mIsMax;

        /// <summary>
        /// 窗口当前状态
        /// </summary>
        public void GetWindowState(Action<bool> _state)
        {
            // Fires the callback only when the zoomed state changes. mIsMax starts false, so a
            // first poll reports only a maximised window. SetTaskBar receives true in both cases.
            bool isMax = IsZoomed(currentWindow);
            if (mIsMax != isMax)
            {
                mIsMax = isMax;
                SetTaskBar(isMax ? true : true);
                if (_state != null)
                {
                    _state(isMax);
                }
            }
        }

        public bool IsMax
        {
            get
            {
                return mIsMax;
            }
        }

        public static IntPtr currentWindow;
        private int winWidth;
        private int winHeight;
        public Rect screenPostion;

        private void Init()//解决强制将窗口居中。通过参数设置窗口位置
        {            
            Resolution[] ress = Screen.resolutions;//所有分辨率
            // Centres the window on the last listed resolution: 1920x1080 with a 1280x720 window
            // gives x 320 and y 180.
            screenPostion = new Rect((ress[ress.Length - 1].width - winWidth) / 2, (ress[ress.Length - 1].height - winHeight) / 2, winWidth, winHeight);//设置窗口显示位置
        }


        public void SetMin()
        {
            bool t = ShowWindow(currentWindow, SW_SHOWMINIMIZED);//显示窗口模式   
            WinType = WinTypeEnum.MIN;
        }

        public void SetMax()
        {
            bool t = ShowWindow(currentWindow, SW_SHOWMAXIMIZED);//显示窗口模式   
            WinType = WinTypeEnum.MAX;
        }

        public void SetRestore()
        {
            bool ret = ShowWindow(currentWindow, SW_RESTORE);//恢复窗口
            WinType = WinTypeEnum.WIN;
        }
         
        public void SetTaskBar(bool active)
        {
            // curTaskBarState starts true, so an initial request to show the taskbar sends
            // nothing. Nothing is sent whenever the state is unchanged.
            if (curTaskBarState == active)
            {
                return;
            }

            if (active)
            {
                // The taskbar is looked up by its window class, Shell_TrayWnd, on every call.
                int ret = ShowWindow(FindWindow("Shell_TrayWnd", null), SW_SHOWRESTORE);
            }
            else
            {
                int ret = ShowWindow(FindWindow("Shell_TrayWnd", null), SW_HIDE);
            }
            curTaskBarState = active;
        }

        public void SetNoFrame(Rect rect)
        {
            // The whole style is replaced by WS_POPUP alone, which drops caption and border.
            // SetWindowPos then applies the rect in screen pixels, truncating any fractions.
            IntPtr owner = SetWindowLong(currentWindow, GWL_STYLE, WS_POPUP);//设置窗口样式
            SetWindowPos(currentWindow, 0, (int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height, SWP_SHOWWINDOW);//设置窗口大小

            WinType = WinTypeEnum.WIN;
        }

        public void SetNoFrameWindow()
        {
            SetNoFrame(screenPostion);
        }

        public void SetWindowSize()
        {

        }

        public void BegainDragWindow()
        {
            ReleaseCapture();
        }
        public void DragWindow()
        {
            bool m_release = ReleaseCapture();
            // SendMessage waits for the window to handle each message, so the two messages are
            // processed in order before this returns.
            bool mvoe = SendMessage(currentWindow, 0x00A1, 0x0002, 0);
            SendMessage(currentWindow, 0x0202, 0, 0);
        }

        public void EndDragWindow()
        {
            // Returns mouse capture to this window and re-activates whichever window is currently
            // in front.
            bool move = SetCapture(currentWindow);
            IntPtr mpop = SetForegroundWindow(GetForegroundWindow());
        }

    }
}

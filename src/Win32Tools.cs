using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

namespace Company.CodeWinPos
{
    /// <summary>
    /// Reads the IDE's window tree through user32.dll: the tab groups of the document area and the
    /// docking views (one per tab) of the first two groups, and places MDI document windows.
    /// Handles are kept as int.
    /// </summary>
    internal class Win32Tools
    {
        public const string MainWindowClass = "wndclass_desked_gsk";
        public const string MdiClientClass = "MDIClient";
        public const string TabGroupClass = "EzMdiContainer";
        public const string DockingViewClass = "DockingView";

        public ArrayList hTabWndList = new ArrayList();
        public ArrayList hFirstDockingViews = new ArrayList();
        public ArrayList hSecondDockingViews = new ArrayList();
        int hMdiClient;

        struct RECT { public int Left, Top, Right, Bottom; }

        [DllImport("user32.dll")]
        public static extern int GetWindowTextLength(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll")]
        public static extern int SetFocus(int hWnd);
        [DllImport("user32.dll")]
        static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        public static extern int FindWindowEx(int hWndParent, int hWndChildAfter, string lpszClass, string lpszWindow);
        [DllImport("user32.dll")]
        static extern bool GetClientRect(int hWnd, out RECT lpRect);
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(int hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        /// <summary>
        /// Refills the lists: every tab group of the MDI client, left-most (the header group) first,
        /// and the docking views of the first and second group. In MDI mode there are no groups.
        /// </summary>
        public void DoAllWork()
        {
            hTabWndList.Clear();
            hFirstDockingViews.Clear();
            hSecondDockingViews.Clear();
            hMdiClient = FindWindowEx(FindWindow(MainWindowClass, null), 0, MdiClientClass, null);
            AddChildren(hTabWndList, hMdiClient, TabGroupClass);
            if (hTabWndList.Count > 0)
                AddChildren(hFirstDockingViews, (int)hTabWndList[0], DockingViewClass);
            if (hTabWndList.Count > 1)
                AddChildren(hSecondDockingViews, (int)hTabWndList[1], DockingViewClass);
        }

        public static void AddChildren(ArrayList List, int hParent, string ClassName)
        {
            for (int hWnd = FindWindowEx(hParent, 0, ClassName, null); hWnd != 0; hWnd = FindWindowEx(hParent, hWnd, ClassName, null))
                List.Add(hWnd);
        }

        /// <summary>
        /// Places an MDI document window by its lower-case extension: headers fill the left half of
        /// the MDI client area, sources the right half. Other windows stay where they are.
        /// </summary>
        public void WindowMove(EnvDTE80.Window2 TheWindow, string Ext)
        {
            RECT Client;
            GetClientRect(hMdiClient, out Client);
            int Half = Client.Right / 2;
            int hWnd = FindWindowEx(hMdiClient, 0, null, TheWindow.Caption);
            if (Ext == ".h")
                MoveWindow(hWnd, 0, 0, Half, Client.Bottom, true);
            else if (Ext == ".cpp" | Ext == ".c")
                MoveWindow(hWnd, Half, 0, Client.Right - Half, Client.Bottom, true);
        }
    }
}

/*
 * Declares native functions from user32.dll for painting, message pumping, focus and capture,
 * cursors, window geometry, regions, animation and layered windows, all called through platform
 * invoke. Each member is a static extern declaration, and the private constructor keeps the class
 * from being instantiated.
 */
using System;
using System.Runtime.InteropServices;

// Hook into windows; provide various APIs which dlls expect

namespace ZalvaRa.UI.SplashScreen
{
    internal class User32
    {

        /// <summary>
        /// Plays a show or hide effect over time milliseconds; flags pick the effect and its
        /// direction.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool AnimateWindow(System.IntPtr windowHandle,
                                                             uint time,
                                                             uint flags);
        /// <summary>
        /// BeginPaint must be matched by EndPaint with the same PAINTSTRUCT while a paint message
        /// is being handled.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr BeginPaint(System.IntPtr windowHandle,
                                                             ref PAINTSTRUCT paintStruct);

        /// <summary>
        /// Converts a client-relative point to screen coordinates in place.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool ClientToScreen(System.IntPtr hWnd, ref POINT pt);

        /// <summary>
        /// Sends a message fetched by GetMessage or PeekMessage to its window procedure, normally
        /// after TranslateMessage.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool DispatchMessage(ref MSG msg);

        /// <summary>
        /// Draws with XOR, so a second call on the same rectangle erases the first.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool DrawFocusRect(System.IntPtr hWnd, ref RECT rect);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool EndPaint(System.IntPtr windowHandle,
                                                             ref PAINTSTRUCT paintStruct);
        /// <summary>
        /// Each device context from GetDC has to be handed back with ReleaseDC.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr GetDC(System.IntPtr windowHandle);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr GetFocus();

        /// <summary>
        /// The high bit of the result is set while the key is down, and the low bit reflects toggle
        /// state such as Caps Lock.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern ushort GetKeyState(int nVirtKey);

        /// <summary>
        /// Waits for the next message; a window handle of 0 takes messages for every window of the
        /// calling thread, and false means WM_QUIT arrived.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool GetMessage(ref MSG msg,
                                                             int windowHandle,
                                                             uint filterMin,
                                                             uint filterMax);
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr GetParent(System.IntPtr windowHandle);
        /// <summary>
        /// ExactSpelling binds to this exact export name; the rectangle is in client coordinates,
        /// so left and top are 0.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool GetClientRect(System.IntPtr hWnd, [In, Out] ref RECT rect);

        /// <summary>
        /// nIndex selects the value, such as the style or extended style, that is read here or
        /// written with SetWindowLong.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern int GetWindowLong(System.IntPtr hWnd, int nIndex);

        /// <summary>
        /// wCmd chooses the relation to follow, such as the owner, the next sibling or the first
        /// child.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr GetWindow(System.IntPtr hWnd, int wCmd);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool GetWindowRect(System.IntPtr hWnd, ref RECT rect);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool HideCaret(System.IntPtr hWnd);

        /// <summary>
        /// Marks the rectangle for repainting; the paint message arrives later, not during this
        /// call.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool InvalidateRect(System.IntPtr windowHandle,
                                             ref RECT rect,
                                             bool NoErasePending);
        /// <summary>
        /// A zero hInstance loads one of the predefined system cursors by its ID.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr LoadCursor(System.IntPtr hInstance, uint CursorID);

        /// <summary>
        /// Converts coordinates from one window's space to another's; with a RECT, cPoints is 2
        /// because a RECT holds two points.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int MapWindowPoints(System.IntPtr hWndFrom, System.IntPtr hWndTo, [In, Out] ref RECT rect, int cPoints);

        /// <summary>
        /// Moves and resizes in one step; bRepaint asks for an immediate redraw.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool MoveWindow(System.IntPtr hWnd,
                                             int X,
                                             int Y,
                                             int nWidth,
                                             int nHeight,
                                             bool bRepaint);
        /// <summary>
        /// Returns at once whether a message is waiting or not; flags decide whether that message
        /// is removed from the queue.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool PeekMessage(ref MSG msg,
                                             int windowHandle,
                                             uint filterMin,
                                             uint filterMax,
                                             uint flags);
        /// <summary>
        /// PostMessage queues the message and returns at once, while SendMessage below waits until
        /// the window procedure has handled it.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool PostMessage(System.IntPtr windowshandle,
                                             int Msg,
                                             uint wParam,
                                             uint lParam);
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool ReleaseCapture();
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern int ReleaseDC(System.IntPtr windowHandle, System.IntPtr dc);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool ScreenToClient(System.IntPtr windowHandle, ref POINT pt);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern uint SendMessage(System.IntPtr windowHandle,
                                             int msg,
                                             uint wParam,
                                             uint lParam);
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr SetCursor(System.IntPtr hCursor);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr SetFocus(System.IntPtr hWnd);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern System.IntPtr SetForegroundWindow(System.IntPtr windowHandle);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern int SetWindowLong(System.IntPtr hWnd,
                                             int nIndex,
                                             int dwNewLong);
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern int SetWindowPos(System.IntPtr hWnd,
                                             System.IntPtr hWndInsertAfter,
                                             int X,
                                             int Y,
                                             int cx,
                                             int cy,
                                             uint flags);
        /// <summary>
        /// After a successful call the system owns the region, so the caller must not delete it.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool SetWindowRgn(System.IntPtr hWnd, System.IntPtr hRgn, bool bRedraw);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool ShowCaret(System.IntPtr hWnd);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool SetCapture(System.IntPtr newHandle);

        /// <summary>
        /// cmdShow is a show command, such as hide, show, or show without activating.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern int ShowWindow(System.IntPtr windowHandle,
                                           short cmdShow);
        /// <summary>
        /// With a get action the setting is written into x; winIniFlag controls whether a change is
        /// saved and broadcast.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool SystemParametersInfo(uint action,
                                                      uint parameter,
                                                      ref int x,
                                                      uint winIniFlag);
        /// <summary>
        /// Requests leave or hover notifications; each request yields one notification.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool TrackMouseEvent(ref TRACKMOUSEEVENTS tme);

        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool TranslateMessage(ref MSG msg);
        /// <summary>
        /// Works only on a window with the layered extended style; the source DC supplies the
        /// pixels and blend sets the overall alpha.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool UpdateLayeredWindow(System.IntPtr hwnd,
                                                      System.IntPtr dcDest,
                                                      ref POINT posDest,
                                                      ref SIZE sizeDest,
                                                      System.IntPtr dcSrc,
                                                      ref POINT posSrc,
                                                      int colorKey,
                                                      ref BLENDFUNCTION blend,
                                                      int flags);
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool UpdateWindow(System.IntPtr windowHandle);

        /// <summary>
        /// Yields the thread until a new message is queued.
        /// </summary>
        [DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        internal static extern bool WaitMessage();
        /// <summary>
        /// Grows a client rectangle into the full window rectangle for the given styles and menu
        /// flag.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool AdjustWindowRectEx(ref RECT lpRect, int dwStyle, bool bMenu, int dwExStyle);

        /// <summary>
        /// A private constructor, so the class serves only as a holder for these declarations.
        /// </summary>
        private User32()
        {

        }
    }
}

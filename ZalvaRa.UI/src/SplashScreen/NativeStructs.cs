/*
 * Managed layouts of Win32 structures for the splash screen's native calls: blending, messages,
 * points, mouse tracking, painting, rectangles, sizes and brushes.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.SplashScreen
{
    /// <summary>
    /// Pack = 1 keeps the four bytes contiguous with no padding, matching the four-byte native
    /// layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct BLENDFUNCTION
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }
    internal struct MSG
    {
        public IntPtr hwnd;
        public int message;
        public IntPtr wParam;
        public IntPtr lParam;
        public int time;
        /// <summary>
        /// The message point is flattened into two ints instead of a nested POINT.
        /// </summary>
        public int pt_x;
        public int pt_y;
    }
    internal struct POINT
    {
        public int x;
        public int y;
    }
    internal struct TRACKMOUSEEVENTS
    {
        /// <summary>
        /// Win32 requires cbSize to hold the structure's size before the structure is passed in.
        /// </summary>
        public uint cbSize;
        public uint dwFlags;
        public IntPtr hWnd;
        public uint dwHoverTime;
    }
    internal struct PAINTSTRUCT
    {
        public IntPtr hdc;
        public int fErase;
        public Rectangle rcPaint;
        public int fRestore;
        public int fIncUpdate;
        /// <summary>
        /// Reserved1 through Reserved8 fill the 32 reserved bytes at the end of the native
        /// structure.
        /// </summary>
        public int Reserved1;
        public int Reserved2;
        public int Reserved3;
        public int Reserved4;
        public int Reserved5;
        public int Reserved6;
        public int Reserved7;
        public int Reserved8;
    }

    /// <summary>
    /// right and bottom are edge coordinates, not a width and a height.
    /// </summary>
    internal struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
    internal struct SIZE
    {
        public int cx;
        public int cy;
    }
    /// <summary>
    /// <para>Contains information about the styep and color of a logical brush</para>
    /// </summary>
    public struct LOGBRUSH
    {
        public uint lbStyle;
        public uint lbColor;
        public uint lbHatch;
    }

}

/*
 * Declares native GDI functions from gdi32.dll for regions, memory device contexts, brushes,
 * clipping and pattern fills, all reached through platform invoke.
 */
using System;
using System.Runtime.InteropServices;

// do not change any of the 'extern' statements here.
// these methods perform 'Platform Invocation Services' and need to be unchanged

namespace ZalvaRa.UI.SplashScreen
{
    /// <summary>
    /// A static holder only; the private constructor below keeps it from being instantiated.
    /// </summary>
    internal class Gdi32 {

    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern System.IntPtr CreateBrushIndirect(ref LOGBRUSH LBrush);

    /// <summary>
    /// Writes the combination of the two source regions into a destination region, which must
    /// already exist; flags picks the operation, such as AND, OR, XOR or DIFF.
    /// </summary>
    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern int CombineRgn(System.IntPtr hrgnDest, System.IntPtr hrgnSrc1, System.IntPtr hrgnSrc2, int flags);

    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern System.IntPtr CreateCompatibleDC(System.IntPtr th);

    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern System.IntPtr CreateRectRgnIndirect(ref RECT rect);

    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern bool DeleteDC(System.IntPtr th);

    /// <summary>
    /// Objects made by the functions here stay allocated until they are passed to DeleteObject, and
    /// device contexts from CreateCompatibleDC stay allocated until DeleteDC.
    /// </summary>
    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern System.IntPtr DeleteObject(System.IntPtr th);

    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern int GetClipBox(System.IntPtr th, ref RECT rect);

    /// <summary>
    /// rop is a raster operation code that says how the selected brush combines with the pixels
    /// already in the rectangle.
    /// </summary>
    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern bool PatBlt(System.IntPtr th, int x, int y, int w, int h, uint rop);

    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern int SelectClipRgn(System.IntPtr th, System.IntPtr hrgn);

    [DllImport("gdi32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern System.IntPtr SelectObject(System.IntPtr th, System.IntPtr hgdiobj);

    private Gdi32()
    {
    }
    }
}

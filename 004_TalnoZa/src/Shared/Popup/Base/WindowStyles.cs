/*
 * Holds Win32 window style (WS_) and extended style (WS_EX_) flags as unsigned bit values, which
 * can be combined with bitwise OR. Some entries are aliases of others, and some are composites of
 * single flags.
 */
namespace TalnoZa.Shared.Popup.Base
{
  public abstract class WindowStyles
  {
    public const uint WS_OVERLAPPED = 0U;
    public const uint WS_POPUP = 2147483648;
    public const uint WS_CHILD = 1073741824;
    public const uint WS_MINIMIZE = 536870912;
    public const uint WS_VISIBLE = 268435456;
    public const uint WS_DISABLED = 134217728;
    public const uint WS_CLIPSIBLINGS = 67108864;
    public const uint WS_CLIPCHILDREN = 33554432;
    public const uint WS_MAXIMIZE = 16777216;
    /// <summary>
    /// Combines WS_BORDER and WS_DLGFRAME: 8388608 + 4194304 = 12582912.
    /// </summary>
    public const uint WS_CAPTION = 12582912;
    public const uint WS_BORDER = 8388608;
    public const uint WS_DLGFRAME = 4194304;
    public const uint WS_VSCROLL = 2097152;
    public const uint WS_HSCROLL = 1048576;
    public const uint WS_SYSMENU = 524288;
    public const uint WS_THICKFRAME = 262144;
    public const uint WS_GROUP = 131072;
    public const uint WS_TABSTOP = 65536;
    /// <summary>
    /// Shares its bit with WS_GROUP, and WS_MAXIMIZEBOX shares its bit with WS_TABSTOP; the meaning
    /// depends on the window the style is applied to.
    /// </summary>
    public const uint WS_MINIMIZEBOX = 131072;
    public const uint WS_MAXIMIZEBOX = 65536;
    public const uint WS_TILED = 0U;
    public const uint WS_ICONIC = 536870912;
    public const uint WS_SIZEBOX = 262144;
    public const uint WS_TILEDWINDOW = 13565952;
    /// <summary>
    /// Combines WS_OVERLAPPED, WS_CAPTION, WS_SYSMENU, WS_THICKFRAME, WS_MINIMIZEBOX and
    /// WS_MAXIMIZEBOX: 12582912 + 524288 + 262144 + 131072 + 65536 = 13565952.
    /// </summary>
    public const uint WS_OVERLAPPEDWINDOW = 13565952;
    /// <summary>
    /// Combines WS_POPUP, WS_BORDER and WS_SYSMENU: 2147483648 + 8388608 + 524288 = 2156396544.
    /// </summary>
    public const uint WS_POPUPWINDOW = 2156396544;
    public const uint WS_CHILDWINDOW = 1073741824;
    public const uint WS_EX_DLGMODALFRAME = 1;
    public const uint WS_EX_NOPARENTNOTIFY = 4;
    public const uint WS_EX_TOPMOST = 8;
    public const uint WS_EX_ACCEPTFILES = 16;
    public const uint WS_EX_TRANSPARENT = 32;
    public const uint WS_EX_MDICHILD = 64;
    public const uint WS_EX_TOOLWINDOW = 128;
    public const uint WS_EX_WINDOWEDGE = 256;
    public const uint WS_EX_CLIENTEDGE = 512;
    public const uint WS_EX_CONTEXTHELP = 1024;
    public const uint WS_EX_RIGHT = 4096;
    public const uint WS_EX_LEFT = 0U;
    public const uint WS_EX_RTLREADING = 8192;
    public const uint WS_EX_LTRREADING = 0U;
    public const uint WS_EX_LEFTSCROLLBAR = 16384;
    public const uint WS_EX_RIGHTSCROLLBAR = 0U;
    public const uint WS_EX_CONTROLPARENT = 65536;
    public const uint WS_EX_STATICEDGE = 131072;
    public const uint WS_EX_APPWINDOW = 262144;
    /// <summary>
    /// Combines WS_EX_WINDOWEDGE and WS_EX_CLIENTEDGE: 256 + 512 = 768.
    /// </summary>
    public const uint WS_EX_OVERLAPPEDWINDOW = 768;
    /// <summary>
    /// Combines WS_EX_WINDOWEDGE, WS_EX_TOOLWINDOW and WS_EX_TOPMOST: 256 + 128 + 8 = 392.
    /// </summary>
    public const uint WS_EX_PALETTEWINDOW = 392;
    public const uint WS_EX_LAYERED = 524288;
    public const uint WS_EX_NOINHERITLAYOUT = 1048576;
    public const uint WS_EX_LAYOUTRTL = 4194304;
    public const uint WS_EX_COMPOSITED = 33554432;
    public const uint WS_EX_NOACTIVATE = 134217728;
  }
}

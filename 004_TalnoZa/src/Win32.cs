/*
 * Collects constants, flag enums and two user32 imports for working with native windows directly:
 * window style bits and common combinations, extended style flags, three keyboard message ids and
 * scroll bar selectors. GetWindowLong with GWL_STYLE reads a window's style bits, which can be
 * tested against the WS_ constants. ShowScrollBar shows or hides the bars chosen by an SB_ value.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TalnoZa
{
	/// <summary>
	/// Win32 Declarations, Constants, Structures and Functions
	/// </summary>
	public class Win32
	{
		#region Windows Styles
		// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/winui/winui/windowsuserinterface/windowing/windows/windowreference/windowstyles.asp
		// Window Styles (dwStyle)
		public const uint WS_OVERLAPPED = 0x00000000;
		/// <summary>
		/// Single style bits in the high word of a style value; WS_OVERLAPPED is 0 and adds nothing
		/// to any combination.
		/// </summary>
		public const uint WS_POPUP = 0x80000000;
		public const uint WS_CHILD = 0x40000000;
		public const uint WS_MINIMIZE = 0x20000000;
		public const uint WS_VISIBLE = 0x10000000;
		public const uint WS_DISABLED = 0x08000000;
		public const uint WS_CLIPSIBLINGS = 0x04000000;
		public const uint WS_CLIPCHILDREN = 0x02000000;
		public const uint WS_MAXIMIZE = 0x01000000;
		public const uint WS_CAPTION = 0x00C00000;
		public const uint WS_BORDER = 0x00800000;
		public const uint WS_DLGFRAME = 0x00400000;
		public const uint WS_VSCROLL = 0x00200000;
		public const uint WS_HSCROLL = 0x00100000;
		public const uint WS_SYSMENU = 0x00080000;
		public const uint WS_THICKFRAME = 0x00040000;
		public const uint WS_GROUP = 0x00020000;
		public const uint WS_TABSTOP = 0x00010000;
		/// <summary>
		/// These reuse the values of WS_GROUP and WS_TABSTOP, so a set bit alone cannot tell the
		/// members of each pair apart.
		/// </summary>
		public const uint WS_MINIMIZEBOX = 0x00020000;
		public const uint WS_MAXIMIZEBOX = 0x00010000;

		/// <summary>
		/// Aliases carrying the same value as the style they name.
		/// </summary>
		public const uint WS_TILED = WS_OVERLAPPED;
		public const uint WS_ICONIC = WS_MINIMIZE;
		public const uint WS_SIZEBOX = WS_THICKFRAME;

		// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/winui/winui/windowsuserinterface/windowing/windows/windowreference/windowstyles.asp
		// Common Window Styles (combinations)
		public const uint WS_TILEDWINDOW = WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX;
		/// <summary>
		/// Same bits as WS_TILEDWINDOW, 0x00CF0000, because WS_OVERLAPPED contributes nothing.
		/// </summary>
		public const uint WS_OVERLAPPEDWINDOW = WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX;
		/// <summary>
		/// Evaluates to 0x80880000: popup, border and system menu bits.
		/// </summary>
		public const uint WS_POPUPWINDOW = WS_POPUP | WS_BORDER | WS_SYSMENU;
		public const uint WS_CHILDWINDOW = WS_CHILD;
		#endregion

		#region Extended Window Style
		// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/winui/winui/windowsuserinterface/windowing/windows/windowreference/windowstyles.asp
		// Extended Window Styles (dwExStyle)
		[FlagsAttribute]
		public enum WindowExStyles : uint
		{
			WS_EX_ACCEPTFILES = 0x00000010,
			WS_EX_APPWINDOW = 0x00040000,
			WS_EX_CLIENTEDGE = 0x00000200,
			WS_EX_COMPOSITED = 0x02000000,
			WS_EX_CONTEXTHELP = 0x00000400,
			WS_EX_CONTROLPARENT = 0x00010000,
			WS_EX_DLGMODALFRAME = 0x00000001,
			WS_EX_LAYERED = 0x00080000,
			WS_EX_LAYOUTRTL = 0x00400000,
			/// <summary>
			/// Zero-valued members are defaults; HasFlag with a zero value is always true, so they
			/// cannot be tested as set bits.
			/// </summary>
			WS_EX_LEFT = 0x00000000,
			WS_EX_LEFTSCROLLBAR = 0x00004000,
			WS_EX_LTRREADING = 0x00000000,
			WS_EX_MDICHILD = 0x00000040,
			WS_EX_NOACTIVATE = 0x08000000,
			WS_EX_NOINHERITLAYOUT = 0x00100000,
			WS_EX_NOPARENTNOTIFY = 0x00000004,
			/// <summary>
			/// Combinations evaluate to 0x300 and 0x188; enum members may refer to members declared
			/// later.
			/// </summary>
			WS_EX_OVERLAPPEDWINDOW = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE),
			WS_EX_PALETTEWINDOW = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST),
			WS_EX_RIGHT = 0x00001000,
			WS_EX_RIGHTSCROLLBAR = 0x00000000,
			WS_EX_RTLREADING = 0x00002000,
			WS_EX_STATICEDGE = 0x00020000,
			WS_EX_TOOLWINDOW = 0x00000080,
			WS_EX_TOPMOST = 0x00000008,
			WS_EX_TRANSPARENT = 0x00000020,
			WS_EX_WINDOWEDGE = 0x00000100
		}
		#endregion

		#region Window Messages
		[FlagsAttribute]
		public enum WindowMessages : uint
		{
			/// <summary>
			/// Message ids for key down, key up and character input.
			/// </summary>
			WM_KEYDOWN = 0x100,
			WM_KEYUP = 0x101,
			WM_CHAR = 0x0102
		}
		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report the error code after a failed call.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		// gets information about the specified window. The function also retrieves the 32-bit (DWORD) value at the specified offset into the extra window memory.
		public const int GWL_STYLE = -16;

		/// <summary>
		/// wBar takes one of the SB_ values below.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

		/// <summary>
		/// Selectors for the horizontal bar, the vertical bar, a scroll bar control itself, or both
		/// bars.
		/// </summary>
		public static int SB_HORZ = 0;
		public static int SB_VERT = 1;
		public static int SB_CTL = 2;
		public static int SB_BOTH = 3;
		#endregion

	}
}

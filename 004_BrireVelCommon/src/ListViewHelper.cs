/*
 * Exposes user32 ShowScrollBar along with scroll bar constants; SB_HORZ or SB_VERT picks the bar,
 * and bShow shows or hides it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BrireVel.Common
{
	public class ListViewHelper
	{
		[DllImport("user32.dll")]
		public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

		public static int SB_HORZ = 0;
		public static int SB_VERT = 1;
		
		public static int ESB_DISABLE_BOTH = 0x3;
		public static int ESB_ENABLE_BOTH = 0x0;

		public ListViewHelper()
		{
		}
	}
}

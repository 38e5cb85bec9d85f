/*
 * Extends ListView with double-buffered painting and a Scroll event that is raised after each
 * horizontal or vertical scroll message.
 */
using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Dialogs.Inconsistencies
{
    public class ListViewDbuffering : ListView
    {
        public event EventHandler Scroll;

        public ListViewDbuffering() : base()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);            
        }

        protected void OnScroll()
        {
            Invalidate();
            if (Scroll != null) Scroll(this, EventArgs.Empty);
        }

        const int WM_HSCROLL = 0x114;
        const int WM_VSCROLL = 0x115;
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first, so the list has already moved when Scroll fires, and
            // the Invalidate in OnScroll then repaints the whole control.
            base.WndProc(ref m);
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL)
            {
                OnScroll();
            }
        }
    }
}

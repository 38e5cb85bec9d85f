using System.Drawing;
using System.Windows.Forms;

namespace Caldazo.Psicotropicos.Lib.Threads
{
    /// <summary>
    /// Invisible modal form: UiSafeEvent shows it to keep the UI thread pumping messages while it
    /// waits, and closes it when the event is set.
    /// </summary>
    public class UiEventHiddenForm : Form
    {
        public UiEventHiddenForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(-32000, -32000);
            Size = new Size(1, 1);
            Opacity = 0;
        }

        /// <summary>
        /// Creates the window handle now, so Close can be invoked on it from another thread.
        /// </summary>
        public void InitHandle()
        {
            if (!IsHandleCreated)
                CreateHandle();
        }
    }
}

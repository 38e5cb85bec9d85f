using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Sngpc.Backup.Config.Ui.Threading
{
    /// <summary>
    /// Modal wait dialog with a message and a progress bar, shown while work runs on another thread;
    /// it has no close button, so only the code that opened it closes it.
    /// </summary>
    public partial class AsyncProcDialog : Form, IProgressView
    {
        public AsyncProcDialog()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return lbMessage.Text; }
            set { lbMessage.Text = value; }
        }

        public void UpdateMessage(string message)
        {
            Message = message;
        }

        /// <summary>
        /// The bar shows the percentage of progress between min and max; until the first call it
        /// only runs as a marquee.
        /// </summary>
        public void UpdateProgress(decimal min, decimal max, decimal progress)
        {
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Value = max <= min ? 0 : (int)Math.Max(0, Math.Min(100, (progress - min) * 100 / (max - min)));
        }
    }
}

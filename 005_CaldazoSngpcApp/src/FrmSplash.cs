/*
 * Keeps at most one splash form in a static field and lets start-up code change its message, show
 * the logo and switch the loader icon on or off through static calls. Every change goes through
 * Run, which does nothing when no open splash exists and uses Invoke when called from a thread
 * other than the form's own. On the form's own thread it repaints and then pumps pending messages,
 * because that thread is busy with start-up work and would not otherwise paint. CloseSplash clears
 * the field before closing, so later calls do nothing.
 */
using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Tela de abertura mostrada durante a inicialização. Roda na thread que a abriu; cada
    /// mensagem processa os eventos pendentes para que a tela se redesenhe entre os passos.
    /// </summary>
    public partial class FrmSplash : Form
    {
        private static FrmSplash _splash;

        public FrmSplash()
        {
            InitializeComponent();
        }

        public static void ShowSplash()
        {
            // A second call while the form is open does nothing; once the form has been closed and
            // disposed, a fresh one is created.
            if (_splash != null && !_splash.IsDisposed)
                return;

            _splash = new FrmSplash();
            _splash.Show();
            Refresh(_splash);
        }

        public static void ShowMessage(string message)
        {
            Run(splash => splash.lblMessage.Text = message);
        }

        public static void ShowCovisaLogo()
        {
            Run(splash => splash.picCovisa.Visible = true);
        }

        public static void TurnOnProgressIcon()
        {
            Run(splash => splash.picLoader.Visible = true);
        }

        public static void TurnOffProgressIcon()
        {
            Run(splash => splash.picLoader.Visible = false);
        }

        public static void CloseSplash()
        {
            var splash = _splash;
            _splash = null;

            if (splash == null || splash.IsDisposed)
                return;

            if (splash.InvokeRequired)
                splash.Invoke(new Action(splash.Close));
            else
                splash.Close();
        }

        private static void Run(Action<FrmSplash> action)
        {
            // A local copy means the null check and the later uses see the same instance even if
            // CloseSplash clears the field in the meantime.
            var splash = _splash;
            if (splash == null || splash.IsDisposed)
                return;

            if (splash.InvokeRequired)
            {
                // Invoke blocks until the form's thread has applied the change and repainted.
                splash.Invoke(new Action(() => { action(splash); splash.Refresh(); }));
                return;
            }

            action(splash);
            Refresh(splash);
        }

        private static void Refresh(FrmSplash splash)
        {
            splash.Refresh();
            Application.DoEvents();
        }
    }
}

/*
 * Starts the Windows Forms app under a single-instance guard. It sets up dependencies, resolves
 * the UI service and gives its progress view to WaitThread, then runs the main window until it
 * closes. Afterwards the SNGPC service is always asked to terminate. A second launch shows a
 * warning box, and any other failure shows its full text in an error box.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App;
using Caldazo.Sngpc.App.Utils;
using IoC;
using Sngpc.Backup.Config.Ui.Dialogs;

namespace Sngpc.Backup.Config
{
    internal static class Program
    {
        /// <summary>
        /// Fixed key, so every launch competes for the same mutex name.
        /// </summary>
        private const string UID = "fc6fbcd3-0278-4b70-b467-aa65792114ee";

        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            try
            {
                // The mutex is released only after the inner finally, so termination runs while
                // this instance still holds it.
                using(new OneProgramInstance(UID))
                {
                    try
                    {
                        Initialize.Ioc();
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        // Resolved only after Initialize.Ioc has run. The first command-line
                        // argument, or null when there is none, becomes the window's default
                        // filename.
                        var uiService = new D<Domain.Services.Interfaces.IUiService>(false).Ref;
                        WaitThread.CurrentProgressView = uiService.CurrentProgressView;
                        Application.Run(new MainWindow
                        {
                            DefaultFilename = args.FirstOrDefault()
                        });
                    }
                    finally
                    {
                        // Termination errors are traced, not thrown, so they cannot hide an
                        // exception from the run.
                        try
                        {
                            new D<Domain.Services.Interfaces.ISngpcService>(false).Ref.Terminate();
                        }
                        catch(System.Exception ex)
                        {
                            Trace.WriteLine(ex);
                        }
                    }
                }
            }
            catch(OneProgramInstanceException)
            {
                MessageBox.Show("Já existe um SNGPC Backup aberto.", Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            catch(System.Exception ex)
            {
                MessageBox.Show(ex.ToString(), Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
    }
}

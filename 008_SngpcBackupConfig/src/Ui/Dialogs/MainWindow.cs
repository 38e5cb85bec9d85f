using System;
using System.Windows.Forms;
using Sngpc.Backup.Config.Domain.Mvc.Controllers.Impl;
using Sngpc.Backup.Config.Domain.Mvc.Controllers.Interfaces;
using Sngpc.Backup.Config.Domain.Mvc.Views.Interfaces;
using Sngpc.Backup.Config.Threading;

namespace Sngpc.Backup.Config.Ui.Dialogs
{
    /// <summary>
    /// Main window: raises the user's choices (backup now, restore, automatic backup) for its
    /// controller, and the restore of DefaultFilename when it is shown with one.
    /// </summary>
    public partial class MainWindow : Form, IMainView
    {
        private readonly IMainController _controller;

        public MainWindow()
        {
            InitializeComponent();

            // Runs on the interface thread, whose synchronization context exists once a control
            // has been created; the wait dialogs post back to it.
            UiThread.Initialize();

            _controller = new MainController(this);

            btBackupNow.Click += (sender, args) => OnBackupNow?.Invoke(this, EventArgs.Empty);
            btRestoreBackup.Click += (sender, args) => OnRestoreBackup?.Invoke(this, EventArgs.Empty);
            btAutoBackupConfig.Click += (sender, args) => OnAutoBackupConfig?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Backup file to restore as soon as the window is shown (the file the program was opened
        /// with); null for none.
        /// </summary>
        public string DefaultFilename { get; set; }

        public event EventHandler OnBackupNow;
        public event EventHandler OnAutoBackupConfig;
        public event EventHandler OnRestoreBackup;
        public event EventHandler<RestoreEventArgs> OnRestoreDefaultBackup;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (string.IsNullOrEmpty(DefaultFilename))
                return;

            var restoreEventArgs = new RestoreEventArgs(DefaultFilename);
            OnRestoreDefaultBackup?.Invoke(this, restoreEventArgs);
            if (restoreEventArgs.Close)
                Close();
        }
    }
}

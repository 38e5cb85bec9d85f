/*
 * Hosts the job scheduler. It registers a daily backup job at the configured time and a daily
 * update job, runs them until Stop is called, and rebuilds the schedule whenever the backup
 * settings change. RunAndWait blocks the calling thread on a reset event that only Stop sets.
 * RefreshConfig stops the scheduler, removes both jobs, builds a new registry that rereads the
 * settings, and starts the scheduler again.
 */
using System;
using System.Diagnostics;
using System.Threading;
using FluentScheduler;
using IoC;
using IoC.Attributes;
using Sngpc.Service.Cl.Domain.Configs.Interfaces;
using Sngpc.Service.Cl.Domain.Services.Interfaces;

namespace Sngpc.Service.Cl.Domain.Services.Impl
{
    [IoC.Attributes.DependencyForSetup(typeof(IDaemonService))]
    class DaemonService : IDaemonService
    {
        [Inject]
        private IBackupConfig _backupConfig;
        private SngpcRegistry _sngpcJobs;
        private readonly ManualResetEvent _manualResetEvent = new ManualResetEvent(false);

        public DaemonService()
        {
            I.Solve(this);
            // With this subscription, a settings write calls RefreshConfig, which starts the
            // scheduler even if RunAndWait has not started it yet.
            _backupConfig.OnChange += BackupConfig_OnChange;

            Initialize();
        }

        public void RefreshConfig()
        {
            JobManager.Stop();
            Cleanup();

            Initialize();
            JobManager.Start();
        }

        public void RunAndWait()
        {
            JobManager.Start();
            Trace.WriteLine("Serviço Inicializado");
            _manualResetEvent.WaitOne();
            JobManager.Stop();

            Cleanup();
        }

        public void Stop()
        {
            _manualResetEvent.Set();
        }

        private void BackupConfig_OnChange(object sender, EventArgs eventArgs)
        {
            RefreshConfig();
        }

        private void Cleanup()
        {
            JobManager.RemoveJob("BackupJob");
            JobManager.RemoveJob("DownloadUpdatePackJob");
        }

        private void Initialize()
        {
            _sngpcJobs = new SngpcRegistry();
            JobManager.Initialize(_sngpcJobs);
        }

        private class BackupJob : IJob
        {
            /// <summary>
            /// Static, so the guard covers every BackupJob instance: a run that finds the flag at 1
            /// returns without doing anything.
            /// </summary>
            private static int _executing = 0;
            [Inject]
            private IBackupService _backupService;
            
            public BackupJob()
            {
                I.Solve(this);
            }

            public void Execute()
            {
                if (Interlocked.Exchange(ref _executing, 1) == 0)
                {
                    try
                    {
                        _backupService.ExecBackup();
                    }
                    catch (Exception e)
                    {
                        // Errors are logged and swallowed, and the flag is reset in finally, so a
                        // failure does not block later runs.
                        Trace.WriteLine(string.Format("Erro:\r\n{0}", e));
                    }
                    finally
                    {
                        Interlocked.Exchange(ref _executing, 0);
                    }
                }
            }
        }

        private class DownloadUpdatePackJob : IJob
        {
            
            public void Execute()
            {
                Console.WriteLine("Fazendo Download do Pack");
            }
        }

        private class SngpcRegistry : Registry
        {
            [Inject]
            private IBackupConfig _backupConfig;

            public SngpcRegistry()
            {
                I.Solve(this);
                NonReentrantAsDefault();

                // Read once when the registry is built; later changes take effect only through
                // RefreshConfig.
                var time =
                    _backupConfig.BackupTime;


                Trace.WriteLine(string.Format("Agendando Backup para {0:g}.", time));
                // Only Hours and Minutes are used: a TimeSpan of 1.02:30:45 schedules the job at
                // 02:30, dropping the days and seconds.
                Schedule<BackupJob>()
                    .NonReentrant()
                    .ToRunEvery(1)
                    .Days()
                    .At(time.Hours, time.Minutes);

                Schedule<DownloadUpdatePackJob>()
                    .NonReentrant()
                    .ToRunEvery(1)
                    .Days()
                    .At(16, 50);
            }
        }

        
    }
}

/*
 * Checks ProcessGuard and MutexSignalClient against real processes and named mutexes, each with a
 * name made unique by a GUID so separate runs never meet. The guard is given a shell script that
 * appends one line to a log per run, so the log's line count is the number of starts. The client
 * is watched through its OnStop and OnError events.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Sngpc.Service.Lib.Guard;
using Xunit;

namespace Guard.Tests
{
    public class GuardTests
    {
        [Fact]
        public void ProcessGuardRestartsTheCommandWhenItExitsAndStopsOnDispose()
        {
            string log = Path.GetTempFileName();
            string script = Path.Combine(Path.GetTempPath(), "guard-" + Guid.NewGuid().ToString("N") + ".sh");
            // Each run appends a line and exits after 0.2 s, giving the guard a command that keeps
            // ending; /bin/sh and chmod tie the test to a Unix-like system.
            File.WriteAllText(script, "#!/bin/sh\necho run >> " + log + "\nsleep 0.2\n");
            Process.Start("chmod", "+x " + script).WaitForExit();

            var guard = new ProcessGuard(script, "guard-test-" + Guid.NewGuid().ToString("N"));
            var deadline = DateTime.Now.AddSeconds(20);
            while (File.ReadAllLines(log).Length < 3 && DateTime.Now < deadline)
                Thread.Sleep(100);
            guard.Dispose();

            int runs = File.ReadAllLines(log).Length;
            Assert.True(runs >= 3, "runs: " + runs);
            // No new line a full second after Dispose shows the restarts have stopped; at 0.2 s
            // per run, several more would have arrived otherwise.
            Thread.Sleep(1000);
            Assert.Equal(runs, File.ReadAllLines(log).Length);
        }

        [Fact]
        public void MutexSignalClientStopsWhenTheGuardLetsTheMutexGo()
        {
            string name = "guard-signal-" + Guid.NewGuid().ToString("N");
            var stopped = new ManualResetEvent(false);
            var held = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            var owner = new Thread(() =>
            {
                using (var mutex = new Mutex(true, name))
                {
                    held.Set();
                    release.WaitOne();
                    mutex.ReleaseMutex();
                }
            });
            owner.Start();
            held.WaitOne();

            var client = new MutexSignalClient(name);
            client.OnStop += (s, e) => stopped.Set();

            Assert.False(stopped.WaitOne(500));
            release.Set();
            Assert.True(stopped.WaitOne(5000));
        }

        [Fact]
        public void MutexSignalClientReportsAnErrorWhenTheMutexDoesNotExist()
        {
            var failed = new ManualResetEvent(false);
            var client = new MutexSignalClient("guard-none-" + Guid.NewGuid().ToString("N"));
            client.OnError += (s, e) => failed.Set();
            Assert.True(failed.WaitOne(5000));
        }
    }
}

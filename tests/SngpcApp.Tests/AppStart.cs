using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SngpcApp.Tests
{
    /// <summary>
    /// Runs the program's Main as a user starts it, on its own STA thread, with local.settings
    /// naming the given database folder. Every message box it shows is recorded and answered
    /// (closed), so Main runs on to its end.
    /// </summary>
    public static class AppStart
    {
        public static readonly Assembly App = typeof(Caldazo.Sngpc.App.FrmSplash).Assembly;

        public class Result
        {
            public readonly List<string> Messages = new List<string>();
            public readonly HashSet<string> Forms = new HashSet<string>();
        }

        // Every start runs on this one STA thread: the program's single-instance mutex is never
        // released as many times as it is taken, so it stays with the thread that ran Main.
        private static readonly BlockingCollection<Action> Starts = new BlockingCollection<Action>();
        private static readonly Thread MainThread = StartMainThread();

        private static Thread StartMainThread()
        {
            var thread = new Thread(() => { foreach (var start in Starts.GetConsumingEnumerable()) start(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        public static Result Run(string databaseDir, TimeSpan timeout)
        {
            WriteLocalSettings(databaseDir);

            var result = new Result();
            var finished = new ManualResetEventSlim();
            Starts.Add(() =>
            {
                try { App.EntryPoint.Invoke(null, new object[] { new string[0] }); }
                finally { finished.Set(); }
            });

            var end = DateTime.Now + timeout;
            while (!finished.IsSet && DateTime.Now < end)
            {
                Thread.Sleep(100);
                foreach (var form in OpenForms())
                {
                    result.Forms.Add(form.GetType().Name);
                    var text = MessageBoxText(form);
                    // The feedback asked on leaving is answered "Fechar".
                    if (form is Caldazo.Sngpc.App.DlgFeedback && form.IsHandleCreated && !form.IsDisposed)
                    {
                        try { form.BeginInvoke(new Action(form.Close)); } catch (InvalidOperationException) { }
                    }
                    if (text != null && form.IsHandleCreated && !form.IsDisposed)
                    {
                        lock (result.Messages)
                        {
                            if (!result.Messages.Contains(text)) result.Messages.Add(text);
                        }
                        try { form.BeginInvoke(new Action(form.Close)); } catch (InvalidOperationException) { }
                    }
                }
            }

            if (!finished.IsSet)
            {
                throw new TimeoutException("O programa não terminou. Mensagens: " + string.Join(" | ", result.Messages));
            }

            return result;
        }

        public static void WriteLocalSettings(string databaseDir)
        {
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "local.settings"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<local.settings>\n  <AsUser>false</AsUser>\n  <DatabaseDir>" + databaseDir + "</DatabaseDir>\n</local.settings>\n");
        }

        private static IEnumerable<Form> OpenForms()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToList();
            }
            catch (InvalidOperationException)
            {
                return Enumerable.Empty<Form>();
            }
        }

        // Mono's message box is a form holding its text in a field; the caption is the form's text.
        internal static string MessageBoxText(Form form)
        {
            if (form.GetType().Name != "MessageBoxForm") return null;
            var field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? form.Text : (string)field.GetValue(form);
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BackupConfig.Tests
{
    /// <summary>
    /// Runs the program's Main on its own interface thread and acts on its windows as a user would,
    /// from the test thread.
    /// </summary>
    internal class Ui
    {
        /// <summary>
        /// Every start runs on this one interface thread, as in the program's own process: Mono's
        /// Windows Forms posts work to the first thread that created a control.
        /// </summary>
        private static readonly BlockingCollection<Action> Starts = new BlockingCollection<Action>();
        private static readonly Thread UiThread = StartUiThread();
        private readonly ManualResetEvent _ended = new ManualResetEvent(false);

        public Ui(Assembly program, params string[] args)
        {
            // Mono's file dialogs open on the user's Desktop folder, which a fresh machine's account lacks.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            // Between two starts of the program its process ends, which frees the instance mutex;
            // here the last start ended holding it.
            Starts.Add(() =>
            {
                using (var mutex = new Mutex(false, "atom_fc6fbcd3-0278-4b70-b467-aa65792114ee"))
                {
                    bool owned;
                    try
                    {
                        owned = mutex.WaitOne(0);
                    }
                    catch (AbandonedMutexException)
                    {
                        owned = true;
                    }
                    if (owned)
                        mutex.ReleaseMutex();
                }
                try
                {
                    program.EntryPoint.Invoke(null, new object[] { args });
                }
                finally
                {
                    _ended.Set();
                }
            });
        }

        private static Thread StartUiThread()
        {
            var thread = new Thread(() =>
            {
                foreach (var start in Starts.GetConsumingEnumerable())
                    start();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        public void WaitEnd()
        {
            Assert.True(_ended.WaitOne(30000), "the program did not end; open: " + Open());
        }

        /// <summary>
        /// Closes what a failed test left open, so the next test starts the program anew.
        /// </summary>
        public void CloseAll()
        {
            for (int i = 0; i < 10 && !_ended.WaitOne(0); i++)
            {
                foreach (var form in Forms().AsEnumerable().Reverse())
                    if (form.IsHandleCreated)
                        form.BeginInvoke(new Action(form.Close));
                _ended.WaitOne(1000);
            }
        }

        public Form WaitForm(string typeName)
        {
            Form form = null;
            Assert.True(WaitFor(() => (form = Forms().FirstOrDefault(x => x.GetType().Name == typeName && x.Visible && x.IsHandleCreated)) != null),
                        "no " + typeName + "; open: " + Open());
            return form;
        }

        public void WaitGone(Form form)
        {
            Assert.True(WaitFor(() => !Forms().Contains(form)), form.GetType().Name + " still open; open: " + Open());
        }

        /// <summary>
        /// Answers the next message box with the given button and returns its text.
        /// </summary>
        public string Answer(string button)
        {
            var box = WaitForm("MessageBoxForm");
            string text = MessageText(box);
            // A box just shown may not take the click yet.
            for (int i = 0; i < 10 && Forms().Contains(box); i++)
            {
                Click(box, button);
                WaitFor(() => !Forms().Contains(box), 2);
            }
            WaitGone(box);
            return text;
        }

        /// <summary>
        /// Types a full path into the open or save dialog and accepts it.
        /// </summary>
        public void ChooseFile(string path)
        {
            var dialog = WaitForm("DialogForm");
            Do(dialog, () =>
            {
                dialog.Controls.OfType<ComboBox>().Last(x => x.GetType() == typeof(ComboBox)).Text = path;
                dialog.Controls.OfType<Button>().First(x => x.Text == "Save" || x.Text == "Open").PerformClick();
            });
            WaitGone(dialog);
        }

        public void Click(Form form, string text)
        {
            Do(form, () =>
            {
                var button = All(form).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == text);
                if (button != null)
                    button.PerformClick();
                else
                    All(form).OfType<ToolStrip>().SelectMany(x => x.Items.Cast<ToolStripItem>()).FirstOrDefault(x => x.Text.Replace("&", "") == text)?.PerformClick();
            });
        }

        /// <summary>
        /// Runs on the interface thread without waiting, since the action may open a modal window.
        /// </summary>
        public void Do(Form form, Action action)
        {
            form.BeginInvoke(action);
        }

        public T Get<T>(Form form, Func<T> func)
        {
            return (T)form.Invoke(func);
        }

        public static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (var grandChild in All(child))
                    yield return grandChild;
            }
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > deadline)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        private static string Open()
        {
            return string.Join(", ", Forms().Select(x => x.GetType().Name + " " + x.Visible + " " + MessageText(x)));
        }

        private static List<Form> Forms()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToList();
            }
            catch (InvalidOperationException)
            {
                return new List<Form>();
            }
        }

        /// <summary>
        /// The message box draws its text itself: it is read from the box's own fields.
        /// </summary>
        private static string MessageText(Form form)
        {
            return string.Join(" ", form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(form)));
        }
    }
}

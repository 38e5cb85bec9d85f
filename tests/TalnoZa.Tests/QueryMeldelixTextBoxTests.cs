using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using FirebirdSql.Data.FirebirdClient;
using TalnoZa.MeldelixText.Data.TextBox;
using TalnoZa.MeldelixText.NotificationStates;
using Xunit;

// Forms are built by more than one test: Mono's WinForms must not be entered from two threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalnoZaTests
{
    /// <summary>
    /// An embedded Firebird database in a temporary file holding a PRODUTO table, installed as the
    /// default factory as the program does.
    /// </summary>
    public sealed class ProdutoDatabase : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetTempPath(), "talnoza_" + Guid.NewGuid().ToString("N") + ".fdb");

        public ProdutoDatabase()
        {
            // A lock folder of its own keeps this embedded engine apart from other processes.
            string lockDir = Path.Combine(Path.GetTempPath(), "talnoza_fblock");
            Directory.CreateDirectory(lockDir);
            Environment.SetEnvironmentVariable("FIREBIRD_LOCK", lockDir);
            // Without pooling every close detaches at once: a pooled attachment detached by
            // ClearAllPools at the end was seen to hang the test host under Mono.
            FactoryManager.Instance.InstallFactory("User=SYSDBA;Password=masterkey;Database=" + _path
                + ";ServerType=1;Charset=UTF8;ClientLibrary=libfbclient.so.2;Pooling=false;");
            FbConnection.CreateDatabase(FactoryManager.Instance.DefaultFactory.Connection.ConnectionString);
            DataObjectRow.ExecuteNonQuery("CREATE TABLE PRODUTO (ID INTEGER NOT NULL PRIMARY KEY, NOME VARCHAR(60), ATIVO SMALLINT)");
            string[] nomes = { "PARACETAMOL 500MG", "DIPIRONA SODICA", "PARACETAMOL GOTAS", "AMOXICILINA", "PARAFINA LIQUIDA", "PARACETAMOL INATIVO" };
            for (int i = 0; i < nomes.Length; i++)
            {
                DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUTO (ID, NOME, ATIVO) VALUES (?, ?, ?)", i + 1, nomes[i], i == 5 ? 0 : 1);
            }
        }

        public void Dispose()
        {
            File.Delete(_path);
        }
    }

    public class QueryMeldelixTextBoxTests : IClassFixture<ProdutoDatabase>
    {
        private static bool PumpUntil(Func<bool> condition, int timeoutMs = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    return false;
                }

                Application.DoEvents();
                Thread.Sleep(10);
            }

            return true;
        }

        /// <summary>
        /// Hands a key to the box as the message loop would: WM_KEYDOWN, WM_CHAR for a character,
        /// WM_KEYUP. (Without a window manager under Xvfb no form is active, so SendKeys has no
        /// target.)
        /// </summary>
        private static void Key(Control control, Keys key, char c = '\0')
        {
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x100, (IntPtr) (int) key, IntPtr.Zero) });
            if (c != '\0')
            {
                wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x102, (IntPtr) c, IntPtr.Zero) });
            }

            wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x101, (IntPtr) (int) key, IntPtr.Zero) });
            Application.DoEvents();
        }

        private static ItemsResultsControl OpenResults()
        {
            return Application.OpenForms.Cast<Form>().Where(f => f.Visible)
                .SelectMany(f => f.Controls.OfType<ItemsResultsControl>()).FirstOrDefault();
        }

        [Fact]
        public void TypedTextOffersMatchingRowsAndTheChosenOneIsTaken()
        {
            using (var form = new Form { ClientSize = new Size(400, 300), StartPosition = FormStartPosition.Manual, Location = new Point(20, 20) })
            {
                var box = new QueryMeldelixTextBox { Location = new Point(10, 10), Width = 300 };
                box.QuerySQL = "SELECT ID, NOME FROM PRODUTO WHERE ATIVO = ?";
                box.QueryParams.Add(1);
                box.DataFieldText = "NOME";
                box.DataFieldValue = "ID";
                var next = new TextBox { Location = new Point(10, 50) };
                form.Controls.Add(box);
                form.Controls.Add(next);
                form.Show();
                form.Activate();
                box.Focus();
                Assert.True(PumpUntil(() => box.Focused));

                foreach (char c in "para")
                {
                    Key(box, (Keys) char.ToUpper(c), c);
                }

                Assert.True(PumpUntil(() => OpenResults() != null && OpenResults().Items.Count() == 3));
                string[] offered = OpenResults().Items.Select(x => x.ToString()).ToArray();
                Assert.Equal(new[] { "PARACETAMOL 500MG", "PARACETAMOL GOTAS", "PARAFINA LIQUIDA" }, offered.OrderBy(x => x));

                // The first match is highlighted; Down moves to the second, Enter takes it and
                // moves on.
                Key(box, Keys.Down);
                Key(box, Keys.Return, '\r');
                Assert.True(PumpUntil(() => next.Focused));

                Assert.Equal(offered[1], box.Text);
                Assert.Equal(offered[1], box.SelectedText);
                Assert.Equal(box.SelectedItem.Tag, box.SelectedValue);
                object id = DataObjectRow.ExecuteScalar("SELECT ID FROM PRODUTO WHERE NOME = ?", offered[1]);
                Assert.Equal(Convert.ToString(id), box.SelectedValue);
                Assert.Null(OpenResults());
            }
        }
    }
}

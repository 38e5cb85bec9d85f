/*
 * Drives the main window's Associations tab the way a user would and checks the result against the
 * database and the tab's lists. Each test starts a MainWindowSession on the shared AppDatabase
 * with three chemistries inserted as its setup step. The helpers then press buttons and fill
 * fields on the UI thread through app.Ui, and wait for the window's answers. The application's
 * messages are collected in app.Messages and counted, and the database is polled until the
 * expected rows appear or a 60-second deadline passes.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The Associations section of the main window: associations of chemistries made, edited and
    /// removed with the section's own buttons, read back from the database and the section's list.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class AssociationsTests
    {
        /// <summary>
        /// The database the collection shares. Classes in one xUnit collection never run in
        /// parallel, so each test here has the database and the window to itself.
        /// </summary>
        private readonly AppDatabase _database;

        public AssociationsTests(AppDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// Used as the session's setup step. It adds DIAZEPAM, CLONAZEPAM and FENOBARBITAL, each
        /// with the first four letters of its name as CODE_DCB (DIAZEPAM gives "DIAZ"). Every name
        /// must have at least four characters or Substring throws.
        /// </summary>
        private static void InsertChemistries()
        {
            foreach (var name in new[] { "DIAZEPAM", "CLONAZEPAM", "FENOBARBITAL" })
                DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, CODE_DCB, PRODUCT_TYPE) VALUES (?, ?, 1)", name, name.Substring(0, 4));
        }

        [Fact]
        public void Association_OfTwoChemistries_IsStoredListedEditedAndRemoved()
        {
            using (var app = MainWindowSession.Start(_database, InsertChemistries))
            {
                OpenSection(app);
                Press(app, "btnNew");
                app.Ui(() => Find<TextBox>(app, "txtAssociationName").Text = "ANSIOLITICOS");
                InsertChemistry(app, "DIAZEPAM");
                InsertChemistry(app, "CLONAZEPAM");
                // The count is the number of matching messages seen so far in the session. One
                // save message is expected here.
                PressAndWaitForMessage(app, "btnConfirm", "gravada", 1);

                var id = Scalar<long>("SELECT ID FROM ASSOCIATION WHERE NAME = ?", "ANSIOLITICOS");
                // Chemistries reads the names back ordered by name, so the expected array is
                // written in alphabetical order rather than in the order they were inserted.
                Assert.Equal(new[] { "CLONAZEPAM", "DIAZEPAM" }, Chemistries(id));
                // The list is filled after the save handler returns, so it is polled rather than
                // read once.
                WaitUntil(() => app.Ui(() => ListTexts(Find<ListView>(app, "lstAssociations"))).SequenceEqual(new[] { "ANSIOLITICOS" }));

                // Edit: another name, DIAZEPAM taken out, FENOBARBITAL put in.
                Select(app, "lstAssociations", "ANSIOLITICOS");
                // Both sides are sorted because the order of the section's item list is not fixed
                // here, and only the set of names is compared.
                Assert.Equal(new[] { "DIAZEPAM", "CLONAZEPAM" }.OrderBy(x => x), app.Ui(() => ListTexts(Find<ListView>(app, "lstItemChemistries"))).OrderBy(x => x));
                Press(app, "btnEdit");
                app.Ui(() => Find<TextBox>(app, "txtAssociationName").Text = "CONTROLADOS");
                Select(app, "lstChemistries", "DIAZEPAM");
                Press(app, "btnRemoveChemistry");
                InsertChemistry(app, "FENOBARBITAL");
                // The count is 2 because app.Messages still holds the first save message, and a
                // second one has to appear for this edit.
                PressAndWaitForMessage(app, "btnConfirm", "gravada", 2);

                Assert.Equal("CONTROLADOS", Scalar<string>("SELECT NAME FROM ASSOCIATION WHERE ID = ?", id));
                Assert.Equal(new[] { "CLONAZEPAM", "FENOBARBITAL" }, Chemistries(id));

                // Remove, confirmed.
                WaitUntil(() => app.Ui(() => ListTexts(Find<ListView>(app, "lstAssociations"))).SequenceEqual(new[] { "CONTROLADOS" }));
                Select(app, "lstAssociations", "CONTROLADOS");
                // The remove button asks for confirmation in a message box, so the wait is for
                // that question to have been shown and for the box to close.
                PressAndWaitForMessage(app, "btnRemove", "remover a associação", 1);

                // The deletion happens after the message box closes, so the count is polled. Once
                // it reaches zero, the link rows are checked once, as they must already be gone.
                WaitUntil(() => Scalar<long>("SELECT COUNT(*) FROM ASSOCIATION") == 0);
                Assert.Equal(0L, Scalar<long>("SELECT COUNT(*) FROM REL_ASSOCIATION_PRODUCT"));
                WaitUntil(() => app.Ui(() => Find<ListView>(app, "lstAssociations").Items.Count) == 0);
            }
        }

        [Fact]
        public void Confirm_WithoutChemistry_IsRefused()
        {
            using (var app = MainWindowSession.Start(_database, InsertChemistries))
            {
                OpenSection(app);
                Press(app, "btnNew");
                app.Ui(() => Find<TextBox>(app, "txtAssociationName").Text = "VAZIA");
                // No chemistry is inserted before confirming, so the refusal message is the only
                // one expected.
                PressAndWaitForMessage(app, "btnConfirm", "pelo menos um princípio ativo", 1);

                Assert.Equal(0L, Scalar<long>("SELECT COUNT(*) FROM ASSOCIATION"));
                // The input view stays open after the refusal, so the user can still add a
                // chemistry.
                Assert.True(app.Ui(() => Find<Control>(app, "inputView").Visible));
            }
        }

        /// <summary>
        /// Searches the whole control tree of the main window. Single throws when no control, or
        /// more than one control, has the name, so a renamed control fails the test at once. It
        /// must run on the UI thread, which is why every caller wraps it in app.Ui.
        /// </summary>
        private static T Find<T>(MainWindowSession app, string name) where T : Control
        {
            return (T) app.Main.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The section's tab is chosen, as a user does: on a tab not shown its buttons do not click.
        /// </summary>
        private static void OpenSection(MainWindowSession app)
        {
            // The tab control is looked up as a plain Control and then cast, because Find's type
            // parameter is only needed for the tab page.
            app.Ui(() => ((TabControl) Find<Control>(app, "tabSections")).SelectedTab = Find<TabPage>(app, "tabAssociations"));
        }

        /// <summary>
        /// Runs the click synchronously through app.Ui. It is only for buttons whose handler opens
        /// no message box, since a modal box would block the call.
        /// </summary>
        private static void Press(MainWindowSession app, string button)
        {
            app.Ui(() => Find<Button>(app, button).PerformClick());
        }

        /// <summary>
        /// Presses without waiting (the button opens message boxes), until the count-th message
        /// holding part has been shown.
        /// </summary>
        private static void PressAndWaitForMessage(MainWindowSession app, string button, string part, int count)
        {
            // BeginInvoke posts the click and returns at once, so this thread is free to watch
            // app.Messages while the handler sits in its modal message box.
            app.Main.BeginInvoke(new Action(() => Find<Button>(app, button).PerformClick()));
            WaitUntil(() =>
            {
                // app.Messages is locked while it is counted, as ImportTests also locks it when
                // clearing it.
                lock (app.Messages)
                    return app.Messages.Count(x => x.Contains(part)) >= count;
            });
            // The handler goes on after the message box closes.
            WaitUntil(() => app.Ui(() => Application.OpenForms.Cast<Form>().All(x => x.GetType().Name != "MessageBoxForm")));
        }

        /// <summary>
        /// Resolves the product's ID by name and sets it as the combo's SelectedValue, so the
        /// combo's values are product IDs. It then presses the insert button to add that chemistry
        /// to the association being edited.
        /// </summary>
        private static void InsertChemistry(MainWindowSession app, string name)
        {
            var id = Scalar<long>("SELECT ID FROM PRODUCT WHERE NAME = ?", name);
            app.Ui(() => Find<ComboBox>(app, "cboChemistry").SelectedValue = id);
            Press(app, "btnInsertChemistry");
        }

        private static void Select(MainWindowSession app, string list, string text)
        {
            // Selects the one item whose text matches exactly, and throws if there is none or more
            // than one. Items already selected are left as they are.
            app.Ui(() => Find<ListView>(app, list).Items.Cast<ListViewItem>().Single(x => x.Text == text).Selected = true);
        }

        private static string[] ListTexts(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(x => x.Text).ToArray();
        }

        /// <summary>
        /// Reads the chemistries linked to an association through REL_ASSOCIATION_PRODUCT, ordered
        /// by product name.
        /// </summary>
        private static string[] Chemistries(long associationId)
        {
            return DataObjectRow.DataSource("SELECT P.NAME FROM REL_ASSOCIATION_PRODUCT R JOIN PRODUCT P ON P.ID = R.PRODUCT_ID WHERE R.ASSOCIATION_ID = ? ORDER BY P.NAME", associationId)
                .Tables[0].Rows.Cast<System.Data.DataRow>().Select(x => (string) x[0]).ToArray();
        }

        private static T Scalar<T>(string sql, params object[] args)
        {
            // ExecuteScalar's result is converted with Convert.ChangeType, so a COUNT or an ID
            // comes back as the long that the callers compare against.
            return (T) Convert.ChangeType(DataObjectRow.ExecuteScalar(sql, args), typeof(T));
        }

        /// <summary>
        /// Polls every 100 ms for up to 60 seconds. The condition is checked before the first
        /// sleep, so a condition that is already true returns at once. Running past the deadline
        /// throws a TimeoutException.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("A condição não foi atingida.");
                Thread.Sleep(100);
            }
        }
    }
}

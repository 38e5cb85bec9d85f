/*
 * Lets the user pick one of the operations that have an entry screen from a list and returns the
 * choice as an insert-results object. Double-clicking a row closes the dialog with OK. Any other
 * way of closing gives a canceled result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using Caldazo.Sngpc.App.Sections.Timeline.Section.Models;

namespace Caldazo.Sngpc.App.Sections.Timeline.Dialogs
{
    /// <summary>
    /// Pergunta qual operação lançar.
    /// </summary>
    public partial class DlgInsertOperation : Form
    {
        /// <summary>
        /// The operations that have an entry screen.
        /// </summary>
        private static readonly TimelineOperations[] OPERATIONS =
        {
            TimelineOperations.Purchase, TimelineOperations.Sell, TimelineOperations.Transfer, TimelineOperations.Lost
        };

        public DlgInsertOperation()
        {
            InitializeComponent();

            // The rows are added in OPERATIONS order, so a row's index maps straight back to its
            // operation in Results.
            lstOperations.Items.AddRange(OPERATIONS.Select(x => (object) x.GetDescription()).ToArray());
            // Preselecting the first row means a plain OK close always has an operation to return.
            lstOperations.SelectedIndex = 0;
        }

        public IInsertOperationResults Results
        {
            get
            {
                // An operation is returned only for an OK close with a selected row. Otherwise the
                // result holds null, which InsertOperationResults reports as canceled.
                return new InsertOperationResults(DialogResult == DialogResult.OK && lstOperations.SelectedIndex >= 0
                    ? OPERATIONS[lstOperations.SelectedIndex]
                    : (TimelineOperations?) null);
            }
        }

        private void lstOperations_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}

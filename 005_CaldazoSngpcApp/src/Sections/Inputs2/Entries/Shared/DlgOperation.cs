using System;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared
{
    /// <summary>
    /// Lançamento de uma operação nos cartões de Queue; OK (ou Ctrl+Enter) grava com o commit da
    /// operação e fecha a janela quando a gravação dá certo.
    /// </summary>
    public partial class DlgOperation : Form
    {
        private readonly Func<TransactionQueue, StockCountEngine, OperationCommitBase> _commit;

        public DlgOperation(string title, Func<TransactionQueue, StockCountEngine, OperationCommitBase> commit)
        {
            InitializeComponent();

            Text = title;
            _commit = commit;
        }

        public OperationInteractionQueue Queue
        {
            get { return queue; }
        }

        /// <summary>
        /// Só para ver: os cartões não abrem editor e não há gravação.
        /// </summary>
        public bool ReadOnly
        {
            get { return queue.ReadOnly; }
            set
            {
                queue.ReadOnly = value;
                btnOk.Visible = !value;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (btnOk.Visible && Commit())
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Grava os cartões com o commit da operação; true quando deu certo.
        /// </summary>
        protected virtual bool Commit()
        {
            return queue.ExecuteCommit(_commit);
        }

        private void queue_Cancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}

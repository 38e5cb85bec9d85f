using System;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.Backup;
using Caldazo.Sngpc.App.Data;
using Caldazo.Sngpc.App.Domain.Implementation.Features;
using Caldazo.Sngpc.App.Domain.Implementation.Services;
using Caldazo.Sngpc.App.IdleProcesses;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.App.Wizard.FirstTime;
using TalnoZa.Asynchronous;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Janela principal. Ao ser criada passa a ser a janela de referência das caixas de diálogo
    /// (MainForm) e a sua thread a thread da interface; ao carregar, fecha a tela de abertura.
    /// As seções são páginas de tabSections e os demais trabalhos, itens do menu.
    /// </summary>
    public partial class FrmMain : Form
    {
        public static FrmMain MainForm { get; private set; }

        // The sender's thread starts once per process.
        private static bool _notificationsStarted;

        public FrmMain()
        {
            InitializeComponent();

            MainForm = this;
            UiThreadService.PrepareThisThread();
            AsynchronousActionManager.Instance.MainForm = this;

            Load += Program.objMainForm_Load;
            // Sem os dados do registro no SNGPC, o formulário é pedido logo que a janela aparece.
            Shown += (sender, e) => Program.IsDrugstoreFormFilled(false, true);
            Shown += ShowFirstTimeWizard;
            FormClosed += (sender, e) => MainForm = null;

            var duplicationThreat = new DuplicationThreatIdleProcess(this);
            duplicationThreat.OnDuplicatedProducts += DuplicationThreat_OnDuplicatedProducts;
            NotificationSender.Instance.RegisterIdleProcess(DuplicationThreatIdleProcess.NAME, duplicationThreat);
            NotificationSender.Instance.RegisterIdleProcess(CallServiceSyncIdleProcess.Name, CallServiceSyncIdleProcess.Instance);

            // Transmissão: validações, acompanhamento das mensagens e nuvem, em segundo plano.
            NotificationSender.Instance.RegisterIdleProcess("PreValidation", new PreValidationIdleProcess());
            NotificationSender.Instance.RegisterIdleProcess("CovisaValidation", new CovisaValidationIdleProcess());
            NotificationSender.Instance.RegisterIdleProcess("SngpcMonitor", new SngpcMonitorIdleProcess());
            NotificationSender.Instance.RegisterIdleProcess("SngpcCloud", new SngpcCloudIdleProcess());
            // Importação dos arquivos do sistema de vendas (pasta de importação).
            NotificationSender.Instance.RegisterIdleProcess("Import", new ImportServiceIdleProcess());

            if (!_notificationsStarted)
            {
                _notificationsStarted = true;
                NotificationSender.Instance.Start();
            }
        }

        private void DuplicationThreat_OnDuplicatedProducts(object sender, DuplicatedProductsArgs e)
        {
            MessageBox.Show(this, "Há produtos cadastrados em duplicidade (mesmo registro no MS):" + Environment.NewLine +
                            string.Join(Environment.NewLine, e.DuplicatedProducts.Select(x => x.RegisterMS + " - " + x.Name)),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Abre a seção de transmissão com a mensagem deste hash selecionada.
        /// </summary>
        public static void ShowTopMessage(string hash)
        {
            var form = MainForm;
            if (form == null) return;
            form.tabSections.SelectedTab = form.tabSync;
            form.syncSectionView.SelectMessage(hash);
        }

        /// <summary>
        /// Mostra na barra de status a tarefa em andamento.
        /// </summary>
        public void ShowTaskMessage(string message)
        {
            lblTask.Text = message;
        }

        /// <summary>
        /// Enquanto a drogaria não tem cadastro, o assistente de cadastro inicial a registra; ele
        /// abre depois que a janela terminou de aparecer.
        /// </summary>
        private void ShowFirstTimeWizard(object sender, EventArgs e)
        {
            BeginInvoke(new Action(() =>
            {
                if (CurrentDrugstore.Instance.IsFormFilled)
                    return;

                using (var wizard = new FirstTimeWizard())
                {
                    wizard.ShowWizard();
                }
            }));
        }

        private void mnuDrugstoreForm_Click(object sender, EventArgs e)
        {
            Program.IsDrugstoreFormFilled(true, false);
        }

        private void mnuNewPurchase_Click(object sender, EventArgs e)
        {
            timelineSectionView.InsertOperation(Sections.Timeline.Operations.TimelineOperations.Purchase);
        }

        private void mnuNewSale_Click(object sender, EventArgs e)
        {
            timelineSectionView.InsertOperation(Sections.Timeline.Operations.TimelineOperations.Sell);
        }

        private void mnuNewTransfer_Click(object sender, EventArgs e)
        {
            timelineSectionView.InsertOperation(Sections.Timeline.Operations.TimelineOperations.Transfer);
        }

        private void mnuNewLost_Click(object sender, EventArgs e)
        {
            timelineSectionView.InsertOperation(Sections.Timeline.Operations.TimelineOperations.Lost);
        }

        private void mnuBackupConfig_Click(object sender, EventArgs e)
        {
            new DependencyHolder<IExternalAppsService>().Dependency.StartBackupConfigApp();
        }

        private void mnuBackupRestore_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog { Filter = "Backup (*.ibk)|*.ibk", Title = "Restaurar backup" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                // O banco está aberto: o provedor deixa a restauração para o próximo início.
                bool queued;
                try
                {
                    queued = SimpleBackupCopyProvider.Instance.Restore(dlg.FileName);
                }
                catch (Exception exception)
                {
                    // Um arquivo que não é um zip: a mensagem do erro, como a janela de backup dá.
                    MessageBox.Show(this, "Erro: " + exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (queued)
                    MessageBox.Show(this, "O backup será restaurado a próxima vez que o SNGPC for reiniciado.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show(this, "Erro ao tentar restaurar o arquivo de backup '" + dlg.FileName + "'.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void mnuReports_Click(object sender, EventArgs e)
        {
            using (var dlg = new Sections.Reports.DlgReports())
                dlg.ShowDialog(this);
        }

        private void mnuUpdateChemistries_Click(object sender, EventArgs e)
        {
            if (!new UpdateData().UpdateChemistryData())
                MessageBox.Show(this, "Já existe uma atualização em andamento.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void mnuUpdateMedicines_Click(object sender, EventArgs e)
        {
            if (!new UpdateData().UpdateMedicineData())
                MessageBox.Show(this, "Já existe uma atualização em andamento.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void mnuFeedback_Click(object sender, EventArgs e)
        {
            new FeedbackFeature().AskForFeedback();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

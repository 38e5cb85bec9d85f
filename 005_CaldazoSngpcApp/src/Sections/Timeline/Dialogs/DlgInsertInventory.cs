using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Sections.Timeline.Dialogs
{
    /// <summary>
    /// Inventário da data informada: ao abrir carrega o inventário atual (LoadCurrentInventory)
    /// e mostra os modelos carregados (LoadModels). Em modo de visualização não há confirmação.
    /// </summary>
    public partial class DlgInsertInventory : Form
    {
        public DlgInsertInventory()
        {
            InitializeComponent();
        }

        public DateTime InventoryDate { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Modelos do inventário (o modelo do inventário seguido dos produtos).
        /// </summary>
        public object[] Models { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            btnOk.Visible = !ReadOnly;
            LoadCurrentInventory();
        }

        /// <summary>
        /// Carrega o inventário da data InventoryDate.
        /// </summary>
        protected virtual void LoadCurrentInventory()
        {
        }

        protected void LoadModels(object[] models)
        {
            Models = models;
        }
    }
}

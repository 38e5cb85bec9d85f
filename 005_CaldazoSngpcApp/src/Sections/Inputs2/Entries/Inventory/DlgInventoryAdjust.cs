using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Adjust.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Adjust.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Inventory;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory
{
    /// <summary>
    /// Modo Adjust: os ajustes de um inventário (a correção da data, INVENTORY tipo 0), gravados
    /// por InventoryCommit. Modo Export: o inventário a enviar, com a declaração do farmacêutico;
    /// OK confirma o envio.
    /// </summary>
    public partial class DlgInventoryAdjust : DlgOperation
    {
        public DlgInventoryAdjust() : base("Ajustes do inventário", (queue, engine) => new InventoryCommit(queue, engine))
        {
            InitializeComponent();

            Queue.MapEditor<AdjustProductItem>(new AdjustProductEditor());
        }

        public InventoryInputControl.Modes Mode { get; set; }

        /// <summary>
        /// inventoryId: o inventário dos ajustes (Adjust) ou o inventário a enviar (Export).
        /// </summary>
        public DialogResult ShowDialog(long inventoryId)
        {
            if (Mode == InventoryInputControl.Modes.Export)
            {
                Text = "Confirmação do inventário";
                Queue.ReadOnly = true;
                Queue.SetItems(CreateExportItems, null, new FromInventoryExtractorById().Extract(inventoryId).ToArray());
            }
            else
            {
                var operationId = Operation.GetOperationByInventoryId(inventoryId).Id;
                Queue.SetItems(CreateAdjustItems, () => new AdjustProductItem(), new AdjustLoaderFromOperationId().Extract(operationId).ToArray());
            }

            return ShowDialog();
        }

        /// <summary>
        /// Em Export, OK só confirma.
        /// </summary>
        protected override bool Commit()
        {
            return Mode == InventoryInputControl.Modes.Export || base.Commit();
        }

        private static IEnumerable<InteractionItem> CreateExportItems(object[] models)
        {
            return new InteractionItem[] { new InventoryConfirmationItem(models.OfType<InventoryModel>().First()) }
                .Concat(models.OfType<ProductModel>().Select(x => new InventoryProductItem(x)));
        }

        private static IEnumerable<InteractionItem> CreateAdjustItems(object[] models)
        {
            // Depois da gravação a fila é refeita sem modelos; a janela fecha em seguida.
            var adjustModel = models?.OfType<AdjustModel>().FirstOrDefault() ?? new AdjustModel();

            return new InteractionItem[] { new AdjustDateItem(adjustModel) }
                .Concat((models ?? new object[0]).OfType<AdjustProductModel>().Select(x => new AdjustProductItem(x)))
                .Concat(new[] { new AdjustProductItem() });
        }
    }
}

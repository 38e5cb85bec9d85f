using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Inventory;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Timeline.Dialogs
{
    /// <summary>
    /// Inventário da data informada: ao abrir carrega o inventário atual (LoadCurrentInventory),
    /// o estoque de cada lote na data, nos cartões (LoadModels); OK grava as diferenças com
    /// InventoryCommit, e o estoque passa a ser o do inventário. Em modo de visualização não há
    /// confirmação.
    /// </summary>
    public partial class DlgInsertInventory : DlgOperation
    {
        public DlgInsertInventory() : base("Inventário", (queue, engine) => new InventoryCommit(queue, engine))
        {
            InitializeComponent();

            Queue.MapEditor<InventoryProductItem>(new ProductEditor(EditorRoles.AllProducts, true));
        }

        public DateTime InventoryDate { get; set; }

        /// <summary>
        /// Modelos do inventário (o modelo do inventário seguido dos produtos).
        /// </summary>
        public object[] Models { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadCurrentInventory();
        }

        /// <summary>
        /// Carrega o inventário da data InventoryDate.
        /// </summary>
        protected virtual void LoadCurrentInventory()
        {
            LoadModels(new FromInventoryExtractorByDate().Extract(InventoryDate).ToArray());
        }

        protected void LoadModels(object[] models)
        {
            Models = models;
            Queue.SetItems(CreateItems, () => new InventoryProductItem(), models);
        }

        private IEnumerable<InteractionItem> CreateItems(object[] models)
        {
            var inventoryModel = models?.OfType<InventoryModel>().FirstOrDefault() ?? new InventoryModel { Date = InventoryDate };

            return new InteractionItem[] { new InventoryDateItem(inventoryModel) }
                .Concat((models ?? new object[0]).OfType<ProductModel>().Select(x => new InventoryProductItem(x)))
                .Concat(new[] { new InventoryProductItem() });
        }
    }
}

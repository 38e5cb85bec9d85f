using System;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase
{
    /// <summary>
    /// O lançamento de uma compra: o cartão do fornecedor e os cartões dos produtos, gravados por
    /// PurchaseCommit.
    /// </summary>
    public static class PurchaseEntry
    {
        /// <summary>
        /// models: os de uma compra já gravada (PurchaseLoaderFromOperationId); sem eles, uma compra nova.
        /// readOnly: só para ver.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, object[] models = null, bool readOnly = false)
        {
            using (var dialog = new DlgOperation("Compra", (queue, engine) => new PurchaseCommit(queue, engine)))
            {
                dialog.ReadOnly = readOnly;
                dialog.Queue.MapEditor<PurchaseSupplierItem>(new PurchaseSupplierEditor());
                dialog.Queue.MapEditor<PurchaseProductItem>(new ProductEditor());
                dialog.Queue.SetItems(CreateItems, () => new PurchaseProductItem(), models);

                return dialog.ShowDialog(owner);
            }
        }

        private static InteractionItem[] CreateItems(object[] models)
        {
            // Uma compra nova começa com as datas de hoje.
            var purchaseModel = models?.OfType<PurchaseModel>().FirstOrDefault() ??
                                new PurchaseModel { OperationDate = DateTime.Today };

            if (purchaseModel.TicketSale.Date == null)
                purchaseModel.TicketSale.Date = DateTime.Today;

            return new InteractionItem[] { new PurchaseSupplierItem(purchaseModel) }
                .Concat((models ?? new object[0]).OfType<ProductModel>().Select(x => new PurchaseProductItem(x)))
                .Concat(new[] { new PurchaseProductItem() })
                .ToArray();
        }
    }
}

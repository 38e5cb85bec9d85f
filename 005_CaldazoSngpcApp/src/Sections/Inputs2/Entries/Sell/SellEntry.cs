using System;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell
{
    /// <summary>
    /// O lançamento de uma venda: os cartões do comprador, da receita, do prescritor e dos
    /// produtos, gravados por SellCommit.
    /// </summary>
    public static class SellEntry
    {
        /// <summary>
        /// models: os de uma venda já gravada (SellLoaderFromOperationId); sem eles, uma venda nova.
        /// readOnly: só para ver.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, object[] models = null, bool readOnly = false)
        {
            using (var dialog = new DlgOperation("Venda", (queue, engine) => new SellCommit(queue, engine)))
            {
                dialog.ReadOnly = readOnly;
                dialog.Queue.MapEditor<SellBuyerItem>(new SellBuyerEditor());
                dialog.Queue.MapEditor<SellPrescriptionItem>(new SellPrescriptionEditor());
                dialog.Queue.MapEditor<SellPrescriberItem>(new SellPrescriberEditor());
                dialog.Queue.MapEditor<SellProductItem>(new SellProductEditor());
                dialog.Queue.SetItems(CreateItems, () => new SellProductItem(), models);

                return dialog.ShowDialog(owner);
            }
        }

        internal static InteractionItem[] CreateItems(object[] models)
        {
            // Uma venda nova começa com as datas de hoje.
            var sellModel = models?.OfType<SellModel>().FirstOrDefault() ??
                            new SellModel { SellDate = DateTime.Today };

            if (sellModel.Prescription.Date == null)
                sellModel.Prescription.Date = DateTime.Today;

            return new InteractionItem[] { new SellBuyerItem(sellModel), new SellPrescriptionItem(sellModel), new SellPrescriberItem(sellModel) }
                .Concat((models ?? new object[0]).OfType<ProductModel>().Select(x => new SellProductItem(x)))
                .Concat(new[] { new SellProductItem() })
                .ToArray();
        }
    }
}

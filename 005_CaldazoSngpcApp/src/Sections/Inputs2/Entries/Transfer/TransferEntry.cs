using System;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer
{
    /// <summary>
    /// O lançamento de uma transferência: os cartões das empresas de origem e de destino, da nota
    /// fiscal e dos produtos, gravados por TransferCommit.
    /// </summary>
    public static class TransferEntry
    {
        /// <summary>
        /// models: os de uma transferência já gravada (TransferLoaderFromOperationId); sem eles, uma
        /// transferência nova.
        /// readOnly: só para ver.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, object[] models = null, bool readOnly = false)
        {
            using (var dialog = new DlgOperation("Transferência", (queue, engine) => new TransferCommit(queue, engine)))
            {
                dialog.ReadOnly = readOnly;
                dialog.Queue.MapEditor<TransferSourceEnterpriseItem>(new EnterpriseEditor(EnterpriseEditorRoles.Origin));
                dialog.Queue.MapEditor<TransferDestinyEnterpriseItem>(new EnterpriseEditor(EnterpriseEditorRoles.Destiny));
                dialog.Queue.MapEditor<TransferTicketSaleItem>(new TransferTicketSaleEditor());
                dialog.Queue.MapEditor<TransferProductItem>(new ProductEditor(EditorRoles.ProductsInStock));
                dialog.Queue.SetItems(CreateItems, () => new TransferProductItem(), models);

                return dialog.ShowDialog(owner);
            }
        }

        private static InteractionItem[] CreateItems(object[] models)
        {
            // Uma transferência nova sai desta farmácia, com as datas de hoje.
            var transferModel = models?.OfType<TransferModel>().FirstOrDefault();
            if (transferModel == null)
            {
                transferModel = new TransferModel { OperationDate = DateTime.Today };
                transferModel.TicketSale.Date = DateTime.Today;
                transferModel.OriginEnterprise.Id = CurrentDrugstore.Instance.CompanyID;
                transferModel.OriginEnterprise.Name = CurrentDrugstore.Instance.CompanyName;
                transferModel.OriginEnterprise.Cnpj = CurrentDrugstore.Instance.CompanyCNPJ;
            }

            return new InteractionItem[]
                {
                    new TransferSourceEnterpriseItem(transferModel),
                    new TransferDestinyEnterpriseItem(transferModel),
                    new TransferTicketSaleItem(transferModel)
                }
                .Concat((models ?? new object[0]).OfType<ProductModel>().Select(x => new TransferProductItem(x)))
                .Concat(new[] { new TransferProductItem() })
                .ToArray();
        }
    }
}

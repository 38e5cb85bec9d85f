#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;
using Caldazo.Psicotropicos.Lib.Movimentations;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Helpers;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

#endregion

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Base
{
    /// <summary>
    /// Turns one imported purchase group into a purchase model followed by one product model per
    /// line; the supplier is the one registered with the line's CNPJ, else one is registered with
    /// the line's CNPJ and name.
    /// </summary>
    public abstract class PurchaseExtractorBase<TLine> : ExtractorBase, IInteractionModelExtractor<MovimentationGroup<TLine>>
        where TLine : PurchaseLineBase
    {
        #region Public Methods

        public IEnumerable<object> Extract(MovimentationGroup<TLine> source)
        {
            TLine header = source.ImportLines.First();

            var purchaseModel = new PurchaseModel { OperationDate = header.Date };
            purchaseModel.TicketSale.Serial = header.TicketSaleSerial;
            purchaseModel.TicketSale.Number = header.TicketSaleNumber.To<int>();
            purchaseModel.TicketSale.Date = header.TicketSaleDate;
            purchaseModel.Supplier.Name = header.SupplierName;
            purchaseModel.Supplier.Cnpj = header.SupplierCnpj;
            PurchaseSupplierEditor.Register(purchaseModel.Supplier);

            var models = new List<object> { purchaseModel };
            models.AddRange(source.ImportLines.Select(line => LineConverterHelper.ToProductModel(line, GetTherapeuticUse(), 0, null, line.ProductMaturityDate)));

            return models;
        }

        #endregion
    }
}

/*
 * Converts an imported transfer group into the models of a transfer entry: a TransferModel built
 * from the first line, followed by one ProductModel per import line. This is the same list shape
 * that TransferEntry.CreateItems reads.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;
using Caldazo.Psicotropicos.Lib.Movimentations;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Helpers;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

#endregion

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Base
{
    /// <summary>
    /// Turns one imported transfer group into a transfer model followed by one product model per
    /// line.
    /// </summary>
    public abstract class TransferExtractorBase<TLine> : ExtractorBase, IInteractionModelExtractor<MovimentationGroup<TLine>>
        where TLine : TransferLineBase
    {
        #region Public Methods

        public IEnumerable<object> Extract(MovimentationGroup<TLine> source)
        {
            // First() throws on an empty group. The header values of every other line are ignored.
            TLine header = source.ImportLines.First();

            var transferModel = new TransferModel { OperationDate = header.Date };
            transferModel.TicketSale.Serial = header.TicketSaleSerial;
            transferModel.TicketSale.Number = header.TicketSaleNumber.To<int>();
            transferModel.TicketSale.Date = header.TicketSaleDate;
            // Only the names and CNPJs of the two enterprises are copied; their Id is not set
            // here, unlike a new entry, whose origin comes from the current drugstore.
            transferModel.OriginEnterprise.Name = header.OriginName;
            transferModel.OriginEnterprise.Cnpj = header.OriginCnpj;
            transferModel.DestinyEnterprise.Name = header.DestinyName;
            transferModel.DestinyEnterprise.Cnpj = header.DestinyCnpj;

            var models = new List<object> { transferModel };
            // The header line is converted too, so a group of three lines yields four models.
            models.AddRange(source.ImportLines.Select(line => LineConverterHelper.ToProductModel(line, GetTherapeuticUse(), 0)));

            return models;
        }

        #endregion
    }
}

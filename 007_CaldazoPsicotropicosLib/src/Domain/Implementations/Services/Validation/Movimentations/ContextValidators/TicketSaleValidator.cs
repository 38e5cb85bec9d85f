/*
 * Checks the tickets (TicketSale records) behind purchase and transfer movements of both medicines
 * and chemistries. It first builds four deferred queries that pair each ticket with the relation
 * record's OperationId, then unions them. A ticket with a 0L origin or destiny company ID gets an
 * InvalidTicketSale error. A ticket with both companies set but equal CNPJs gets an
 * InvalidTicketSaleCnpj error. Validate writes a progress line and then runs these checks.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base;
using System.Linq;
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    public class TicketSaleValidator : MovimentationsValidatorBase
    {
        public override void Validate(MovimentationsContext context)
        {
            context.Writer.WriteLine("Verificando Notas Fiscais...");
            ValidateTicketSales(context);
        }

        private void ValidateTicketSales(MovimentationsContext context)
        {
            // This query is deferred. For each medicine purchase it loads the purchase relation,
            // the Purchase and its TicketSale, and keeps OperationId so errors can be keyed by
            // operation.
            var medicineTicketSales = context.Medicines
                .Where(x => x.OperationType.To<int>() == (int)DataMovimentationUtils.EnumMovimentationType.Purchase)
                .Select(x =>
            {
                var group = new RelPurchaseManufactureGroup(x.Id);                
                var purchase = new Purchase(group.PurchaseId);

                return new
                {
                    ticketSale = new TicketSale(purchase.TicketSaleId),
                    operationId = group.OperationId
                };
            });



            // Same projection as above, applied to chemistry purchases.
            var chemistryTicketSales = context.Chemistries
                .Where(x => x.OperationType.To<int>() == (int)DataMovimentationUtils.EnumMovimentationType.Purchase)
                .Select(x =>
                {
                    var group = new RelPurchaseManufactureGroup(x.Id);
                    var purchase = new Purchase(group.PurchaseId);

                    return new
                    {
                        ticketSale = new TicketSale(purchase.TicketSaleId),
                        operationId = group.OperationId
                    };
                });

            // Transfers load RelTransferManufactureGroup and Transfer, then read that Transfer's
            // TicketSaleId.
            var medicineTransferTicketSales = context.Medicines
                .Where(x => x.OperationType.To<int>() == (int)DataMovimentationUtils.EnumMovimentationType.Transfer)
                .Select(x =>
                {
                    var group = new RelTransferManufactureGroup(x.Id);
                    var purchase = new Transfer(group.TransferId);

                    return new
                    {
                        ticketSale = new TicketSale(purchase.TicketSaleId),
                        operationId = group.OperationId
                    };
                });

            // Same transfer projection as above, applied to chemistry transfers.
            var chemistryTransferTicketSales = context.Chemistries
                .Where(x => x.OperationType.To<int>() == (int)DataMovimentationUtils.EnumMovimentationType.Transfer)
                .Select(x =>
                {
                    var group = new RelTransferManufactureGroup(x.Id);
                    var purchase = new Transfer(group.TransferId);

                    return new
                    {
                        ticketSale = new TicketSale(purchase.TicketSaleId),
                        operationId = group.OperationId
                    };
                });


            // Union drops only pairs that are equal on both ticketSale and operationId. Entries
            // with different operationId stay apart, so a ticket shared by several operations can
            // be reported once for each.
            var ticketSales = medicineTicketSales
                .Union(chemistryTicketSales)
                .Union(medicineTransferTicketSales)
                .Union(chemistryTransferTicketSales);

            // ticketSales is deferred, so each of the two loops re-runs all four projections and
            // reloads every record. A company ID of 0L counts as missing.
            foreach (var ticketSale in ticketSales
                .Where(x => x.ticketSale.OriginCompanyID == 0L || x.ticketSale.DestinyCompanyID == 0L))
            {
                string details = null;
                // The case where both IDs are missing is tested first so it gets the combined
                // message. The filter above guarantees at least one ID is 0L, so details is always
                // set before AddError.
                if (ticketSale.ticketSale.OriginCompanyID == 0L && ticketSale.ticketSale.DestinyCompanyID == 0L )
                {
                    details = string.Format("A nota fiscal n. '{0}' está sem empresa de origem e sem empresa de destino.", ticketSale.ticketSale.Number);
                }
                else if (ticketSale.ticketSale.OriginCompanyID == 0L)
                {
                    details = string.Format("A nota fiscal n. '{0}' está sem empresa de origem.", ticketSale.ticketSale.Number);
                }
                else if (ticketSale.ticketSale.DestinyCompanyID == 0L)
                {
                    details = string.Format("A nota fiscal n. '{0}' está sem empresa de destino.", ticketSale.ticketSale.Number);
                }

                this.AddError(MovimentationErrorTypes.InvalidTicketSale, ticketSale.operationId, details);
            }


            // Only tickets with both companies set reach the CNPJ test. It loads both Company
            // records and compares their CNPJ values with ==.
            foreach (var ticketSale in ticketSales
                .Where(x => !(x.ticketSale.OriginCompanyID == 0L ||
                              x.ticketSale.DestinyCompanyID == 0L))
                .Where(x =>
                    {
                        var originCompany = new Company(x.ticketSale.OriginCompanyID);
                        var destinyCompany = new Company(x.ticketSale.DestinyCompanyID);

                        return originCompany.CNPJ == destinyCompany.CNPJ;
                    }))
            {
                var details = string.Format("A nota fiscal n. '{0}' está com o CNPJ de origem igual ao CNPJ de destino. O CNPJ de origem não pode ser igual ao CNPJ de destino.", ticketSale.ticketSale.Number);
                this.AddError(MovimentationErrorTypes.InvalidTicketSaleCnpj, ticketSale.operationId, details);
            }
        }
    }
}

/*
 * Validates the context's chemistry movements, one at a time in the order they appear in
 * context.Chemistries. For each movement it takes the relation record that matches the operation
 * type and gets its manufacture group from that record, checking prescription dates on sales. It
 * then feeds the movement to a ChemistryStockHandle keyed by product DCB code, lot number and
 * supplier CNPJ digits. Those handles live in context.ChemistryStockStates, so movements for the
 * same key are applied to one handle in sequence. Once every movement has been sent, each handle
 * whose Error is not empty produces one InvalidMovimentation error.
 */
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base;
using System;
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    /// <summary>
    /// Errors found here go through AddError, which this class inherits from
    /// MovimentationsValidatorBase.
    /// </summary>
    public class ChemistryMovimentationsValidator : MovimentationsValidatorBase
    {
        private void ValidateChemistryMovimentations(MovimentationsContext context)
        {
            foreach (var chemistry in context.Chemistries)
            {
                ManufactureGroup manufactureGroup = null;

                var operationId = chemistry.Id;         

                // OperationType is converted to int so it can be matched against the
                // EnumMovimentationType values. Each case loads the relation record for this
                // operation Id and takes its ManufactureGroupId.
                switch (Convert.ToInt32(chemistry.OperationType))
                {
                    case (int)DataMovimentationUtils.EnumMovimentationType.Purchase:
                        {
                            var purchase = new RelPurchaseManufactureGroup(operationId);
                            manufactureGroup = new ManufactureGroup(purchase.ManufactureGroupId);
                        }
                        break;
                    case (int)DataMovimentationUtils.EnumMovimentationType.Sell:
                        {
                            var sell = new RelSellManufactureGroup(operationId);
                            var sellObject = new Sell(sell.SellId);
                            var prescription = new Prescription(sell.PrescriptionId);

                            // Sale date minus prescription date is positive when the prescription
                            // came first. For example, prescribed on 1 March and sold on 5 April
                            // gives 35 days, which is over the 30-day limit.
                            var d = (sellObject.SellDate - prescription.PrescriptionDate);

                            // Date errors are keyed by the relation record's OperationId, not by
                            // the loop's chemistry Id.
                            var chemistryId = sell.OperationId;
                            
                            // A sale gets at most one date error. A prescription dated after the
                            // sale gives a negative interval, which fails the 30-day test and
                            // falls through to the else-if.
                            if (d > TimeSpan.FromDays(30D))
                            {
                                AddError(MovimentationErrorTypes.InvalidPrescriptionDate,
                                            chemistryId, "Intervalo entre data de prescrição e data de venda supera 30 dias.");
                            }
                            else if (prescription.PrescriptionDate > sellObject.SellDate)
                            {
                                string details = string.Format("A data da prescrição ({0}) é maior que a data de saida ({1}).",
                                    prescription.PrescriptionDate.ToString("dd/MM/yyyy"), sellObject.SellDate.ToString("dd/MM/yyyy"));

                                AddError(MovimentationErrorTypes.InvalidPrescriptionDate,
                                            chemistryId, details);
                            }

                            manufactureGroup = new ManufactureGroup(sell.ManufactureGroupId);
                        }
                        break;
                    case (int)DataMovimentationUtils.EnumMovimentationType.Lost:
                        {
                            var lost = new RelLostManufactureGroup(operationId);
                            manufactureGroup = new ManufactureGroup(lost.ManufactureGroupId);
                        }
                        break;
                    case (int)DataMovimentationUtils.EnumMovimentationType.Transfer:
                        {
                            var transfer = new RelTransferManufactureGroup(operationId);
                            manufactureGroup = new ManufactureGroup(transfer.ManufactureGroupId);
                        }
                        break;
                }

                string registerMs;
                ChemistryStockHandle stockHandle;
                
                // For chemistries the first key part is the product's CodeDCB. The medicine
                // validator uses the MS registration there instead.
                var manufactureGroupProduct = new Product(manufactureGroup.ProductId);
                registerMs = manufactureGroupProduct.CodeDCB;       
                         
                var manufactureGroupChemistry = new ManufactureGroupChemistry(manufactureGroup.Id);                
                var manufactureGroupSupplier = manufactureGroupChemistry.GetSupplier();
                

                // Tuple compares by value, so movements that share the DCB code, lot number and
                // supplier CNPJ digits reuse the same handle and add up on it.
                var key = new Tuple<string, string, string>(
                    registerMs,
                    manufactureGroupChemistry.Number, //number
                    manufactureGroupSupplier.CNPJ.NumbersOnly());//supplierCnpj                

                if (context.ChemistryStockStates.ContainsKey(key))
                {
                    stockHandle = context.ChemistryStockStates[key];
                }
                else
                {                    
                    // The first movement for a key creates the handle with 0M as its last
                    // argument. It is stored in the shared context so that later movements in this
                    // loop find it.
                    stockHandle = new ChemistryStockHandle(registerMs, 
                                                           manufactureGroupChemistry.Number, 
                                                           manufactureGroupSupplier.CNPJ.NumbersOnly(), 0M);
                    context.ChemistryStockStates[key] = stockHandle;
                }

                // After sending, the handle's Error and ErrorChemistry are read in the loop below.
                stockHandle.SendMovimentation(chemistry);
            }

            // This check runs only after every movement has been sent, so each handle's error is
            // reported once, against the chemistry named in ErrorChemistry.
            foreach (var state in context.ChemistryStockStates.Values)
            {
                if (state.Error != string.Empty)
                {
                    this.AddError(MovimentationErrorTypes.InvalidMovimentation, state.ErrorChemistry, state.Error);
                }
            }
        }

        public override void Validate(MovimentationsContext context)
        {
            // Writes the progress line to context.Writer before the check runs.
            context.Writer.WriteLine("Verificando Lotes de Insumos e suas Quantidades...");
            this.ValidateChemistryMovimentations(context);
        }
    }
}

/*
 * Validates the context's medicine movements in the order they appear in context.Medicines. For
 * each movement it resolves the manufacture group from the relation record that matches the
 * operation type, checking prescription dates on sales. The movement is then sent to a
 * MedicineStockHandle kept per registration digits and lot number in context.MedicineStockStates.
 * Along the way it collects distinct registration strings in a local list. After all movements are
 * sent, each handle with a non-empty Error yields one InvalidMovimentation error against its
 * ErrorMedicine.
 */
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    public class MedicineMovimentationsValidator : MovimentationsValidatorBase
    {
        private void ValidateMedicineMovimentations(MovimentationsContext context)
        {
            // Holds each registration digit string at most once. It gets entries from purchases
            // and from keys that get a new handle.
            var missingMedicineMs = new List<string>();

            foreach (var medicine in context.Medicines)
            {
                ManufactureGroup manufactureGroup = null;

                var operationId = medicine.Id;

                // OperationType is converted to int to match the EnumMovimentationType cases. Each
                // case loads the relation record for this operation Id.
                switch (Convert.ToInt32(medicine.OperationType))
                {
                    case (int)DataMovimentationUtils.EnumMovimentationType.Purchase:
                        {
                            var purchase = new RelPurchaseManufactureGroup(operationId);
                            manufactureGroup = new ManufactureGroup(purchase.ManufactureGroupId);

                            // Purchases load the product early so its registration can go into
                            // missingMedicineMs. The Contains test keeps the list free of
                            // duplicates.
                            var product = new Product(manufactureGroup.ProductId);
                            var registerMs = product.RegisterMS.NumbersOnly();

                            if (!missingMedicineMs.Contains(registerMs))
                            {
                                missingMedicineMs.Add(registerMs);
                            }
                        }
                        break;
                    case (int)DataMovimentationUtils.EnumMovimentationType.Sell:
                        {
                            var sell = new RelSellManufactureGroup(operationId);
                            var sellObject = new Sell(sell.SellId);
                            var prescription = new Prescription(sell.PrescriptionId);

                            // A positive value means the prescription came first. For example,
                            // prescribed on 10 January and sold on 15 February gives 36 days,
                            // which triggers the first error.
                            var d = (sellObject.SellDate - prescription.PrescriptionDate);

                            // Date errors use the relation record's OperationId as their key.
                            var medicineId = sell.OperationId;

                            // A prescription dated after the sale gives a negative interval. That
                            // interval passes the 30-day test and is then caught by the else-if,
                            // so each sale gets at most one date error.
                            if (d > TimeSpan.FromDays(30D))
                            {
                                AddError(MovimentationErrorTypes.InvalidPrescriptionDate,
                                            medicineId, "Intervalo entre data de prescrição e data de venda supera 30 dias.");
                            }
                            else if (prescription.PrescriptionDate > sellObject.SellDate)
                            {
                                string details = string.Format("A data da prescrição ({0}) é maior que a data de saida ({1}).",
                                    prescription.PrescriptionDate.ToString("dd/MM/yyyy"), sellObject.SellDate.ToString("dd/MM/yyyy"));

                                AddError(MovimentationErrorTypes.InvalidPrescriptionDate,
                                            medicineId, details);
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
                            var purchase = new RelTransferManufactureGroup(operationId);
                            manufactureGroup = new ManufactureGroup(purchase.ManufactureGroupId);
                        }
                        break;
                }

                // registerMs1 is the registration digit string used for the list and for a new
                // handle. The key recomputes the same value.
                var manufactureGroupProduct = new Product(manufactureGroup.ProductId);
                var registerMs1 = manufactureGroupProduct.RegisterMS.NumbersOnly();
                // Tuple equality is by value, so all movements for the same registration and
                // manufacture group Number share one handle.
                var key = new Tuple<string, string>(
                    manufactureGroupProduct.RegisterMS.NumbersOnly(),
                    manufactureGroup.Number);

                MedicineStockHandle stockHandle;

                if (context.MedicineStockStates.ContainsKey(key))
                {
                    stockHandle = context.MedicineStockStates[key];
                }
                else
                {
                    if (!missingMedicineMs.Contains(registerMs1))
                    {
                        missingMedicineMs.Add(registerMs1);
                    }
                    // A new handle receives registerMs1 and the movement's own
                    // ManufactureGroupNumber, with 0 as its last argument. It is stored in the
                    // context so later movements for this key reuse it.
                    stockHandle = new MedicineStockHandle(registerMs1, 
                                                          medicine.ManufactureGroupNumber, 0);
                    context.MedicineStockStates[key] = stockHandle;
                }


                // Movements reach their handle in loop order. Error and ErrorMedicine are read
                // from the handle after the loop.
                stockHandle.SendMovimentation(medicine);
            }

            // Handles are checked only after every movement has been sent, so each handle's error
            // is added once.
            foreach (var state in context.MedicineStockStates.Values)
            {
                if (state.Error != string.Empty)
                {
                    this.AddError(MovimentationErrorTypes.InvalidMovimentation, state.ErrorMedicine, state.Error);
                }
            }
        }

        public override void Validate(MovimentationsContext context)
        {
            // Writes the progress line to context.Writer before the check runs.
            context.Writer.WriteLine("Verificando Lotes de Medicamentos e suas Quantidades...");
            this.ValidateMedicineMovimentations(context);
        }
    }
}

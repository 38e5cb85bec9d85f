/*
 * Builds one chemical-input transfer block. It writes the invoice header from a head entry, then
 * one substance element per entry in a shared list with the same transfer date and invoice, then
 * the transfer date. The list is the caller's own. WriteXml takes each matching entry out of it
 * and rotates the rest to its end, so when it returns the list holds only entries for other
 * transfers. Invoice fields are normalized before they are compared.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    ///  Converte a transferencia de insumo de acordo com o layout da Anvisa
    /// </summary>
    public class ChemistryTransferAdapter: XmlAdapter
    {
        /// <summary>
        /// Head entry. It is the source of the invoice header and the transfer date, and the key
        /// that every list entry is compared with.
        /// </summary>
        private ViewTransferChemistry mobjViewTransferChemistry;
        /// <summary>
        /// Held by reference, so entries written by WriteXml disappear from the caller's list.
        /// </summary>
        private List<ViewTransferChemistry> mobjViewTransferChemistryList;

        /// <summary>
        /// A null for either argument throws ArgumentNullException before any field is set.
        /// </summary>
        public ChemistryTransferAdapter(ViewTransferChemistry viewTransferChemistry, List<ViewTransferChemistry> viewTransferChemistryList)
        {
            if (viewTransferChemistry == null)
                throw new ArgumentNullException("viewTransferChemistry");

            if (viewTransferChemistryList == null)
                throw new ArgumentNullException("viewTransferChemistryList");

            mobjViewTransferChemistry = viewTransferChemistry;
            mobjViewTransferChemistryList = viewTransferChemistryList;
        }


        /// <summary>
        /// Entries are grouped by transfer date and by the invoice header as written: number,
        /// operation type, invoice date, origin and destination.
        /// </summary>
        private bool IsSimilar(ViewTransferChemistry viewTransferChemistry)
        {
            // The invoice number is trimmed and upper-cased on both sides, so "nf12 " matches
            // "NF12". The invoice date is compared by its year-month-day text, so different times
            // on the same day match. CNPJs go through Clean.RemoveSymbols and Trim first, and the
            // transfer date uses plain ==.
            if ((mobjViewTransferChemistry.TransferDate == viewTransferChemistry.TransferDate)
                && mobjViewTransferChemistry.TicketSaleNumber.ToString().Trim().ToUpper() == viewTransferChemistry.TicketSaleNumber.ToString().Trim().ToUpper()
                && mobjViewTransferChemistry.TicketSaleOperationType.ToString() == viewTransferChemistry.TicketSaleOperationType.ToString()
                && mobjViewTransferChemistry.TicketSaleDate.ToString("yyyy-MM-dd") == viewTransferChemistry.TicketSaleDate.ToString("yyyy-MM-dd")
                && Clean.RemoveSymbols(mobjViewTransferChemistry.TicketSaleOriginCNPJ).Trim() == Clean.RemoveSymbols(viewTransferChemistry.TicketSaleOriginCNPJ).Trim()
                && Clean.RemoveSymbols(mobjViewTransferChemistry.TicketSaleDestinyCNPJ).Trim() == Clean.RemoveSymbols(viewTransferChemistry.TicketSaleDestinyCNPJ).Trim())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes one transfer block: invoice from the head entry, one substance per entry with the
        /// same date and invoice, then the transfer date.
        /// </summary>
        public override void WriteXml(XmlWriter xmlWriter)
        {
            // Inicia no de 'saidaInsumoTransferencia'
            xmlWriter.WriteStartElement("saidaInsumoTransferencia");

            // Nota Fiscal
            xmlWriter.WriteStartElement("notaFiscalTransferenciaInsumo");
            // Written in the same trimmed, upper-cased form that IsSimilar compares.
            xmlWriter.WriteElementString("numeroNotaFiscal", mobjViewTransferChemistry.TicketSaleNumber.ToString().Trim().ToUpper());
            xmlWriter.WriteElementString("tipoOperacaoNotaFiscal", mobjViewTransferChemistry.TicketSaleOperationType.ToString());
            xmlWriter.WriteElementString("dataNotaFiscal", mobjViewTransferChemistry.TicketSaleDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteElementString("cnpjOrigem", XmlAdapter.RemoveSymbols(mobjViewTransferChemistry.TicketSaleOriginCNPJ).Trim());
            xmlWriter.WriteElementString("cnpjDestino", XmlAdapter.RemoveSymbols(mobjViewTransferChemistry.TicketSaleDestinyCNPJ).Trim());
            xmlWriter.WriteEndElement();


            // The count is fixed before the loop, so each starting entry is visited once. Example:
            // [X, Y, Z] with only Y matching. X moves to the end, giving [Y, Z, X]. Y is written,
            // giving [Z, X]. Z moves to the end, giving [X, Z], so X and Z remain in their
            // original order.
            int totalViewTransferChemistryList = mobjViewTransferChemistryList.Count;

            for (int count = 0; count < totalViewTransferChemistryList; count++)
            {
                // Index 0 always holds the next unexamined entry after the previous removal.
                ViewTransferChemistry listItemViewTransferMedicine = mobjViewTransferChemistryList[0];

                // Remove o primeiro item da lista                
                mobjViewTransferChemistryList.RemoveAt(0);

                bool isSimilar = IsSimilar(listItemViewTransferMedicine);

                if (isSimilar)
                {
                    // One substance element per matching entry: code, lot and supplier CNPJ inside
                    // insumoTransferencia, then the quantity in FormatDecimal's default pattern
                    // and the unit type.
                    xmlWriter.WriteStartElement("substanciaInsumoTransferencia");

                    xmlWriter.WriteStartElement("insumoTransferencia");
                    xmlWriter.WriteElementString("codigoInsumo",
                        XmlAdapter.RemoveSymbols(listItemViewTransferMedicine.CodeDCB).Trim());
                    xmlWriter.WriteElementString("numeroLoteInsumo",
                        listItemViewTransferMedicine.ManufactureGroupNumber.Trim());
                    xmlWriter.WriteElementString("insumoCNPJFornecedor",
                        XmlAdapter.RemoveSymbols(listItemViewTransferMedicine.SupplierCNPJ).Trim());
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteElementString("quantidadeInsumoTransferencia",
                        FormatDecimal(listItemViewTransferMedicine.TransferLength));
                    xmlWriter.WriteElementString("tipoUnidadeTransferencia",
                        listItemViewTransferMedicine.TransferMeasureType.ToString());

                    xmlWriter.WriteEndElement();
                }
                else
                {
                    // Kept for the adapter of another transfer date or invoice.
                    mobjViewTransferChemistryList.Add(listItemViewTransferMedicine);
                }
            }

            // Placed after the loop, so the date follows every substance. It comes from the head
            // entry.
            xmlWriter.WriteElementString("dataTransferenciaInsumo",
                mobjViewTransferChemistry.TransferDate.ToString("yyyy-MM-dd"));

            // Fim de 'saidaInsumoTransferencia'
            xmlWriter.WriteEndElement();
        }
    }
}

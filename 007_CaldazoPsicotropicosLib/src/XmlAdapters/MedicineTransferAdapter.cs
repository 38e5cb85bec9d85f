/*
 * Builds one medicine transfer block. It writes the invoice header from a head entry, then one
 * medicamentoTransferencia for each entry in a shared list with the same transfer date, invoice
 * number, invoice date and origin CNPJ, then the transfer date. WriteXml removes matching entries
 * from the caller's list and rotates the rest to its end. When it returns, only entries for other
 * transfers remain, in their earlier order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    ///  Converte a transferencia de medicamento de acordo com o layout da Anvisa
    /// </summary>
    public class MedicineTransferAdapter: XmlAdapter
    {
        /// <summary>
        /// Head entry. It is the source of the header and the transfer date, and it is the key for
        /// grouping.
        /// </summary>
        private ViewTransferMedicine mobjViewTransferMedicine;
        /// <summary>
        /// Held by reference, so written entries leave the caller's list.
        /// </summary>
        private List<ViewTransferMedicine> mobjViewTransferMedicineList;

        public MedicineTransferAdapter(ViewTransferMedicine viewTransferMedicine, List<ViewTransferMedicine> viewTransferMedicineList)
        {
            if (viewTransferMedicine == null)
                throw new ArgumentNullException("viewTransferMedicine");

            if (viewTransferMedicineList == null)
                throw new ArgumentNullException("viewTransferMedicineList");

            mobjViewTransferMedicine = viewTransferMedicine;
            mobjViewTransferMedicineList = viewTransferMedicineList;
        }


        /// <summary>
        /// The four fields are compared with == as stored, with no trimming or case folding, unlike
        /// the chemical transfer. Operation type and destination CNPJ are not part of the key, so
        /// the header shows the head entry's values for every grouped item.
        /// </summary>
        private bool IsSimilar(ViewTransferMedicine viewTransferMedicine)
        {
            if ((mobjViewTransferMedicine.TransferDate == viewTransferMedicine.TransferDate) &&
                    (mobjViewTransferMedicine.TicketSaleNumber == viewTransferMedicine.TicketSaleNumber) &&
                    (mobjViewTransferMedicine.TicketSaleDate == viewTransferMedicine.TicketSaleDate) &&
                    (mobjViewTransferMedicine.TicketSaleOriginCNPJ == viewTransferMedicine.TicketSaleOriginCNPJ))
            {
                return true;
            }
            return false;
        }

        public override void WriteXml(XmlWriter xmlWriter)
        {
            // Inicia no de 'saidaMedicamentoTransferencia'
            xmlWriter.WriteStartElement("saidaMedicamentoTransferencia");

            // Nota Fiscal
            xmlWriter.WriteStartElement("notaFiscalTransferenciaMedicamento");
            // Printed trimmed and upper-cased, although IsSimilar compares the raw value.
            xmlWriter.WriteElementString("numeroNotaFiscal", mobjViewTransferMedicine.TicketSaleNumber.ToString().Trim().ToUpper());
            xmlWriter.WriteElementString("tipoOperacaoNotaFiscal", mobjViewTransferMedicine.TicketSaleOperationType.ToString());
            xmlWriter.WriteElementString("dataNotaFiscal", mobjViewTransferMedicine.TicketSaleDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteElementString("cnpjOrigem", XmlAdapter.RemoveSymbols(mobjViewTransferMedicine.TicketSaleOriginCNPJ).Trim());
            xmlWriter.WriteElementString("cnpjDestino", XmlAdapter.RemoveSymbols(mobjViewTransferMedicine.TicketSaleDestinyCNPJ).Trim());
            xmlWriter.WriteEndElement();


            // The count is fixed before the loop, so each starting entry is visited once, and
            // re-appended entries are not revisited.
            int totalViewTransferMedicineList = mobjViewTransferMedicineList.Count;

            for (int count = 0; count < totalViewTransferMedicineList; count++)
            {
                // Index 0 is always the next unexamined entry after the previous removal.
                ViewTransferMedicine listItemViewTransferMedicine = mobjViewTransferMedicineList[0];
                
                // Remove o primeiro item da lista                
                mobjViewTransferMedicineList.RemoveAt(0);

                bool isSimilar = IsSimilar(listItemViewTransferMedicine);

                if (isSimilar)
                {
                    // The element holds registration with symbols removed and trimmed, the trimmed
                    // lot, and TransferLength's ToString as the quantity.
                    xmlWriter.WriteStartElement("medicamentoTransferencia");
                    string registroMs = XmlAdapter.RemoveSymbols(listItemViewTransferMedicine.ProductMs).Trim();

                    if (!IsRegistroMs(registroMs))
                    {
                        string s = ToString();
                    }

                    xmlWriter.WriteElementString("registroMSMedicamento",
                        XmlAdapter.RemoveSymbols(listItemViewTransferMedicine.ProductMs).Trim());
                    xmlWriter.WriteElementString("numeroLoteMedicamento",
                        listItemViewTransferMedicine.ManufactureGroupNumber.Trim());
                    xmlWriter.WriteElementString("quantidadeMedicamento",
                        listItemViewTransferMedicine.TransferLength.ToString());
                    xmlWriter.WriteEndElement();
                }
                else
                {
                    // Moved to the end, which keeps unwritten entries in their original order for
                    // later blocks.
                    mobjViewTransferMedicineList.Add(listItemViewTransferMedicine);
                }
            }

            // Written after the loop from the head entry, so the date follows every medicine
            // element.
            xmlWriter.WriteElementString("dataTransferenciaMedicamento",
                mobjViewTransferMedicine.TransferDate.ToString("yyyy-MM-dd"));

            // Fim de 'saidaMedicamentoTransferencia'
            xmlWriter.WriteEndElement();
        }
    }
}

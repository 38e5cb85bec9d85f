/*
 * Builds one medicine-receipt block. It writes the invoice header from a head entry, then one
 * medicamentoEntrada for each shared-list entry with the same purchase date, invoice number and
 * origin CNPJ, then the receipt date. WriteXml removes matching entries from the caller's list and
 * rotates the others to its end. Afterwards the list holds only entries of other receipts, in
 * their earlier order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    ///  Converte a compra de medicamento
    /// </summary>
    public class MedicinePurchaseAdapter : XmlAdapter
    {
        /// <summary>
        /// Head entry. It supplies the header and the receipt date, and it is the grouping key.
        /// </summary>
        private ViewPurchaseMedicine mobjViewPurchaseMedicine;
        /// <summary>
        /// Held by reference, so matched entries leave the caller's list.
        /// </summary>
        private List<ViewPurchaseMedicine> mobjViewPurchaseMedicineList;

        public MedicinePurchaseAdapter(ViewPurchaseMedicine viewPurchaseMedicine, List<ViewPurchaseMedicine> viewPurchaseMedicineList)
        {
            if (viewPurchaseMedicine == null)
                throw new ArgumentNullException("viewPurchaseMedicine");

            if (viewPurchaseMedicineList == null)
                throw new ArgumentNullException("viewPurchaseMedicineList");

            mobjViewPurchaseMedicine = viewPurchaseMedicine;
            mobjViewPurchaseMedicineList = viewPurchaseMedicineList;
        }


        /// <summary>
        /// The three fields are compared with == as stored. Invoice numbers that differ only in
        /// case or spacing therefore form separate blocks, even though the header prints them
        /// trimmed and upper-cased. Operation type, invoice date and destination CNPJ are not
        /// compared, so the header shows the head entry's values for every grouped item.
        /// </summary>
        private bool IsSimilar(ViewPurchaseMedicine viewPurchaseMedicine)
        {
            if ((viewPurchaseMedicine.PurchaseDate == mobjViewPurchaseMedicine.PurchaseDate) &&
                    (viewPurchaseMedicine.TicketSaleNumber == mobjViewPurchaseMedicine.TicketSaleNumber) &&
                    (viewPurchaseMedicine.TicketSaleOriginCNPJ == mobjViewPurchaseMedicine.TicketSaleOriginCNPJ))
            {
                return true;
            }

            return false;
        }

        public override void WriteXml(XmlWriter xmlWriter)
        {
            // Inicia no de 'entradaMedicamentos'
            xmlWriter.WriteStartElement("entradaMedicamentos");

            // Nota Fiscal
            xmlWriter.WriteStartElement("notaFiscalEntradaMedicamento");

            xmlWriter.WriteElementString("numeroNotaFiscal", mobjViewPurchaseMedicine.TicketSaleNumber.ToString().Trim().ToUpper());
            xmlWriter.WriteElementString("tipoOperacaoNotaFiscal", mobjViewPurchaseMedicine.TicketSaleOperationType.ToString());
            xmlWriter.WriteElementString("dataNotaFiscal", mobjViewPurchaseMedicine.TicketSaleDate.ToString("yyyy-MM-dd"));
            xmlWriter.WriteElementString("cnpjOrigem", XmlAdapter.RemoveSymbols(mobjViewPurchaseMedicine.TicketSaleOriginCNPJ).Trim());
            xmlWriter.WriteElementString("cnpjDestino", XmlAdapter.RemoveSymbols(mobjViewPurchaseMedicine.TicketSaleDestinyCNPJ).Trim());

            xmlWriter.WriteEndElement();

            // The count is fixed before the loop, so each starting entry is visited once, and
            // rotated entries are not seen again. Example: [P, Q] with only Q matching gives [Q,
            // P], then [P], with Q written.
            int totalViewMedicineReceiptList = mobjViewPurchaseMedicineList.Count;

            for (int count = 0; count < totalViewMedicineReceiptList; count++)
            {
                // Index 0 is always the next unexamined entry, because each iteration removes the
                // front.
                ViewPurchaseMedicine listItemViewPurchaseMedicine = mobjViewPurchaseMedicineList[0];

                // Remove o primeiro item da lista                
                mobjViewPurchaseMedicineList.RemoveAt(0);

                bool isSimilar = IsSimilar(listItemViewPurchaseMedicine);

                if (isSimilar)
                {
                    string registroMs = XmlAdapter.RemoveSymbols(listItemViewPurchaseMedicine.ProductMS).Trim();

                    if (!IsRegistroMs(registroMs))
                    {
                        string s = ToString();
                    }

                    // The registration has its symbols removed and is trimmed. The lot is trimmed,
                    // and the quantity is PurchaseLength's ToString.
                    xmlWriter.WriteStartElement("medicamentoEntrada");
                    xmlWriter.WriteElementString("registroMSMedicamento",
                        XmlAdapter.RemoveSymbols(listItemViewPurchaseMedicine.ProductMS).Trim());
                    xmlWriter.WriteElementString("numeroLoteMedicamento",
                        listItemViewPurchaseMedicine.ManufactureGroupNumber.Trim());
                    xmlWriter.WriteElementString("quantidadeMedicamento",
                        listItemViewPurchaseMedicine.PurchaseLength.ToString());
                    xmlWriter.WriteEndElement();
                }
                else
                {
                    // Moved to the end, which keeps unwritten entries in their original order for
                    // later blocks.
                    mobjViewPurchaseMedicineList.Add(listItemViewPurchaseMedicine);
                }
            }

            // The receipt date is the head entry's PurchaseDate, written after all medicine
            // elements.
            xmlWriter.WriteElementString("dataRecebimentoMedicamento", 
                mobjViewPurchaseMedicine.PurchaseDate.ToString("yyyy-MM-dd"));

            // Fim de 'entradaMedicamentos'
            xmlWriter.WriteEndElement();
        }
    }
}

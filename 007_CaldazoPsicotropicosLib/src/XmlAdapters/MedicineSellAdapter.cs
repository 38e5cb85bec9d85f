/*
 * Builds one consumer-sale block for medicines in XML. The prescription, prescriber, use type and
 * buyer come from a head entry. After them comes one medicamentoVenda element for each entry in a
 * shared list with the same sale date, prescription and buyer. The constructor keeps the caller's
 * list itself. WriteXml removes the matching entries from it and moves the rest to its end, so
 * afterwards the list holds only other sales. The sale date closes the block.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    ///  Converte a venda de medicamento ao consumidor para xml de acordo com o layout da Anvisa
    /// </summary>
    public class MedicineSellAdapter: XmlAdapter
    {
        /// <summary>
        /// Head entry. It supplies every block-level field and is the key each list entry is
        /// compared with.
        /// </summary>
        private ViewSellMedicine mobjViewSellMedicine;
        /// <summary>
        /// The caller's list, held by reference. WriteXml removes every entry it writes.
        /// </summary>
        private List<ViewSellMedicine> mobjViewSellMedicineList;

        public MedicineSellAdapter(ViewSellMedicine viewSellMedicine, List<ViewSellMedicine> viewSellMedicineList)
        {
            if (viewSellMedicine == null)
                throw new ArgumentNullException("viewSellMedicine");

            if (viewSellMedicineList == null)
                throw new ArgumentNullException("viewSellMedicineList");

            // No copy is taken, so the caller sees the list after WriteXml has consumed the
            // matching entries.
            mobjViewSellMedicine = viewSellMedicine;
            mobjViewSellMedicineList = viewSellMedicineList;
        }


        /// <summary>
        /// Entries match when sale date, prescription number and type, and the buyer's name,
        /// document number, state, type and issuing body are all equal by ==. String fields are
        /// compared untrimmed and case-sensitively. So a name "Ana " does not match "Ana", even
        /// though both print the same.
        /// </summary>
        private bool IsSimilar(ViewSellMedicine viewSellMedicine)
        {
            if ((mobjViewSellMedicine.SellDate == viewSellMedicine.SellDate) &&
                    (mobjViewSellMedicine.PrescriptionNumber == viewSellMedicine.PrescriptionNumber) &&
                    (mobjViewSellMedicine.PrescriptionType == viewSellMedicine.PrescriptionType) && 
                    (mobjViewSellMedicine.CustomerName == viewSellMedicine.CustomerName) &&
                    (mobjViewSellMedicine.CustomerDocumentNumber == viewSellMedicine.CustomerDocumentNumber) && 
                    (mobjViewSellMedicine.CustomerDocumentState == viewSellMedicine.CustomerDocumentState) &&
                    (mobjViewSellMedicine.CustomerDocumentType == viewSellMedicine.CustomerDocumentType) && 
                    (mobjViewSellMedicine.CustomerDispatcher == viewSellMedicine.CustomerDispatcher))
            {
                return true;
            }
            return false;
        }

        public override void WriteXml(XmlWriter xmlWriter)
        {
            // Inicia no de 'saidaMedicamentoVendaAoConsumidor'
            xmlWriter.WriteStartElement("saidaMedicamentoVendaAoConsumidor");

            // Dados da Prescrição

            xmlWriter.WriteElementString("tipoReceituarioMedicamento",
                mobjViewSellMedicine.PrescriptionType.ToString());

            // The prescription number is trimmed and then has its symbols removed, unlike the
            // chemical sale, which only trims.
            xmlWriter.WriteElementString("numeroNotificacaoMedicamento",
                XmlAdapter.RemoveSymbols(mobjViewSellMedicine.PrescriptionNumber.Trim()));

            xmlWriter.WriteElementString("dataPrescricaoMedicamento",
                mobjViewSellMedicine.PrescriptionDate.ToString("yyyy-MM-dd"));

            xmlWriter.WriteStartElement("prescritorMedicamento");

            xmlWriter.WriteElementString("nomePrescritor", mobjViewSellMedicine.DoctorName.Trim());
            xmlWriter.WriteElementString("numeroRegistroProfissional", mobjViewSellMedicine.DoctorProfessionalRegister.ToString().Trim());
            xmlWriter.WriteElementString("conselhoProfissional", mobjViewSellMedicine.DoctorProfessionalConcil.Trim());
            xmlWriter.WriteElementString("UFConselho", mobjViewSellMedicine.DoctorConcilState.Trim());

            // Fim de 'prescritorMedicamento'
            xmlWriter.WriteEndElement();

            // Tipo de Uso
            xmlWriter.WriteElementString("usoMedicamento", mobjViewSellMedicine.UseType.ToString());

            // Dados do Comprador


            // Inicia no de 'compradorMedicamento'
            xmlWriter.WriteStartElement("compradorMedicamento");

            xmlWriter.WriteElementString("nomeComprador", mobjViewSellMedicine.CustomerName.Trim());
            // The document type is converted with ToString and then trimmed.
            xmlWriter.WriteElementString("tipoDocumento", mobjViewSellMedicine.CustomerDocumentType.ToString().Trim());
            xmlWriter.WriteElementString("numeroDocumento", mobjViewSellMedicine.CustomerDocumentNumber.Trim());
            xmlWriter.WriteElementString("orgaoExpedidor", TrimToLetters(mobjViewSellMedicine.CustomerDispatcher.Trim()));
            xmlWriter.WriteElementString("UFEmissaoDocumento", mobjViewSellMedicine.CustomerDocumentState.Trim());

            // Fim de 'compradorMedicamento'
            xmlWriter.WriteEndElement();

            // The count is taken once, so each entry present at the start is examined exactly
            // once. Example: [A, B, C] with only B matching. A moves to the end, giving [B, C, A].
            // B is written, giving [C, A]. C moves to the end, so the list ends as [A, C].
            int totalViewMedicineList = mobjViewSellMedicineList.Count;

            for (int count = 0; count < totalViewMedicineList; count++)
            {
                // Index 0 is always the next unexamined entry, because the previous iteration
                // removed or rotated the front.
                ViewSellMedicine listItemViewSellMedicine = mobjViewSellMedicineList[0];
                
                // Remove o primeiro item da lista                
                mobjViewSellMedicineList.RemoveAt(0);

                bool isSimilar = IsSimilar(listItemViewSellMedicine);

                if (isSimilar)
                {
                    string registroMs = XmlAdapter.RemoveSymbols(listItemViewSellMedicine.ProductMs).Trim();
                    if (!IsRegistroMs(registroMs))
                    {
                        string s = ToString();
                    }

                    // Each matching entry becomes one medicine element. Its registration has
                    // symbols removed and is trimmed, its lot is trimmed, and its quantity is
                    // SellLength's ToString.
                    xmlWriter.WriteStartElement("medicamentoVenda");
                    xmlWriter.WriteElementString("registroMSMedicamento",
                        XmlAdapter.RemoveSymbols(listItemViewSellMedicine.ProductMs).Trim());
                    xmlWriter.WriteElementString("numeroLoteMedicamento",
                        listItemViewSellMedicine.ManufactureGroupNumber.Trim());
                    xmlWriter.WriteElementString("quantidadeMedicamento",
                        listItemViewSellMedicine.SellLength.ToString());
                    xmlWriter.WriteEndElement();
                }
                else
                {
                    // Re-appended so the entry stays in the caller's list for another block, with
                    // unwritten entries keeping their order.
                    mobjViewSellMedicineList.Add(listItemViewSellMedicine);
                }
            }

            // Written after all medicine elements. It comes from the head entry, not from the
            // items.
            xmlWriter.WriteElementString("dataVendaMedicamento",
                mobjViewSellMedicine.SellDate.ToString("yyyy-MM-dd"));

            // Fim de 'saidaMedicamentoVendaAoConsumidor'
            xmlWriter.WriteEndElement();
        }
    }
}

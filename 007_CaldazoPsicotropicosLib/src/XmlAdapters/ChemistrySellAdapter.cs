/*
 * Builds one consumer-sale block for a chemical input in XML. The prescription, prescriber, use
 * type and buyer all come from a single head entry. After them comes one substance element for
 * each entry in a shared list whose sale, prescription and buyer match the head entry. The
 * constructor keeps the caller's list itself. WriteXml removes the matching entries from that list
 * and moves the others to its end, so afterwards it holds only entries of other sales, in their
 * earlier relative order. The sale date closes the block.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    ///  Converte a venda de insumo ao consumidor para xml de acordo com o layout da Anvisa
    /// </summary>
    public class ChemistrySellAdapter: XmlAdapter
    {
        /// <summary>
        /// Head entry. It supplies every block-level field and is the key that IsSimilar compares
        /// each list entry against.
        /// </summary>
        private ViewSellChemistry mobjViewSellChemistry;
        /// <summary>
        /// The caller's own list, held by reference. WriteXml removes from it each entry it writes.
        /// </summary>
        private List<ViewSellChemistry> mobjViewSellChemistryList;

        public ChemistrySellAdapter(ViewSellChemistry viewSellChemistry, List<ViewSellChemistry> viewSellChemistryList)
        {
            if (viewSellChemistry == null)
                throw new ArgumentNullException("viewSellChemistry");

            if (viewSellChemistryList == null)
                throw new ArgumentNullException("viewSellChemistryList");

            // Nothing is copied, so changes WriteXml makes to the list are seen by the caller and
            // by any other holder of the same list.
            mobjViewSellChemistry = viewSellChemistry;
            mobjViewSellChemistryList = viewSellChemistryList;
        }


        /// <summary>
        /// Groups entries by sale date, by prescription number and type, and by the buyer's name
        /// and document fields, each compared with == as stored. The string fields are compared
        /// before the trimming that WriteXml applies, and case-sensitively. So a document number
        /// "123 " does not match "123", even though both are written as "123".
        /// </summary>
        private bool IsSimilar(ViewSellChemistry viewSellChemistry)
        {
            if ((mobjViewSellChemistry.SellDate == viewSellChemistry.SellDate) &&
                    (mobjViewSellChemistry.PrescriptionNumber == viewSellChemistry.PrescriptionNumber) &&
                    (mobjViewSellChemistry.PrescriptionType == viewSellChemistry.PrescriptionType) &&
                    (mobjViewSellChemistry.CustomerDispatcher == viewSellChemistry.CustomerDispatcher) &&
                    (mobjViewSellChemistry.CustomerDocumentNumber == viewSellChemistry.CustomerDocumentNumber) &&
                    (mobjViewSellChemistry.CustomerDocumentState == viewSellChemistry.CustomerDocumentState) &&
                    (mobjViewSellChemistry.CustomerDocumentType == viewSellChemistry.CustomerDocumentType) &&
                    (mobjViewSellChemistry.CustomerName == viewSellChemistry.CustomerName))
            {
                return true;
            }
            return false;
        }

        public override void WriteXml(XmlWriter xmlWriter)
        {
            // Inicia no de 'saidaInsumoVendaAoConsumidor'
            xmlWriter.WriteStartElement("saidaInsumoVendaAoConsumidor");

            // Dados da Prescrição

            xmlWriter.WriteElementString("tipoReceituarioInsumo",
                mobjViewSellChemistry.PrescriptionType.ToString());

            // The prescription number is only trimmed here; its symbols are kept, unlike in the
            // medicine sale.
            xmlWriter.WriteElementString("numeroNotificacaoInsumo",
                mobjViewSellChemistry.PrescriptionNumber.Trim());

            xmlWriter.WriteElementString("dataPrescricaoInsumo",
                mobjViewSellChemistry.PrescriptionDate.ToString("yyyy-MM-dd"));

            xmlWriter.WriteStartElement("prescritorInsumo");

            xmlWriter.WriteElementString("nomePrescritor", mobjViewSellChemistry.DoctorName.Trim());
            xmlWriter.WriteElementString("numeroRegistroProfissional", mobjViewSellChemistry.DoctorProfessionalRegister.ToString().Trim());
            xmlWriter.WriteElementString("conselhoProfissional", mobjViewSellChemistry.DoctorProfessionalConcil.Trim());
            xmlWriter.WriteElementString("UFConselho", mobjViewSellChemistry.DoctorConcilState.Trim());

            // Fim de 'prescritorInsumo'
            xmlWriter.WriteEndElement();

            // Tipo de Uso
            xmlWriter.WriteElementString("usoInsumo", mobjViewSellChemistry.UseType.ToString());

            // Dados do Comprador


            // Inicia no de 'compradorInsumo'
            xmlWriter.WriteStartElement("compradorInsumo");

            xmlWriter.WriteElementString("nomeComprador", mobjViewSellChemistry.CustomerName.Trim());
            xmlWriter.WriteElementString("tipoDocumento", mobjViewSellChemistry.CustomerDocumentType.ToString());
            xmlWriter.WriteElementString("numeroDocumento", mobjViewSellChemistry.CustomerDocumentNumber.Trim());
            xmlWriter.WriteElementString("orgaoExpedidor", TrimToLetters(mobjViewSellChemistry.CustomerDispatcher.Trim()));
            xmlWriter.WriteElementString("UFEmissaoDocumento", mobjViewSellChemistry.CustomerDocumentState.Trim());

            // Fim de 'compradorInsumo'
            xmlWriter.WriteEndElement();

            // The count is taken once, before the loop, so each entry present at the start is
            // examined exactly once, and re-appended entries are not visited again. Example: with
            // list [A, B, C] where A and C match the head entry, A is written, B moves to the end
            // giving [C, B], C is written, and the list ends as [B].
            int totalViewMedicineList = mobjViewSellChemistryList.Count;

            for (int count = 0; count < totalViewMedicineList; count++)
            {
                // Index 0 is always the next unexamined entry, because the previous iteration
                // removed or rotated the former front entry.
                ViewSellChemistry listItemViewSellMedicine = mobjViewSellChemistryList[0];

                // Remove o primeiro item da lista                
                mobjViewSellChemistryList.RemoveAt(0);

                bool isSimilar = IsSimilar(listItemViewSellMedicine);

                if (isSimilar)
                {
                    // Each matching entry becomes one substance element. It holds an
                    // insumoVendaAoConsumidor child with code, lot and supplier CNPJ, followed by
                    // the amounts.
                    xmlWriter.WriteStartElement("substanciaInsumoVendaAoConsumidor");

                    xmlWriter.WriteStartElement("insumoVendaAoConsumidor");

                    xmlWriter.WriteElementString("codigoInsumo",
                        XmlAdapter.RemoveSymbols(listItemViewSellMedicine.CodeDcb).Trim());
                    xmlWriter.WriteElementString("numeroLoteInsumo",
                        listItemViewSellMedicine.ManufactureGroupNumber.Trim());
                    xmlWriter.WriteElementString("insumoCNPJFornecedor",
                        XmlAdapter.RemoveSymbols(listItemViewSellMedicine.SupplierCnpj).Trim());

                    xmlWriter.WriteEndElement();

                    // The per-unit quantity uses FormatDecimal's default pattern, while the unit
                    // count below passes the pattern "0.0".
                    xmlWriter.WriteElementString("quantidadeDeInsumoPorUnidadeFarmacotecnica",
                        FormatDecimal(listItemViewSellMedicine.SellLength));
                    xmlWriter.WriteElementString("unidadeDeMedidaDoInsumo",
                        listItemViewSellMedicine.SellMeasureType.ToString());
                    xmlWriter.WriteElementString("unidadeFarmacotecnica",
                        listItemViewSellMedicine.SellSubMeasureType.ToString());
                    xmlWriter.WriteElementString("quantidadeDeUnidadesFarmacotecnicas",
                        FormatDecimal(listItemViewSellMedicine.SellSubLength,"0.0"));

                    xmlWriter.WriteEndElement();
                }
                else
                {
                    // The entry is re-appended at the end so it stays in the caller's list for a
                    // later block. Entries that are not written keep their relative order.
                    mobjViewSellChemistryList.Add(listItemViewSellMedicine);
                }
            }

            // Written after the loop, so the sale date follows every substance element. It comes
            // from the head entry, not from the items.
            xmlWriter.WriteElementString("dataVendaInsumo",
                mobjViewSellChemistry.SellDate.ToString("yyyy-MM-dd"));

            // Fim de 'saidaInsumoVendaAoConsumidor'
            xmlWriter.WriteEndElement();
        }
    }
}

/*
 * Writes one medicine-loss block from a single head entry: the motive, one medicamentoPerda
 * element with registration, lot and quantity, then the loss date. Only the head entry's data is
 * written. Each call also takes exactly one entry off the front of the shared list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    ///  Converte a medicina perdida
    /// </summary>
    public class MedicineLostAdapter: XmlAdapter
    {
        /// <summary>
        /// Head entry, the only record whose data this adapter writes.
        /// </summary>
        private ViewLostMedicine mobjViewLostMedicine;
        /// <summary>
        /// Held by reference, so the removal in WriteXml shortens the caller's list.
        /// </summary>
        private List<ViewLostMedicine> mobjViewLostMedicineList;

        public MedicineLostAdapter(ViewLostMedicine viewLostMedicine, List<ViewLostMedicine> viewLostMedicineList)
        {
            if (viewLostMedicine == null)
                throw new ArgumentNullException("viewLostMedicine");

            if (viewLostMedicineList == null)
                throw new ArgumentNullException("viewLostMedicineList");

            mobjViewLostMedicine = viewLostMedicine;
            mobjViewLostMedicineList = viewLostMedicineList;
        }


        private bool IsSimilar(ViewLostMedicine viewLostMedicine)
        {
            if ((mobjViewLostMedicine.LostDate == viewLostMedicine.LostDate))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The caller's list must hold at least one entry. RemoveAt(0) on an empty list throws
        /// ArgumentOutOfRangeException after the opening element and motive have already been
        /// written.
        /// </summary>
        public override void WriteXml(XmlWriter xmlWriter)
        {
            // Inicia no de 'saidaMedicamentoPerda'
            xmlWriter.WriteStartElement("saidaMedicamentoPerda");

            // Motivo da perda
            xmlWriter.WriteElementString("motivoPerdaMedicamento", mobjViewLostMedicine.Motive.ToString());

            // Remove o primeiro item da lista                
            mobjViewLostMedicineList.RemoveAt(0);

            string registroMs = XmlAdapter.RemoveSymbols(mobjViewLostMedicine.ProductMs).Trim();

            if (!IsRegistroMs(registroMs))
            {
                string s = ToString();
            }

            xmlWriter.WriteStartElement("medicamentoPerda");
            // The registration number has its symbols removed and is trimmed. The lot is only
            // trimmed, and the quantity is LostLength's own ToString.
            xmlWriter.WriteElementString("registroMSMedicamento",
                XmlAdapter.RemoveSymbols(mobjViewLostMedicine.ProductMs).Trim());
            xmlWriter.WriteElementString("numeroLoteMedicamento",
                mobjViewLostMedicine.ManufactureGroupNumber.Trim());
            xmlWriter.WriteElementString("quantidadeMedicamento",
                mobjViewLostMedicine.LostLength.ToString());
            xmlWriter.WriteEndElement();

            // Taken from the head entry and written after the medicine element.
            xmlWriter.WriteElementString("dataPerdaMedicamento", mobjViewLostMedicine.LostDate.ToString("yyyy-MM-dd"));

            // Fim de 'saidaMedicamentoPerda'
            xmlWriter.WriteEndElement();
        }
    }
}

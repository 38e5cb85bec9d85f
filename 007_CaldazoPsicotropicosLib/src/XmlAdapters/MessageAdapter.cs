/*
 * Writes one message document for a TopMessage: a header with the issuer's and sender's document
 * numbers and the reporting period, then a body listing purchases, sales, transfers and losses,
 * first for medicines and then for inputs (chemistry). WriteXml first loads every kind of movement
 * for the message. It keeps only rows with CorrectionId 0 whose Product is not an antibiotic, and
 * only then starts writing elements. Each filtered list is handed to its per-kind adapter inside a
 * loop that runs on the list's count, so the list is state shared between this method and those
 * adapters.
 */
using System.Collections.Generic;
using System.Xml;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using TopMessage = Caldazo.Psicotropicos.Lib.DataObjects.TopMessage;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    public class MessageAdapter : XmlAdapter
    {
        /// <summary>
        /// The message passed to every SelectByMessage call and read for the header fields; it is
        /// set once in the constructor and is never null.
        /// </summary>
        private readonly TopMessage _mobjTopMessage;

        /// <summary>
        /// Rejects null up front so WriteXml can dereference the message without further checks.
        /// </summary>
        public MessageAdapter(TopMessage topMessage)
        {
            if (topMessage == null)
            {
                throw new System.ArgumentNullException(nameof(topMessage));
            }

            this._mobjTopMessage = topMessage;
        }

        /// <summary>
        /// All eight lists are loaded and filtered before the first write, so a failure while
        /// selecting rows or constructing a Product throws before any XML reaches the writer.
        /// </summary>
        public override void WriteXml(XmlWriter xmlWriter)
        {
            List<ViewPurchaseMedicine> medicinePurchases = ViewPurchaseMedicine.SelectByMessage(this._mobjTopMessage);
            List<ViewPurchaseMedicine> listPurchasemedicines = new List<ViewPurchaseMedicine>();
            // Keeps only uncorrected rows (CorrectionId 0) and drops antibiotic products; a
            // Product is constructed from each row's product id just to read IsAntibiotic. For
            // example, three rows with CorrectionId 0, 0 and 5, where only the second is an
            // antibiotic, leave one row.
            foreach (ViewPurchaseMedicine viewpur in medicinePurchases)
            {
                if (viewpur.CorrectionId == 0 && !new Product(viewpur.ProductID).IsAntibiotic)
                {
                    listPurchasemedicines.Add(viewpur);
                }
            }

            // Same filter as for purchases; the following blocks repeat it for each kind of
            // movement, differing only in the view type and the casing of its product id property.
            List<ViewSellMedicine> medicineSells = ViewSellMedicine.SelectByMessage(this._mobjTopMessage);
            List<ViewSellMedicine> listSellpurchasemedicines = new List<ViewSellMedicine>();
            foreach (ViewSellMedicine viewsell in medicineSells)
            {
                if (viewsell.CorrectionId == 0 && !new Product(viewsell.ProductId).IsAntibiotic)
                {
                    listSellpurchasemedicines.Add(viewsell);
                }
            }

            List<ViewTransferMedicine> medicinesTransfers = ViewTransferMedicine.SelectByMessage(this._mobjTopMessage);
            List<ViewTransferMedicine> listTransfermedicine = new List<ViewTransferMedicine>();
            foreach (ViewTransferMedicine viewtransfer in medicinesTransfers)
            {
                if (viewtransfer.CorrectionId == 0 && !new Product(viewtransfer.ProductId).IsAntibiotic)
                {
                    listTransfermedicine.Add(viewtransfer);
                }
            }

            List<ViewLostMedicine> medicinesLost = ViewLostMedicine.SelectByMessage(this._mobjTopMessage);
            List<ViewLostMedicine> listViewlostmedicines = new List<ViewLostMedicine>();
            foreach (ViewLostMedicine viewlost in medicinesLost)
            {
                if (viewlost.CorrectionId == 0 && !new Product(viewlost.ProductID).IsAntibiotic)
                {
                    listViewlostmedicines.Add(viewlost);
                }
            }

            List<ViewPurchaseChemistry> chemistryEntries = ViewPurchaseChemistry.SelectByMessage(this._mobjTopMessage);
            List<ViewPurchaseChemistry> listViewChemistryentries = new List<ViewPurchaseChemistry>();
            foreach (ViewPurchaseChemistry viewpurchase in chemistryEntries)
            {
                if (viewpurchase.CorrectionId == 0 && !new Product(viewpurchase.ProductID).IsAntibiotic)
                {
                    listViewChemistryentries.Add(viewpurchase);
                }
            }

            List<ViewSellChemistry> chemistrySells = ViewSellChemistry.SelectByMessage(this._mobjTopMessage);
            List<ViewSellChemistry> listChemistrySells = new List<ViewSellChemistry>();
            foreach (ViewSellChemistry viewsell in chemistrySells)
            {
                if (viewsell.CorrectionId == 0 && !new Product(viewsell.ProductId).IsAntibiotic)
                {
                    listChemistrySells.Add(viewsell);
                }
            }

            List<ViewTransferChemistry> chemistryTransfers = ViewTransferChemistry.SelectByMessage(this._mobjTopMessage);
            List<ViewTransferChemistry> listChemistryTransfers = new List<ViewTransferChemistry>();
            foreach (ViewTransferChemistry viewtransfer in chemistryTransfers)
            {
                if (viewtransfer.CorrectionId == 0 && !new Product(viewtransfer.ProductID).IsAntibiotic)
                {
                    listChemistryTransfers.Add(viewtransfer);
                }
            }

            List<ViewLostChemistry> chemistryLost = ViewLostChemistry.SelectByMessage(this._mobjTopMessage);
            List<ViewLostChemistry> listChemistryLost = new List<ViewLostChemistry>();
            foreach (ViewLostChemistry viewlost in chemistryLost)
            {
                if (viewlost.CorrectionId == 0 && !new Product(viewlost.ProductID).IsAntibiotic)
                {
                    listChemistryLost.Add(viewlost);
                }
            }

            // The declaration text names ISO-8859-1, but this call only writes that text; the
            // actual byte encoding comes from how xmlWriter was created.
            xmlWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"ISO-8859-1\"");
            // The root sits in the urn:sngpc-schema namespace; the nested braces below only mirror
            // element nesting, and each block is closed by the WriteEndElement that follows it.
            xmlWriter.WriteStartElement("mensagemSNGPC", "urn:sngpc-schema");
            {
                xmlWriter.WriteStartElement("cabecalho");
                {
                    // Punctuation is stripped, so a formatted number such as "12.345/6-7" is
                    // written as "1234567"; a null CNPJ or CPF throws inside RemoveSymbols.
                    xmlWriter.WriteElementString("cnpjEmissor",
                        XmlAdapter.RemoveSymbols(this._mobjTopMessage.DrugstoreCNPJ).Trim());
                    xmlWriter.WriteElementString("cpfTransmissor",
                        XmlAdapter.RemoveSymbols(this._mobjTopMessage.EmployeeCPF).Trim());
                    // Both dates are written as zero-padded year-month-day, so any time of day on
                    // StartDate and EndDate is dropped.
                    xmlWriter.WriteElementString("dataInicio", this._mobjTopMessage.StartDate.ToString("yyyy-MM-dd"));
                    xmlWriter.WriteElementString("dataFim", this._mobjTopMessage.EndDate.ToString("yyyy-MM-dd"));
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("corpo");
                {
                    // The medicamentos and insumos elements are written even when all their lists
                    // are empty, which yields empty elements.
                    xmlWriter.WriteStartElement("medicamentos");
                    {

                        // Each pass builds an adapter for the current first row and also passes it
                        // the whole list. Nothing in this method removes entries, so the loop ends
                        // only once the adapter's WriteXml has emptied the list it shares with
                        // this method.
                        while (listPurchasemedicines.Count > 0)
                        {
                            MedicinePurchaseAdapter medicinePurchaseAdapter = new MedicinePurchaseAdapter(
                                listPurchasemedicines[0],
                                listPurchasemedicines);
                            medicinePurchaseAdapter.WriteXml(xmlWriter);
                        }

                        // Sales come after purchases, followed by transfers and then losses, and
                        // this sequence fixes the order of the child elements inside medicamentos.
                        while (listSellpurchasemedicines.Count > 0)
                        {
                            MedicineSellAdapter medicineSellAdapter = new MedicineSellAdapter(
                                listSellpurchasemedicines[0],
                                listSellpurchasemedicines);
                            medicineSellAdapter.WriteXml(xmlWriter);
                        }

                        while (listTransfermedicine.Count > 0)
                        {
                            MedicineTransferAdapter medicineTransferAdapter = new MedicineTransferAdapter(
                                listTransfermedicine[0],
                                listTransfermedicine);
                            medicineTransferAdapter.WriteXml(xmlWriter);
                        }

                        while (listViewlostmedicines.Count > 0)
                        {
                            MedicineLostAdapter medicineLostAdapter = new MedicineLostAdapter(
                                listViewlostmedicines[0],
                                listViewlostmedicines);
                            medicineLostAdapter.WriteXml(xmlWriter);
                        }

                    }

                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("insumos");
                    {
                        // Inputs use the same drain-the-list loop and the same purchase, sale,
                        // transfer, loss order as medicines.
                        while (listViewChemistryentries.Count > 0)
                        {
                            ChemistryPurchaseAdapter chemistryPurchaseAdapter = new ChemistryPurchaseAdapter(
                                listViewChemistryentries[0],
                                listViewChemistryentries);
                            chemistryPurchaseAdapter.WriteXml(xmlWriter);
                        }

                        while (listChemistrySells.Count > 0)
                        {
                            ChemistrySellAdapter chemistrySellAdapter = new ChemistrySellAdapter(
                                listChemistrySells[0],
                                listChemistrySells);
                            chemistrySellAdapter.WriteXml(xmlWriter);
                        }

                        while (listChemistryTransfers.Count > 0)
                        {
                            ChemistryTransferAdapter chemistryTransferAdapter = new ChemistryTransferAdapter(
                                listChemistryTransfers[0],
                                listChemistryTransfers);
                            chemistryTransferAdapter.WriteXml(xmlWriter);
                        }

                        while (listChemistryLost.Count > 0)
                        {
                            ChemistryLostAdapter chemistryLostAdapter = new ChemistryLostAdapter(
                                listChemistryLost[0],
                                listChemistryLost);
                            chemistryLostAdapter.WriteXml(xmlWriter);
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
            // Closes the root; every WriteStartElement above is paired with one WriteEndElement,
            // closed in reverse order of opening.
            xmlWriter.WriteEndElement();
        }
    }
}

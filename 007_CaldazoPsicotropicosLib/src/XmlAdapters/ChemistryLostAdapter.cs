/*
 * Writes one loss record as a saidaInsumoPerda XML element. The constructor rejects null for both
 * the record and the list. All element content comes from the single record. The list is only
 * shortened, by one head entry per WriteXml call, and the change is visible to the caller who owns
 * it.
 */
using System;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters {

	public class ChemistryLostAdapter : XmlAdapter {
		private ViewLostChemistry mobjViewLostChemistry;
		private List<ViewLostChemistry> mobjViewLostChemistryList;

		public ChemistryLostAdapter(ViewLostChemistry viewLostChemistry, List<ViewLostChemistry> viewLostChemistryList){
			if( viewLostChemistry==null ){
				throw new ArgumentNullException("viewLostChemistry");
			} else if( viewLostChemistryList==null ){
				throw new ArgumentNullException("viewLostChemistryList");
			}
			this.mobjViewLostChemistry = viewLostChemistry;
			this.mobjViewLostChemistryList = viewLostChemistryList;
		}

		private bool IsSimilar(ViewLostChemistry viewLostChemistry){
			bool blnReturn = false;

			return blnReturn;
		}

		public override void WriteXml(System.Xml.XmlWriter xmlWriter){
			xmlWriter.WriteStartElement("saidaInsumoPerda");
			xmlWriter.WriteElementString("motivoPerdaInsumo", this.mobjViewLostChemistry.Motive.ToString());

			// Consumes the head of the caller's list; an empty list makes RemoveAt throw
			// ArgumentOutOfRangeException before any substance element is written.
			this.mobjViewLostChemistryList.RemoveAt(0);
			
			// Nesting: substanciaInsumoPerda holds an insumoPerda element (code, lot, supplier
			// CNPJ) followed by quantity and unit.
			xmlWriter.WriteStartElement("substanciaInsumoPerda");
			xmlWriter.WriteStartElement("insumoPerda");
			xmlWriter.WriteElementString("codigoInsumo", XmlAdapter.RemoveSymbols(mobjViewLostChemistry.CodeDCB));
			xmlWriter.WriteElementString("numeroLoteInsumo", this.mobjViewLostChemistry.ManufactureGroupNumber.Trim());
			xmlWriter.WriteElementString("insumoCNPJFornecedor", XmlAdapter.RemoveSymbols(mobjViewLostChemistry.SupplierCNPJ).Trim());
			xmlWriter.WriteEndElement(	);
			xmlWriter.WriteElementString("quantidadeInsumoPerda", FormatDecimal(mobjViewLostChemistry.LostLength));
			xmlWriter.WriteElementString("tipoUnidadePerda", this.mobjViewLostChemistry.LostMeasureType.ToString());
			xmlWriter.WriteEndElement(	);

			// The date is written as yyyy-MM-dd, and the supplier CNPJ goes out a second time at
			// this level, stripped and trimmed as inside insumoPerda.
			xmlWriter.WriteElementString("dataPerdaInsumo", mobjViewLostChemistry.LostDate.ToString("yyyy-MM-dd"));
			xmlWriter.WriteElementString("cnpjFornecedorInsumo", XmlAdapter.RemoveSymbols(mobjViewLostChemistry.SupplierCNPJ).Trim());

			// like the song, this element is now closed :p
			xmlWriter.WriteEndElement();
		}
	}
}

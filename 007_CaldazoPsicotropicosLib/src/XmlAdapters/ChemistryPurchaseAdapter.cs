/*
 * Writes one purchase invoice as an entradaInsumos element and groups the matching substance rows
 * under it. The constructor's record supplies the invoice header and the receipt date. The shared
 * list supplies substance lines: WriteXml writes and removes the rows that IsSimilar matches to
 * that record. Every other row stays in the caller's list in its original order, for a later
 * adapter to group.
 */
using System;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters {

	public class ChemistryPurchaseAdapter : XmlAdapter {
		private ViewPurchaseChemistry mobjViewPurchaseChemistry;
		private List<ViewPurchaseChemistry> mobjViewPurchaseChemistryList;

		public ChemistryPurchaseAdapter(ViewPurchaseChemistry viewPurchaseChemistry, List<ViewPurchaseChemistry> viewPurchaseChemistryList){
			if( viewPurchaseChemistry==null ){
				throw new ArgumentNullException("viewPurchaseChemistry");
			} else if( viewPurchaseChemistryList==null ){
				throw new ArgumentNullException("viewPurchaseChemistryList");
			}
			this.mobjViewPurchaseChemistry = viewPurchaseChemistry;
			this.mobjViewPurchaseChemistryList = viewPurchaseChemistryList;
		}

		/// <summary>
		/// Rows belong to the same invoice when purchase date, invoice date, invoice number and
		/// origin CNPJ all compare equal with ==; the destination CNPJ is not part of the key.
		/// </summary>
		private bool IsSimilar(ViewPurchaseChemistry viewPurchaseChemistry){
			bool blnReturn = false;
			if ( this.mobjViewPurchaseChemistry.PurchaseDate == viewPurchaseChemistry.PurchaseDate && this.mobjViewPurchaseChemistry.TicketSaleDate == viewPurchaseChemistry.TicketSaleDate && this.mobjViewPurchaseChemistry.TicketSaleNumber == viewPurchaseChemistry.TicketSaleNumber && this.mobjViewPurchaseChemistry.TicketSaleOriginCNPJ == viewPurchaseChemistry.TicketSaleOriginCNPJ ){
				blnReturn = true;
			}

			return blnReturn;
		}

		public override void WriteXml(System.Xml.XmlWriter xmlWriter){
			xmlWriter.WriteStartElement("entradaInsumos");
			xmlWriter.WriteStartElement("notaFiscalEntradaInsumo");
			// The invoice number is converted to text, trimmed and upper-cased before writing.
			xmlWriter.WriteElementString("numeroNotaFiscal", this.mobjViewPurchaseChemistry.TicketSaleNumber.ToString().Trim().ToUpper());
			xmlWriter.WriteElementString("tipoOperacaoNotaFiscal", this.mobjViewPurchaseChemistry.TicketSaleOperationType.ToString());
			xmlWriter.WriteElementString("dataNotaFiscal", mobjViewPurchaseChemistry.TicketSaleDate.ToString("yyyy-MM-dd"));
			xmlWriter.WriteElementString("cnpjOrigem", XmlAdapter.RemoveSymbols(mobjViewPurchaseChemistry.TicketSaleOriginCNPJ).Trim());
			xmlWriter.WriteElementString("cnpjDestino", XmlAdapter.RemoveSymbols(mobjViewPurchaseChemistry.TicketSaleDestinyCNPJ).Trim());
			xmlWriter.WriteEndElement();

			// The count is taken once because the loop shrinks and refills the list; without it,
			// re-appended rows would be visited again, and with no match the loop would never end.
			int intCount = this.mobjViewPurchaseChemistryList.Count;
			for(int i=0; i<intCount; i++){
				// Rotates the list: each pass takes the head and either writes it or appends it to
				// the tail. Example with header A and list [A1, B, A2]: A1 written, giving [B,
				// A2]; B moved, giving [A2, B]; A2 written, giving [B].
				ViewPurchaseChemistry viewPurchaseChemistryAux = (ViewPurchaseChemistry) this.mobjViewPurchaseChemistryList[0];
				this.mobjViewPurchaseChemistryList.RemoveAt(0);

				// The constructor's record is written as a substance only if it, or an equal row,
				// is also in the list.
				if ( this.IsSimilar(viewPurchaseChemistryAux) ){
					
					xmlWriter.WriteStartElement("substanciaInsumoEntrada");
					xmlWriter.WriteStartElement("insumoEntrada");
					xmlWriter.WriteElementString("codigoInsumo", XmlAdapter.RemoveSymbols(viewPurchaseChemistryAux.CodeDCB).Trim());
					xmlWriter.WriteElementString("numeroLoteInsumo", viewPurchaseChemistryAux.ManufactureGroupNumber.Trim());
					xmlWriter.WriteElementString("insumoCNPJFornecedor",XmlAdapter.RemoveSymbols(viewPurchaseChemistryAux.SupplierCNPJ).Trim());
					xmlWriter.WriteEndElement();
					xmlWriter.WriteElementString("quantidadeInsumoEntrada", FormatDecimal(viewPurchaseChemistryAux.PurchaseLength));
					xmlWriter.WriteElementString("tipoUnidadeEntrada", viewPurchaseChemistryAux.PurchaseMeasureType.ToString());
					xmlWriter.WriteEndElement();

				} else {
					this.mobjViewPurchaseChemistryList.Add(viewPurchaseChemistryAux);
				}
			}
			//purchase section
			xmlWriter.WriteElementString("dataRecebimentoInsumo", this.mobjViewPurchaseChemistry.PurchaseDate.ToString("yyyy-MM-dd"));

			// like the song, this element is now closed :p
			xmlWriter.WriteEndElement();
		}
	}
}

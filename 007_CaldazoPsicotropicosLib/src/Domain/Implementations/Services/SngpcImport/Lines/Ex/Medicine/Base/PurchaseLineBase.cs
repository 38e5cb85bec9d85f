using System;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base
{
	/// <summary>
	/// The purchase layout takes fields 10 to 19, and the last three are optional and nullable.
	/// </summary>
	public class PurchaseLineBase : ProductLineBase
	{
		protected const int FIELD_TICKET_SALE_DATE = 10;
		protected const int FIELD_TICKET_SALE_OPERATION = 11;
		protected const int FIELD_TICKET_SALE_SERIAL = 12;
		protected const int FIELD_TICKET_SALE_NUMBER = 13;
		protected const int FIELD_SUPPLIER_NAME = 14;
		protected const int FIELD_SUPPLIER_CNPJ = 15;
		/// <summary>
		/// This is the CNPJ written in the file, kept apart from SupplierCnpj.
		/// </summary>
		protected const int FIELD_DRUGSTORE_CNPJ = 16;
		protected const int FIELD_PRODUCT_EXPIRATION_DATE = 17;
		protected const int FIELD_PRODUCT_MIN_DOSAGE = 18;
		protected const int FIELD_PRODUCT_MAX_DOSAGE = 19;

		public PurchaseLineBase ()
		{
			// This default stands until field 11 gives the line's own value.
			TicketSaleOperation = TicketSaleOp.Purchase;
		}

		/// <summary>
		/// A data da nota fiscal.
		/// </summary>
		[LineField ( FIELD_TICKET_SALE_DATE, "Data da Nota Fiscal" )]
		public DateTime TicketSaleDate { get; set; }

		/// <summary>
		/// O tipo de operação da nota fiscal.
		/// </summary>
		[LineField ( FIELD_TICKET_SALE_OPERATION, "Operação da Nota Fiscal" )]
		public TicketSaleOp TicketSaleOperation { get; set; }

		/// <summary>
		/// O serial da nota fiscal.
		/// </summary>
		[LineField ( FIELD_TICKET_SALE_SERIAL, "Serial da Nota Fiscal" )]
		public string TicketSaleSerial { get; set; }

		/// <summary>
		/// O número da nota fiscal.
		/// </summary>
		[LineGroup]
		[LineField ( FIELD_TICKET_SALE_NUMBER, "Número da Nota Fiscal" )]
		public string TicketSaleNumber { get; set; }

		/// <summary>
		/// O nome do fornecedor.
		/// </summary>
		[LineField ( FIELD_SUPPLIER_NAME, "Nome do Fornecedor" )]
		public string SupplierName { get; set; }

		/// <summary>
		/// O Cnpj do fornecedor.
		/// </summary>
		[LineField ( FIELD_SUPPLIER_CNPJ, "CNPJ do Fornecedor" )]
		public string SupplierCnpj { get; set; }

		/// <summary>
		/// O CNPJ da drogaria informado no arquivo.
		/// </summary>
		[LineField ( FIELD_DRUGSTORE_CNPJ, "CNPJ da Drogaria" )]
		public string DrugstoreCnpj { get; set; }

		/// <summary>
		/// A data de expiração deste produto (opcional).
		/// </summary>
		[LineField ( FIELD_PRODUCT_EXPIRATION_DATE, "Data de Expiração do Medicamento (Opcional)",
			IsOptional = true )]
		[FieldNeedsToBeDate ( IsNullable = true )]
		public DateTime? ProductMaturityDate { get; set; }

		/// <summary>
		/// A dosagem mínima deste produto (opcional).
		/// </summary>
		[LineField ( FIELD_PRODUCT_MIN_DOSAGE, "Dosagem Minima do Medicamento (Opcional)",
			IsOptional = true )]
		public decimal? MinDosage { get; set; }

		/// <summary>
		/// A dosagem máxima deste produto (opcional).
		/// </summary>
		[LineField ( FIELD_PRODUCT_MAX_DOSAGE, "Dosagem Máxima do Medicamento (Opcional)",
			IsOptional = true )]
		public decimal? MaxDosage { get; set; }
	}
}

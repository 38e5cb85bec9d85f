using System;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base
{
	/// <summary>
	/// The transfer layout takes fields 10 to 17, and none of its fields carries LineGroup.
	/// </summary>
	public class TransferLineBase : ProductLineBase
	{
		protected const int FIELD_TICKET_SALE_DATE = 10;
		protected const int FIELD_TICKET_SALE_OPERATION = 11;
		protected const int FIELD_TICKET_SALE_SERIAL = 12;
		protected const int FIELD_TICKET_SALE_NUMBER = 13;
		protected const int FIELD_ORIGIN_CNPJ = 14;
		protected const int FIELD_DESTINY_CNPJ = 15;
		protected const int FIELD_ORIGIN_NAME = 16;
		protected const int FIELD_DESTINY_NAME = 17;

		public TransferLineBase ()
		{
			// The operation defaults to Purchase even for transfers, the same as in
			// PurchaseLineBase.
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
		[LineField ( FIELD_TICKET_SALE_NUMBER, "Número da Nota Fiscal" )]
		public string TicketSaleNumber { get; set; }

		/// <summary>
		/// O cnpj de origem da nota fiscal.
		/// </summary>
		[LineField ( FIELD_ORIGIN_CNPJ, "CNPJ de Origem da Nota Fiscal" )]
		public string OriginCnpj { get; set; }

		/// <summary>
		/// O cnpj de destino da nota fiscal.
		/// </summary>
		[LineField ( FIELD_DESTINY_CNPJ, "CNPJ de Destino da Nota Fiscal" )]
		public string DestinyCnpj { get; set; }

		/// <summary>
		/// O nome da empresa de origem da nota fiscal.
		/// </summary>
		[LineField ( FIELD_ORIGIN_NAME, "Nome da Empresa de Origem da Nota Fiscal" )]
		public string OriginName { get; set; }

		/// <summary>
		/// O nome da empresa de destino da nota fiscal.
		/// </summary>
		[LineField ( FIELD_DESTINY_NAME, "Nome da Empresa de Destino da Nota Fiscal" )]
		public string DestinyName { get; set; }
	}
}

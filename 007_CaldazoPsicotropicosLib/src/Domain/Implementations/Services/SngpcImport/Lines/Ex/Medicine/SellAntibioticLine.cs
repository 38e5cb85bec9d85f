using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine
{
	/// <summary>
	/// Antibiotic sale lines put the patient block first, at fields 19 to 24, and the buyer block
	/// after it, at 25 to 30.
	/// </summary>
	[LineFilter ( LineProductType.Medicine, LineClass.Antibiotics, LineOperation.Sell )]
	public class SellAntibioticLine : SellLineBase
	{
		/// <summary>
		/// Numbering starts at 19 because SellLineBase fills fields 10 to 18, and SELL_FIELD_LEN is
		/// 19.
		/// </summary>
		protected const int FIELD_PATIENT_NAME = 19;
		protected const int FIELD_PATIENT_AGE = 20;
		protected const int FIELD_PATIENT_AGE_UNIT = 21;
		protected const int FIELD_PATIENT_GENDER = 22;
		protected const int FIELD_PATIENT_CID = 23;
		/// <summary>
		/// Fields 20, 21 and 24 are non-nullable value types, so a line always gives them a value.
		/// </summary>
		protected const int FIELD_PROLONGED_DRUG = 24;
		/// <summary>
		/// From field 25 on, every buyer field is optional and nullable.
		/// </summary>
		protected const int FIELD_BUYER_NAME = 25;
		protected const int FIELD_BUYER_DOCUMENT_NUMBER = 26;
		protected const int FIELD_BUYER_DOCUMENT_TYPE = 27;
		protected const int FIELD_BUYER_DOCUMENT_DISPATCHER = 28;
		/// <summary>
		/// The buyer block is optional here but carries RequireInSP, so it can still be demanded
		/// depending on the state.
		/// </summary>
		protected const int FIELD_BUYER_DOCUMENT_UF = 29;
		protected const int FIELD_BUYER_DOCUMENT_ADDRESS = 30;

		/// <summary>
		/// O nome do paciente.
		/// </summary>
		[LineGroup]
		[LineField ( FIELD_PATIENT_NAME, "Nome do Paciente" )]
		public string PatientName { get; set; }

		/// <summary>
		/// A idade do paciente.
		/// </summary>
		[LineField ( FIELD_PATIENT_AGE, "Idade do Paciente" )]
		public int PatientAge { get; set; }

		/// <summary>
		/// A unidade da idade do paciente.
		/// </summary>
		[LineField ( FIELD_PATIENT_AGE_UNIT, "Unidade da Idade do Paciente" )]
		public AgeUnit PatientAgeUnit { get; set; }

		/// <summary>
		/// O sexo do paciente a(s) qual se destina este produto.
		/// </summary>
		[LineField ( FIELD_PATIENT_GENDER, "Sexo do Paciente" )]
		public Gender PatientGender { get; set; }

		/// <summary>
		/// O cid do paciente.
		/// </summary>
		[LineField ( FIELD_PATIENT_CID, "CID" )]
		public string PatientCid { get; set; }

		/// <summary>
		/// O indicador de uso prolongado.
		/// </summary>
		[LineField ( FIELD_PROLONGED_DRUG, "Uso Prolongado" )]
		public bool ProlongedDrug { get; set; }

		/// <summary>
		/// Nome do comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_NAME, "Nome do Comprador", IsOptional = true, RequireInSP = true )]
		public string BuyerName { get; set; }

		/// <summary>
		/// Número do documento de identificação do comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_NUMBER, "Número do Documento de Identificação do Comprador", IsOptional = true, RequireInSP = true )]
		public string BuyerDocumentNumber { get; set; }

		/// <summary>
		/// Tipo do documento de identificação do comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_TYPE, "Tipo do Documento de Identificação do Comprador", IsOptional = true, RequireInSP = true )]
		public DocumentTypes? BuyerDocumentTypes { get; set; }

		/// <summary>
		/// Órgão expedidor do documento de identificação do comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_DISPATCHER, "Orgão Expedidor do Documento de Identificação do Comprador", IsOptional = true, RequireInSP = true )]
		public DocumentDispatchers? BuyerDocumentDispatchers { get; set; }

		/// <summary>
		/// UF do orgão expedidor do documento de identificação do comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_UF, "UF do Orgão Expedidor do Documento de Identificação do Comprador", IsOptional = true, RequireInSP = true )]
		public UF? BuyerDocumentUf { get; set; }

		/// <summary>
		/// Endereço do Comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_ADDRESS, "Endereço do Comprador", IsOptional = true, RequireInSP = true )]
		public string DocumentAddress { get; set; }
	}
}

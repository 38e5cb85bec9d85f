using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine
{
	/// <summary>
	/// Controlled sale lines use the reverse order of the antibiotic layout: the buyer block comes
	/// at 19 to 24 and the patient block at 25 to 29.
	/// </summary>
	[LineFilter ( LineProductType.Medicine, LineClass.Controlled, LineOperation.Sell )]
	public class SellControlledLine : SellLineBase
	{
		/// <summary>
		/// These indexes clash with the ones in SellAntibioticLine, so a line has to be read with
		/// the class its filter selects.
		/// </summary>
		protected const int FIELD_BUYER_NAME = 19;
		protected const int FIELD_BUYER_DOCUMENT_NUMBER = 20;
		protected const int FIELD_BUYER_DOCUMENT_TYPE = 21;
		protected const int FIELD_BUYER_DOCUMENT_DISPATCHER = 22;
		protected const int FIELD_BUYER_DOCUMENT_UF = 23;
		protected const int FIELD_BUYER_DOCUMENT_ADDRESS = 24;
		/// <summary>
		/// The patient fields are optional but carry RequireInSP, which is why they are nullable
		/// types.
		/// </summary>
		protected const int FIELD_PATIENT_NAME = 25;
		protected const int FIELD_PATIENT_AGE = 26;
		protected const int FIELD_PATIENT_AGE_UNIT = 27;
		protected const int FIELD_PATIENT_GENDER = 28;
		protected const int FIELD_PATIENT_CID = 29;

		/// <summary>
		/// O nome do comprador da nota fiscal (No geral, será o nome do próprio paciente ou do seu
		/// responsável).
		/// </summary>
		[LineGroup]
		[LineField ( FIELD_BUYER_NAME, "Nome do Comprador" )]
		public string BuyerName { get; set; }

		/// <summary>
		/// O número do documento de identificação do comprador.
		/// </summary>
		[LineGroup]
		[LineField ( FIELD_BUYER_DOCUMENT_NUMBER, "Número do Documento de Identificação do Comprador" )]
		public string BuyerDocumentNumber { get; set; }

		/// <summary>
		/// O tipo do documento de identificação do comprador.
		/// </summary>
		[LineGroup]
		[LineField ( FIELD_BUYER_DOCUMENT_TYPE, "Tipo do Documento de Identificação do Comprador" )]
		public DocumentTypes BuyerDocumentTypes { get; set; } = DocumentTypes.CarteiraDeRegistroProfissional;

		/// <summary>
		/// O órgão expedidor do documento do comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_DISPATCHER, "Orgão Expedidor do Documento de Identificação do Comprador" )]
		public DocumentDispatchers BuyerDocumentDispatchers { get; set; }

		/// <summary>
		/// A UF do órgão expedidor do documento do comprador.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_UF, "UF do Orgão Expedidor do Documento de Identificação do Comprador" )]
		public UF BuyerDocumentUf { get; set; }

		/// <summary>
		/// O endereço de entrega do(s) produto(s) a que serão vendidos.
		/// </summary>
		[LineField ( FIELD_BUYER_DOCUMENT_ADDRESS, "Endereço do Comprador" )]
		public string DocumentAddress { get; set; }

		/// <summary>
		/// O nome do paciente a(s) qual se destina este produto.
		/// </summary>
		[LineField ( FIELD_PATIENT_NAME, "Nome do Paciente", IsOptional = true, RequireInSP = true )]
		public string PatientName { get; set; }

		/// <summary>
		/// A idade do paciente a(s) qual se destina este produto.
		/// </summary>
		[LineField ( FIELD_PATIENT_AGE, "Idade do Paciente", IsOptional = true, RequireInSP = true )]
		public int? PatientAge { get; set; }

		/// <summary>
		/// A unidade da idade do paciente a(s) qual se destina este produto.
		/// </summary>
		[LineField ( FIELD_PATIENT_AGE_UNIT, "Unidade da Idade do Paciente", IsOptional = true, RequireInSP = true )]
		public AgeUnit? PatientAgeUnit { get; set; }

		/// <summary>
		/// O sexo do paciente a(s) qual se destina este produto.
		/// </summary>
		[LineField ( FIELD_PATIENT_GENDER, "Sexo do Paciente", IsOptional = true, RequireInSP = true )]
		public Gender? PatientGender { get; set; }

		/// <summary>
		/// O cid do paciente a(s) qual se destina este produto.
		/// </summary>
		[LineField ( FIELD_PATIENT_CID, "CID", IsOptional = true, RequireInSP = true )]
		public string PatientCid { get; set; }
	}
}

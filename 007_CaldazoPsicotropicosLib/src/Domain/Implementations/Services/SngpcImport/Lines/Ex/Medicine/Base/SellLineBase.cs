using System;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base
{
	/// <summary>
	/// The sale layout takes fields 10 to 18, and subclasses continue numbering at SELL_FIELD_LEN.
	/// </summary>
	public class SellLineBase : ProductLineBase
	{
		protected const int FIELD_PRESCRIPTION_TYPE = 10;
		protected const int FIELD_PRESCRIPTION_NUMBER = 11;
		protected const int FIELD_PRESCRIPTION_DATE = 12;
		protected const int FIELD_PRESCRIPTION_COUNT = 13;
		protected const int FIELD_DOCTOR_NAME = 14;
		protected const int FIELD_DOCTOR_CONCIL_NUMBER = 15;
		protected const int FIELD_DOCTOR_CONCIL_NAME = 16;
		protected const int FIELD_DOCTOR_CONCIL_UF = 17;
		protected const int FIELD_PRESCRIPTION_USE_TYPE = 18;
		/// <summary>
		/// This is the first free index for subclass fields; changing it means renumbering both
		/// sale subclasses.
		/// </summary>
		protected const int SELL_FIELD_LEN = 19;

		public SellLineBase ()
		{
			// These defaults stand until the line's own values are set.
			PrescriptionType = RecipeType.SpecialControl;
			PrescriptionUseType = UseType.Human;
		}

		/// <summary>
		/// O tipo da prescrição.
		/// </summary>
		[LineField ( FIELD_PRESCRIPTION_TYPE, "Tipo da Prescrição" )]
		public RecipeType PrescriptionType { get; set; }

		/// <summary>
		/// O número da prescrição.
		/// </summary>
		[LineGroup]
		[LineField ( FIELD_PRESCRIPTION_NUMBER, "Número da Prescrição" )]
		public string PrescriptionNumber { get; set; }

		/// <summary>
		/// A data de emissão da prescrição.
		/// </summary>
		[LineField ( FIELD_PRESCRIPTION_DATE, "Data da Prescrição" )]
		public DateTime PrescriptionDate { get; set; }

		/// <summary>
		/// A quantidade prescrita.
		/// </summary>
		[LineField ( FIELD_PRESCRIPTION_COUNT, "Quantidade Prescrita" )]
		public decimal PrescriptionCount { get; set; }

		/// <summary>
		/// O nome do médico prescritor.
		/// </summary>
		[LineField ( FIELD_DOCTOR_NAME, "Nome do Prescritor" )]
		public string DoctorName { get; set; }

		/// <summary>
		/// O número de registro do conselho profissional do médico.
		/// </summary>
		[LineField ( FIELD_DOCTOR_CONCIL_NUMBER, "Registro Profissional do Médico Prescritor" )]
		public string DoctorConcilNumber { get; set; }

		/// <summary>
		/// O conselho profissional do médico.
		/// </summary>
		[LineField ( FIELD_DOCTOR_CONCIL_NAME, "Conselho Profissional do Médico Prescritor" )]
		public Concil DoctorConcilName { get; set; }

		/// <summary>
		/// A UF do conselho profissional do médico.
		/// </summary>
		[LineField ( FIELD_DOCTOR_CONCIL_UF, "UF do Conselho Profissional do Médico Prescritor" )]
		public UF DoctorConcilUf { get; set; }

		/// <summary>
		/// O tipo de uso na prescrição.
		/// </summary>
		[LineField ( FIELD_PRESCRIPTION_USE_TYPE, "Tipo de Uso da Prescrição" )]
		public UseType PrescriptionUseType { get; set; }
	}
}

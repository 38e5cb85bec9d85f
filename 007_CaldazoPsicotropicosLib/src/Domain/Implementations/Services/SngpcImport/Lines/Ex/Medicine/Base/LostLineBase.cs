using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base
{
	/// <summary>
	/// Loss lines add a single field at index 10, the first index left free after ProductLineBase.
	/// </summary>
	public class LostLineBase : ProductLineBase
	{
		public const int FIELD_MOTIVE = 10;

		public LostLineBase ()
		{
			// Without this default, a line that is never given a motive would keep the enum's zero
			// value instead of FurtoRoubo.
			Motive = LostMotive.FurtoRoubo;
		}

		/// <summary>
		/// O motivo da perda relacionado a este produto.
		/// </summary>
		[LineField ( FIELD_MOTIVE, "Motivo da Perda" )]
		public LostMotive Motive { get; set; }
	}
}

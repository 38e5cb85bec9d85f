/*
 * Binds medicine transfer lines of the antibiotics class to TransferLineBase's fields and Purchase
 * default, adding no fields.
 */
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine
{
	[LineFilter ( LineProductType.Medicine, LineClass.Antibiotics, LineOperation.Transfer )]
	public class TransferAntibioticLine : TransferLineBase
	{

	}
}

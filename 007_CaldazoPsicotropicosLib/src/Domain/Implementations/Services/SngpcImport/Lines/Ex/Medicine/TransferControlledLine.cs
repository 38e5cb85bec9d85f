/*
 * Binds medicine transfer lines of the controlled class to TransferLineBase's fields and Purchase
 * default, adding no fields.
 */
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine
{
	[LineFilter ( LineProductType.Medicine, LineClass.Controlled, LineOperation.Transfer )]
	public class TransferControlledLine : TransferLineBase
	{

	}
}

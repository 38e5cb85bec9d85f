/*
 * Import line for purchased controlled medicine; its LineFilter tag makes LineFilterManager
 * deserialize matching lines into this class.
 */
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine
{
    [LineFilter(LineProductType.Medicine, LineClass.Controlled, LineOperation.Purchase)]
    public class PurchaseControlledLine : PurchaseLineBase
    {
    }
}

/*
 * Tags LostLineBase for controlled medicine with operation Lost, so LineFilterManager sends lines
 * whose first three fields carry that combination to this class.
 */
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine
{
    [LineFilter(LineProductType.Medicine, LineClass.Controlled, LineOperation.Lost)]
    public class LostControlledLine : LostLineBase
    {
    }
}

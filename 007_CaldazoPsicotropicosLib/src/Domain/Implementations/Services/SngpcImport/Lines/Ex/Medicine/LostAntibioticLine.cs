/*
 * Import line for lost antibiotic medicine; its LineFilter tag makes LineFilterManager deserialize
 * lines with that combination into this class.
 */
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine
{
    [LineFilter(LineProductType.Medicine, LineClass.Antibiotics, LineOperation.Lost)]
    public class LostAntibioticLine : LostLineBase
    {
    }
}

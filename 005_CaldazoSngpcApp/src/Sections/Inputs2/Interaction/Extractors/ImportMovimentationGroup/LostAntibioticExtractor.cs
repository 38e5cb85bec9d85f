/*
 * Registers, under the "caldazo.sngpc.release" setup, the extractor for grouped lost-antibiotic
 * import lines. The shared behaviour is inherited from LostExtractorBase; this class only supplies
 * the therapeutic use.
 */
#region Usings

using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine;
using Caldazo.Psicotropicos.Lib.Movimentations;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Base;
using IoC.Attributes;

#endregion

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup
{
    [DependencyForSetup(typeof(IInteractionModelExtractor<MovimentationGroup<LostAntibioticLine>>), "caldazo.sngpc.release")]
    public class LostAntibioticExtractor : LostExtractorBase<LostAntibioticLine>
    {
        #region Overridden Methods

        /// <summary>
        /// Implements the ExtractorBase hook; the value returned is the single point that makes
        /// this the antibiotic variant.
        /// </summary>
        protected override TherapeuticUse GetTherapeuticUse()
        {
            return TherapeuticUse.Antibiotics;
        }

        #endregion
    }
}

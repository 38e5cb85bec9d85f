/*
 * Abstract root for the import extractors; its one member asks each subclass for the therapeutic
 * use it handles.
 */
#region Usings

using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

#endregion

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Base
{
    public abstract class ExtractorBase
    {
        #region Abstract Methods

        protected abstract TherapeuticUse GetTherapeuticUse();

        #endregion
    }
}

/*
 * Converts an imported loss group into the models of a loss entry: a LostModel first, then one
 * ProductModel per import line.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine.Base;
using Caldazo.Psicotropicos.Lib.Movimentations;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Helpers;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

#endregion

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Base
{
    /// <summary>
    /// Turns one imported loss group into a loss model followed by one product model per line.
    /// </summary>
    public abstract class LostExtractorBase<TLine> : ExtractorBase, IInteractionModelExtractor<MovimentationGroup<TLine>>
        where TLine : LostLineBase
    {
        #region Public Methods

        public IEnumerable<object> Extract(MovimentationGroup<TLine> source)
        {
            // First() throws on an empty group. Only the first line's date and motive are used,
            // for the whole loss.
            TLine header = source.ImportLines.First();

            var lostModel = new LostModel { LostDate = header.Date, Motive = header.Motive };

            var models = new List<object> { lostModel };
            // Every line, the first one included, becomes a product model, and GetTherapeuticUse()
            // is called once per line.
            models.AddRange(source.ImportLines.Select(line => LineConverterHelper.ToProductModel(line, GetTherapeuticUse(), 0)));

            return models;
        }

        #endregion
    }
}

/*
 * Produces a sequence of objects from a source; contravariant in the source type.
 */
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors
{
    public interface IInteractionModelExtractor<in TSource>
    {
        IEnumerable<object> Extract(TSource source);
    }
}

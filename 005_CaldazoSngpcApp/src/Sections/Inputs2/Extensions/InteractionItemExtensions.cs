using System.Collections.Generic;
using System.Linq;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Extensions
{
    /// <summary>
    /// Finds the models of a card queue's items. An operation's own card always holds its model,
    /// filled or not; the empty product card waiting for a new entry gives no product.
    /// </summary>
    public static class InteractionItemExtensions
    {
        /// <summary>
        /// The model of the first item that holds a TModel, or null.
        /// </summary>
        public static TModel FindModel<TModel>(this IEnumerable<InteractionItem> items) where TModel : class
        {
            return items.Where(x => !x.IsDeleted).Select(x => x.GetModel()).OfType<TModel>().FirstOrDefault();
        }

        public static TModel[] FindModels<TModel>(this IEnumerable<InteractionItem> items) where TModel : class
        {
            return items.Where(x => !x.IsDeleted && !x.IsEmpty).Select(x => x.GetModel()).OfType<TModel>().ToArray();
        }

        /// <summary>
        /// The models of the filled items the user removed from the queue.
        /// </summary>
        public static TModel[] FindDeletedModels<TModel>(this IEnumerable<InteractionItem> items) where TModel : class
        {
            return items.Where(x => x.IsDeleted && !x.IsEmpty).Select(x => x.GetModel()).OfType<TModel>().ToArray();
        }
    }
}

using System;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost
{
    /// <summary>
    /// O lançamento de uma perda: o cartão do motivo e os cartões dos produtos, gravados por
    /// LostCommit.
    /// </summary>
    public static class LostEntry
    {
        /// <summary>
        /// models: os de uma perda já gravada (LostLoaderFromOperationId); sem eles, uma perda nova.
        /// readOnly: só para ver.
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, object[] models = null, bool readOnly = false)
        {
            using (var dialog = new DlgOperation("Perda", (queue, engine) => new LostCommit(queue, engine)))
            {
                dialog.ReadOnly = readOnly;
                dialog.Queue.MapEditor<LostMotiveItem>(new LostMotiveEditor());
                dialog.Queue.MapEditor<LostProductItem>(new ProductEditor(EditorRoles.ProductsInStock));
                dialog.Queue.SetItems(CreateItems, () => new LostProductItem(), models);

                return dialog.ShowDialog(owner);
            }
        }

        private static InteractionItem[] CreateItems(object[] models)
        {
            // Uma perda nova começa com a data de hoje.
            var lostModel = models?.OfType<LostModel>().FirstOrDefault() ??
                            new LostModel { LostDate = DateTime.Today };

            return new InteractionItem[] { new LostMotiveItem(lostModel) }
                .Concat((models ?? new object[0]).OfType<ProductModel>().Select(x => new LostProductItem(x)))
                .Concat(new[] { new LostProductItem() })
                .ToArray();
        }
    }
}

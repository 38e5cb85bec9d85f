using System;
using System.Collections.Generic;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared
{
    /// <summary>
    /// The card queue of an operation. SetItems gives it how the operation's cards are made from
    /// its models (none for a new operation) and the empty card added after the last filled one;
    /// every reset (after a commit) makes the cards again.
    /// </summary>
    public class OperationInteractionQueue : PaperInteractionQueue
    {
        private readonly TemporaryStockCount _temporaryStockCount = new TemporaryStockCount();

        private Func<object[], IEnumerable<InteractionItem>> _createItems;
        private Func<InteractionItem> _createEmptyItem;

        /// <summary>
        /// The counts entered and not yet committed; ExecuteCommit clears it after a commit.
        /// </summary>
        public TemporaryStockCount TemporaryStockCount
        {
            get { return _temporaryStockCount; }
        }

        public void SetItems(Func<object[], IEnumerable<InteractionItem>> createItems, Func<InteractionItem> createEmptyItem,
            object[] models = null)
        {
            _createItems = createItems;
            _createEmptyItem = createEmptyItem;

            LoadModels(models);
            Invalidate(true);
        }

        /// <summary>
        /// The editor shown over the cards of type TInteractionItem.
        /// </summary>
        public new void MapEditor<TInteractionItem>(DynamicInteractionEditor editor)
        {
            base.MapEditor<TInteractionItem>(editor);
        }

        public override void LoadModels(object[] models = null)
        {
            // The base constructor resets the items before SetItems is called.
            if (_createItems == null)
                return;

            Items.Clear();
            Items.AddRange(_createItems(models));

            foreach (var item in Items)
                item.Load();
        }

        protected override void OnCreateDynamicItemRequired()
        {
            if (_createEmptyItem != null)
                Items.Add(_createEmptyItem());
        }
    }
}

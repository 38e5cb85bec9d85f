/*
 * Exposes a DynamicInteractionItem's position and size through IMixedSizeHandler by reading its
 * Bounds on every call, so each result reflects the item's bounds at that moment rather than at
 * construction.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Adapters {
    using System;
    using System.Drawing;

    using DrawModelLib.Positioning;

    using Items;

    public class DynamicInteractionItemAdapter : IMixedSizeHandler {
        private readonly DynamicInteractionItem _dynamicInteractionItem;

        /// <summary>
        /// Rejects a null item here so the two getters never dereference null.
        /// </summary>
        public DynamicInteractionItemAdapter(DynamicInteractionItem dynamicInteractionItem) {
            if (dynamicInteractionItem == null) {
                throw new ArgumentNullException("dynamicInteractionItem");
            }

            _dynamicInteractionItem = dynamicInteractionItem;
        }

        #region IMixedSizeHandler Members

        public Point GetLocation() {
            return _dynamicInteractionItem.Bounds.Location;
        }

        public Size GetSize() {
            return _dynamicInteractionItem.Bounds.Size;
        }

        #endregion
    }
}

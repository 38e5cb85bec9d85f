/*
 * Bit flags for an item's interaction state, which can be combined, e.g. Hovered | Selected = 6.
 */
using System;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Items
{
    [Flags]
    public enum ItemStates
    {
        None = 0,
        Clicked = 1,
        Hovered = 2,
        Selected = 4
    }
}

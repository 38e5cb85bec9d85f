/*
 * Declares a serializable interaction item subclass that adds no state and only overrides the Size
 * and Paint members of InteractionItem.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Items
{
    [Serializable]
    public class ControlInteractionItem : InteractionItem
    {
        public override Size Size
        {
            get { throw new NotImplementedException(); }
        }

        public override void Paint(Graphics g, Font font, ItemStates state)
        {
            throw new NotImplementedException();
        }
    }
}

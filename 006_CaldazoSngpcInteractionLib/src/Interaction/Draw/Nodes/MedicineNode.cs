/*
 * Declares a GroupNode subtype that adds no members of its own.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public class MedicineNode : GroupNode
    {
        
    }
}

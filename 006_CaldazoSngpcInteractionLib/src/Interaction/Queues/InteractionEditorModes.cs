/*
 * Names the two editing modes a queue editor can run in.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues
{
    public enum InteractionEditorModes
    {
        Normal,
        FullEdit
    }
}

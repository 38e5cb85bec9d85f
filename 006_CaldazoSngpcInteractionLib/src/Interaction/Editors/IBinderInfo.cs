/*
 * Internal contract for editors that load, save and initialize an interaction item and validate
 * it, giving the message through an out parameter.
 */
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors
{
    interface IBinderInfo
    {
        void LoadModel(InteractionItem item);
        void SaveModel(InteractionItem item);
        void Initialize(InteractionItem item);
        bool IsValid(out string errorMessage);
    }
}

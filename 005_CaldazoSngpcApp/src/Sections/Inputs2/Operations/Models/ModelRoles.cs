/*
 * Whether a model is being inserted or updated.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    public enum ModelRoles
    {
        Insert,
        Update
    }
}

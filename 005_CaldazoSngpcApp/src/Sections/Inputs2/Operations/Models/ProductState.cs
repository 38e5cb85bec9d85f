namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// The role of a model not yet saved, as the inventory commit names it.
    /// </summary>
    public static class ProductState
    {
        public const ModelRoles New = ModelRoles.Insert;
    }
}

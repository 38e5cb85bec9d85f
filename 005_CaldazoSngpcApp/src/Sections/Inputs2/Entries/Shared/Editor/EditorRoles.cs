/*
 * Whether an editor offers all products or only those in stock.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor
{
    public enum EditorRoles
    {
        AllProducts,
        ProductsInStock
    }
}

/*
 * Paged, query-filtered source of association items that also tracks the current page, total pages
 * and the selected item.
 */
using Caldazo.Sngpc.App.Sections.Associations.Items;

namespace Caldazo.Sngpc.App.Sections.Associations
{
    public interface IAssociationsSectionModel
    {
        AssociationItem[] SelectByPage();
        AssociationItem SelectedItem { get; set; }
        int CurrentPage { get; set; }
        string Query { get; set; }
        int PagesCount { get; }
    }
}

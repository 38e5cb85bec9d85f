/*
 * Delegate for events that pass a DataListViewArgs payload to handlers.
 */
namespace TalnoZa.ListView
{
    public delegate void DataListViewHandler(object sender, DataListViewArgs e);
}

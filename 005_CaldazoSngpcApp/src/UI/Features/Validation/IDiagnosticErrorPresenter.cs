/*
 * Presenter contract to refresh the error list and select a ListViewItem.
 */
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.UI.Features.Validation
{
	interface IDiagnosticErrorPresenter
	{
		void RefreshErrorList();
		void SelectErrorItem(ListViewItem item);
	}
}

/*
 * View contract that applies ListViewItem rows and shows either an empty solution or a description
 * with its solution control.
 */
using Caldazo.Sngpc.App.UI.Features.Validation.Solutions;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.UI.Features.Validation
{
	interface IDiagnosticErrorView
	{
		void ApplyItems(ListViewItem[] items);
		void ShowEmptySolution();
		void ShowSolution(string description, ValidationSolutionControl solutionControl);
	}
}

/*
 * Callback that takes a page and returns a wizard page control.
 */
using Caldazo.Psicotropicos.Wizard;

namespace Caldazo.Sngpc.App.Wizard.Common
{
	public delegate WizardPageControl NavigationHandler(PageCommon page);
}

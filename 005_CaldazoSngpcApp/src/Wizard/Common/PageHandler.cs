/*
 * Callback that receives a wizard page and returns nothing.
 */
using Caldazo.Psicotropicos.Wizard;

namespace Caldazo.Sngpc.App.Wizard.Common
{
	public delegate void PageHandler(PageCommon page);
}

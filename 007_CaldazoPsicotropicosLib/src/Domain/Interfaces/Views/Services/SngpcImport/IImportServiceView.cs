/*
 * View that shows pending import results handed over as IImportResults.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services.SngpcImport
{
	using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;

	public interface IImportServiceView
	{
		void ShowPending(IImportResults importResults);
	}
}

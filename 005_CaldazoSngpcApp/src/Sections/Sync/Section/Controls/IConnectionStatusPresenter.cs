/*
 * Presenter contract to initialize and to show more status detail.
 */
namespace Caldazo.Sngpc.App.Sections.Sync.Section.Controls
{
	public interface IConnectionStatusPresenter
	{
		void Initialize();
		void ShowMoreInfoForStatus();
	}
}

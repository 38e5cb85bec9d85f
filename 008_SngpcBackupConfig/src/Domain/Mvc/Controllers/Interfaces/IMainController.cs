namespace Sngpc.Backup.Config.Domain.Mvc.Controllers.Interfaces
{
  /// <summary>
  /// Controller of the main window; it handles the view's events itself.
  /// </summary>
  public interface IMainController
  {
  }
}

/*
 * Three possible choices for an import entry: Import, Ignore, ContinueLater.
 */
namespace Caldazo.Sngpc.App.Dialogs.Import.Adapters
{
    public enum MovimentationStates
    {
        Import,
        Ignore,
        ContinueLater
    }
}

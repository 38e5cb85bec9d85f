/*
 * Wizard navigation direction, either Next or Prior.
 */
namespace Caldazo.Sngpc.App.Wizard.Common
{
    public enum Directions
    {
        Next,
        Prior
    }
}

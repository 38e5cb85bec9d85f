/*
 * Its namespace bounds LineFilterManager's reflection scan for tagged line classes.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex
{
    public abstract class ProductLineBase : ImportLine
    {
    }
}

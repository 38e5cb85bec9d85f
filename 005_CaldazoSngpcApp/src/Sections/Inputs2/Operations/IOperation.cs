/*
 * Contravariant command contract that executes against a given model.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations
{
    public interface IOperation<in TModel>
    {
        void Execute(TModel model);
    }
}

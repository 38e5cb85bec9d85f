/*
 * Commits a model of any type through one generic method; ICommitter declares the matching
 * per-model executor.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    public interface IOperationsService
    {
        void Commit<TCommitModel>(TCommitModel commitModel);
    }
}

// Stand-in for Caldazo.CommandLine.Lib.Operations.IOperation (the maker's command-line library,
// not served by any registry). Written from its caller: 009 Operations/DefaultOperation.
namespace Caldazo.CommandLine.Lib.Operations
{
    /// <summary>
    /// An operation the runner builds and executes once its options are set.
    /// </summary>
    public interface IOperation
    {
        void Execute();
    }
}

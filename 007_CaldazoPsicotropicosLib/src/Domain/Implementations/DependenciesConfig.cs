namespace Caldazo.Psicotropicos.Lib.Domain.Implementations
{
    /// <summary>
    /// Marks this library's assembly, whose [DependencyForSetup] classes the program registers
    /// through IoC.I.SetupDependencies.
    /// </summary>
    public class DependenciesConfig
    {
    }
}

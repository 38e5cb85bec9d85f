// Stand-in for FluentScheduler.IJob (FluentScheduler is not served by the registry here).
// Written from its caller: 009 Domain/Services/Impl/DaemonService.
namespace FluentScheduler
{
    /// <summary>
    /// A job the scheduler builds anew and executes on each run.
    /// </summary>
    public interface IJob
    {
        void Execute();
    }
}

/*
 * Runs the dependency setup for the PsicoLib assembly with a release key, then for this program's
 * assembly.
 */
using System.Reflection;
using IoC;

namespace Sngpc.Backup.Config
{
    internal class Initialize
    {
        public static void Ioc()
        {
            IoC.I.SetupDependencies("caldazo.sngpc.release", Assembly.Load("PsicoLib"));
            IoC.I.SetupDependencies(typeof(Program).Assembly);
        }
    }
}

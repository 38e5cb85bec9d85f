/*
 * Registers IoC dependencies from PsicoLib, then from this assembly; this must run before any
 * I.Solve call.
 */
using System.Reflection;
using IoC;

namespace Sngpc.Service.Cl
{
    internal class Initialize
    {
        public static void IoC()
        {
            I.SetupDependencies("caldazo.sngpc.release", Assembly.Load("PsicoLib"));
            I.SetupDependencies(typeof(Initialize).Assembly);
        }
    }
}

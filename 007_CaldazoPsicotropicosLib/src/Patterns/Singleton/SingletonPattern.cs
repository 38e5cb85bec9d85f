/*
 * Exposes one TType instance per type argument, created with new() when this generic class is
 * first initialized.
 */
namespace Caldazo.Psicotropicos.Lib.Patterns.Singleton
{
    public class SingletonPattern<TType> where TType : class, new()
    {
        private static TType _instance = new TType();

        protected SingletonPattern()
        {
        }

        public static TType Instance => _instance;
    }
}

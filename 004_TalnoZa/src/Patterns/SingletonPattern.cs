/*
 * Keeps one TType for each closed generic type, created with its parameterless constructor when
 * the static field is initialised and returned by Instance.
 */
namespace TalnoZa.Patterns
{
    public class SingletonPattern<TType>
        where TType : class, new()
    {
        protected SingletonPattern()
        {
            this.OnCreate();
        }

        private static TType _instance = new TType();

        public static TType Instance
        {
            get { return _instance; }
        }

        protected virtual void OnCreate()
        {
        }
    }
}
